// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake (ProCamera2D): the camera does not
// move; each call is recorded in ShakeLog, and a timed shake raises OnShakeCompleted when it ends.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DShake : MonoBehaviour
    {
        static ProCamera2DShake instance;

        static ProCamera2DShake() { PlayerLoop.OnReset += () => instance = null; }

        public static ProCamera2DShake Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ProCamera2DShake>();
                    if (instance == null) throw new InvalidOperationException("ProCamera2D Shake does not exist.");
                }
                return instance;
            }
        }

        [NonSerialized] public List<string> ShakeLog = new List<string>();
        public Action<ProCamera2DShake> OnShakeCompleted;
        float shakeTimeLeft;
        public bool IsConstantShaking { get; private set; }

        void Awake() { instance = this; }

        /// <summary>
        /// A preset shake is only logged here, with no preset lookup and no timer, so
        /// OnShakeCompleted never follows it; ProCamera2D plays the preset and then raises it.
        /// </summary>
        public void Shake(string presetName) { ShakeLog.Add("Shake " + presetName); }

        public void Shake(float duration, Vector2 strength, int vibrato = 10, float randomness = 0.1f, float initialAngle = -1f, Vector3 rotation = default(Vector3), float smoothness = 0.1f, bool ignoreTimeScale = false)
        {
            ShakeLog.Add("Shake " + duration + "s " + strength);
            shakeTimeLeft = Math.Max(shakeTimeLeft, duration);
        }

        public void ConstantShake(string presetName)
        {
            ShakeLog.Add("ConstantShake " + presetName);
            IsConstantShaking = true;
        }

        public void StopConstantShaking(float duration = 0.3f)
        {
            ShakeLog.Add("StopConstantShaking");
            IsConstantShaking = false;
        }

        void Update()
        {
            if (shakeTimeLeft <= 0f) return;
            shakeTimeLeft -= Time.deltaTime;
            if (shakeTimeLeft <= 0f) OnShakeCompleted?.Invoke(this);
        }
    }
}
