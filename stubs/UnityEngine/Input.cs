// Stand-in for UnityEngine.Input (Unity engine): touches and keys that the start sets from typed
// commands (SetTouch, ReleaseTouch, SetKey); each takes effect at the next frame, with the
// phases Unity gives (Began, Moved or Stationary, Ended; key down and up for one frame).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// This stub never produces Canceled, unlike Unity, which reports it when the system stops
    /// tracking a touch.
    /// </summary>
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
    }

    public static class Input
    {
        class Finger { public int id; public Vector2 pos, last; public bool pressed, releasing, live; public TouchPhase phase; }

        static readonly List<Finger> fingers = new List<Finger>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<KeyCode, bool>> keyQueue = new List<KeyValuePair<KeyCode, bool>>();

        /// <summary>Puts a finger down at a screen position, or moves it if it is down.</summary>
        public static void SetTouch(int fingerId, Vector2 screenPosition)
        {
            Finger f = fingers.Find(x => x.id == fingerId && !x.releasing);
            if (f == null) fingers.Add(f = new Finger { id = fingerId, pressed = true, last = screenPosition });
            f.pos = screenPosition;
        }

        /// <summary>Lifts a finger, or every finger when fingerId is negative.</summary>
        public static void ReleaseTouch(int fingerId)
        {
            foreach (Finger f in fingers)
                if (fingerId < 0 || f.id == fingerId) f.releasing = true;
        }

        public static void SetKey(KeyCode key, bool isDown) { keyQueue.Add(new KeyValuePair<KeyCode, bool>(key, isDown)); }

        internal static void Clear()
        {
            fingers.Clear(); held.Clear(); down.Clear(); up.Clear(); keyQueue.Clear();
        }

        internal static void NextFrame()
        {
            fingers.RemoveAll(f => f.live && f.phase == TouchPhase.Ended);
            foreach (Finger f in fingers)
            {
                if (f.pressed) { f.pressed = false; f.live = true; f.phase = TouchPhase.Began; }
                else if (f.releasing) f.phase = TouchPhase.Ended;
                else f.phase = f.pos != f.last ? TouchPhase.Moved : TouchPhase.Stationary;
            }
            down.Clear();
            up.Clear();
            foreach (KeyValuePair<KeyCode, bool> k in keyQueue)
            {
                if (k.Value && held.Add(k.Key)) down.Add(k.Key);
                if (!k.Value && held.Remove(k.Key)) up.Add(k.Key);
            }
            keyQueue.Clear();
        }

        static Touch Make(Finger f)
        {
            // tapCount is fixed at 1 here, unlike Unity, which counts quick repeated taps at the
            // same spot.
            return new Touch { fingerId = f.id, position = f.pos, rawPosition = f.pos, deltaPosition = f.phase == TouchPhase.Began ? Vector2.zero : f.pos - f.last, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = f.phase };
        }

        internal static void AfterFrame() { foreach (Finger f in fingers) f.last = f.pos; }

        public static Touch[] touches { get { return fingers.Where(f => f.live).Select(Make).ToArray(); } }
        public static int touchCount { get { return fingers.Count(f => f.live); } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool anyKey { get { return held.Count > 0 || touchCount > 0; } }
    }
}
