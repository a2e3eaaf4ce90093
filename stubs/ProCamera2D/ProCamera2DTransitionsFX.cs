// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ProCamera2DTransitionsFX (ProCamera2D): nothing is
// drawn; TransitionEnter/TransitionExit raise their Started callbacks at once and their Ended
// callbacks after the delay and duration (scaled time).
using System;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DTransitionsFX : MonoBehaviour
    {
        public float DurationEnter = 0.5f, DelayEnter;
        public float DurationExit = 0.5f, DelayExit;

        public Action OnTransitionEnterStarted, OnTransitionEnterEnded;
        public Action OnTransitionExitStarted, OnTransitionExitEnded;

        float timeLeft = -1f;
        bool entering;

        public void TransitionEnter()
        {
            entering = true;
            timeLeft = DelayEnter + DurationEnter;
            OnTransitionEnterStarted?.Invoke();
        }

        public void TransitionExit()
        {
            entering = false;
            timeLeft = DelayExit + DurationExit;
            OnTransitionExitStarted?.Invoke();
        }

        void Update()
        {
            if (timeLeft < 0f) return;
            timeLeft -= Time.deltaTime;
            if (timeLeft > 0f) return;
            timeLeft = -1f;
            if (entering) OnTransitionEnterEnded?.Invoke();
            else OnTransitionExitEnded?.Invoke();
        }
    }
}
