// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): an EasyTouch component reads the stand-in
// Input's touches in its Update and raises On_TouchStart (began), On_TouchDown (held), On_Swipe
// (moved) and On_TouchUp (ended) with a Gesture.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public enum SwipeDirection { None = 0, Left = 1, Right = 2, Up = 3, Down = 4, UpLeft = 5, UpRight = 6, DownLeft = 7, DownRight = 8, Other = 9, All = 10 }

    public class Gesture
    {
        public int fingerIndex;
        public int touchCount;
        public Vector2 startPosition;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float actionTime;
        public float deltaTime;
        public SwipeDirection swipe;
        public float swipeLength;
        public Vector2 swipeVector;
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchDownHandler On_TouchDown;
        public static event TouchUpHandler On_TouchUp;
        public static event SwipeHandler On_Swipe;

        static EasyTouch() { PlayerLoop.OnReset += () => { On_TouchStart = null; On_TouchDown = null; On_TouchUp = null; On_Swipe = null; }; }

        readonly Dictionary<int, KeyValuePair<Vector2, float>> starts = new Dictionary<int, KeyValuePair<Vector2, float>>();

        void Update()
        {
            // Only touches are read, so a mouse gives no events here, whereas EasyTouch itself
            // also treats the mouse as a finger.
            Touch[] touches = Input.touches;
            foreach (Touch t in touches)
            {
                if (t.phase == TouchPhase.Began || !starts.ContainsKey(t.fingerId)) starts[t.fingerId] = new KeyValuePair<Vector2, float>(t.position, Time.unscaledTime);
                KeyValuePair<Vector2, float> start = starts[t.fingerId];
                Vector2 swipeVector = t.position - start.Key;
                Gesture g = new Gesture
                {
                    fingerIndex = t.fingerId, touchCount = touches.Length, startPosition = start.Key, position = t.position,
                    deltaPosition = t.deltaPosition, actionTime = Time.unscaledTime - start.Value, deltaTime = t.deltaTime,
                    swipeVector = swipeVector, swipeLength = swipeVector.magnitude, swipe = Direction(t.deltaPosition)
                };
                switch (t.phase)
                {
                    case TouchPhase.Began: On_TouchStart?.Invoke(g); break;
                    case TouchPhase.Moved: On_TouchDown?.Invoke(g); On_Swipe?.Invoke(g); break;
                    case TouchPhase.Stationary: On_TouchDown?.Invoke(g); break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled: starts.Remove(t.fingerId); On_TouchUp?.Invoke(g); break;
                }
            }
        }

        static SwipeDirection Direction(Vector2 d)
        {
            if (d == Vector2.zero) return SwipeDirection.None;
            float angle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
            if (angle < 0f) angle += 360f;
            SwipeDirection[] byOctant = { SwipeDirection.Right, SwipeDirection.UpRight, SwipeDirection.Up, SwipeDirection.UpLeft, SwipeDirection.Left, SwipeDirection.DownLeft, SwipeDirection.Down, SwipeDirection.DownRight };
            return byOctant[(int)((angle + 22.5f) / 45f) % 8];
        }
    }
}
