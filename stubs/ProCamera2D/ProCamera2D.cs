// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ProCamera2D (ProCamera2D): on the camera's object,
// it moves the camera each LateUpdate toward the influence-weighted middle of its targets (smoothly,
// x and y only), zooms by changing the orthographic size over time, and lets ProCamera2DRooms keep
// the camera in a room. The src enum EaseType is taken as System.Enum, as the stand-ins cannot name it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
        public Vector2 TargetOffset;

        public float TargetInfluence { set { TargetInfluenceH = value; TargetInfluenceV = value; } }
        public Vector3 TargetPosition { get { return TargetTransform.position; } }
    }

    public class ProCamera2D : MonoBehaviour
    {
        /// <summary>
        /// This is one fixed value for both axes, while ProCamera2D itself has separate horizontal
        /// and vertical follow-smoothness settings.
        /// </summary>
        const float FollowSmoothness = 0.15f;
        static ProCamera2D instance;

        static ProCamera2D() { PlayerLoop.OnReset += () => instance = null; }

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        [NonSerialized] internal ProCamera2DRooms rooms;
        float velocityX, velocityY;

        public static ProCamera2D Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ProCamera2D>();
                    if (instance == null) throw new InvalidOperationException("ProCamera2D does not exist.");
                }
                return instance;
            }
        }

        public Camera GameCamera { get { return GetComponent<Camera>(); } }

        public Vector2 ScreenSizeInWorldCoordinates
        {
            get
            {
                Camera c = GameCamera;
                return c == null ? Vector2.zero : new Vector2(c.orthographicSize * 2f * c.aspect, c.orthographicSize * 2f);
            }
        }

        void Awake()
        {
            instance = this;
            if (GetComponent<Camera>() == null) Debug.LogError("ProCamera2D has to be attached to a Camera");
        }

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            CameraTarget target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset };
            CameraTargets.Add(target);
            if (duration > 0f)
            {
                target.TargetInfluence = 0f;
                StartCoroutine(AdjustInfluence(target, targetInfluenceH, targetInfluenceV, duration, false));
            }
            return target;
        }

        public CameraTarget GetCameraTarget(Transform targetTransform)
        {
            return CameraTargets.Find(t => t.TargetTransform == targetTransform);
        }

        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
        {
            CameraTarget target = GetCameraTarget(targetTransform);
            if (target == null) return;
            if (duration > 0f) StartCoroutine(AdjustInfluence(target, 0f, 0f, duration, true));
            else CameraTargets.Remove(target);
        }

        IEnumerator AdjustInfluence(CameraTarget target, float h, float v, float duration, bool removeAtEnd)
        {
            float startH = target.TargetInfluenceH, startV = target.TargetInfluenceV, t = 0f;
            while (t < duration)
            {
                t += Time.deltaTime;
                float k = Mathf.Clamp01(t / duration);
                target.TargetInfluenceH = Mathf.Lerp(startH, h, k);
                target.TargetInfluenceV = Mathf.Lerp(startV, v, k);
                yield return null;
            }
            if (removeAtEnd) CameraTargets.Remove(target);
        }

        public void MoveCameraInstantlyToPosition(Vector2 cameraPos)
        {
            transform.position = new Vector3(cameraPos.x, cameraPos.y, transform.position.z);
            velocityX = velocityY = 0f;
        }

        /// <summary>Grows (or with a negative amount shrinks) the half height of the view.</summary>
        public void Zoom(float zoomAmount, float duration = 1f, Enum easeType = null)
        {
            UpdateScreenSize(ScreenSizeInWorldCoordinates.y * 0.5f + zoomAmount, duration, easeType);
        }

        /// <summary>Sets the orthographic size (half the view height) over duration seconds.</summary>
        public void UpdateScreenSize(float newSize, float duration = 0f, Enum easeType = null)
        {
            Camera c = GameCamera;
            if (c == null) return;
            // Only the orthographic size is changed, so a perspective camera does not zoom here,
            // while ProCamera2D itself also zooms perspective cameras.
            if (duration <= 0f || !gameObject.activeInHierarchy) { c.orthographicSize = newSize; return; }
            StartCoroutine(ZoomRoutine(c, newSize, duration, easeType == null ? 0 : Convert.ToInt32(easeType)));
        }

        IEnumerator ZoomRoutine(Camera c, float newSize, float duration, int ease)
        {
            float start = c.orthographicSize, t = 0f;
            while (t < duration)
            {
                t += Time.deltaTime;
                c.orthographicSize = start + (newSize - start) * Ease(Mathf.Clamp01(t / duration), ease);
                yield return null;
            }
            c.orthographicSize = newSize;
        }

        /// <summary>EaseType: 0 EaseInOut, 1 EaseOut, 2 EaseIn, 3 Linear.</summary>
        internal static float Ease(float t, int ease)
        {
            switch (ease)
            {
                case 1: return 1f - (1f - t) * (1f - t);
                case 2: return t * t;
                case 3: return t;
                default: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            }
        }

        /// <summary>
        /// The camera is always moved in LateUpdate here, while ProCamera2D itself lets the update
        /// type be chosen.
        /// </summary>
        void LateUpdate()
        {
            float dt = Time.deltaTime;
            Vector3 pos = transform.position;
            float sumH = 0f, sumV = 0f, x = 0f, y = 0f;
            foreach (CameraTarget t in CameraTargets)
            {
                if (t.TargetTransform == null) continue;
                Vector3 p = t.TargetPosition;
                x += (p.x + t.TargetOffset.x) * t.TargetInfluenceH;
                y += (p.y + t.TargetOffset.y) * t.TargetInfluenceV;
                sumH += t.TargetInfluenceH;
                sumV += t.TargetInfluenceV;
            }
            if (dt > 0f)
            {
                if (sumH > 0f) pos.x = Mathf.SmoothDamp(pos.x, x / sumH, ref velocityX, FollowSmoothness, float.PositiveInfinity, dt);
                if (sumV > 0f) pos.y = Mathf.SmoothDamp(pos.y, y / sumV, ref velocityY, FollowSmoothness, float.PositiveInfinity, dt);
            }
            if (rooms != null && rooms.enabled) pos = rooms.OverridePosition(dt, pos);
            transform.position = pos;
        }
    }
}
