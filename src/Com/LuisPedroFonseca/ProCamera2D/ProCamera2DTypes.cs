/*
 * Shared camera settings: enums for scaling, easing, follow axes, movement planes, transition
 * effects, trigger rails and update timing, a serializable shake layer, and six extension
 * interfaces. Four interfaces take the frame's deltaTime and a proposed position, position step or
 * size and return the value to use, while the pre- and post-move hooks only receive deltaTime.
 * Each interface has its own integer order property, so implementers of the same hook can be
 * ranked against each other.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D {
    public enum AutoScaleMode {
        None = 0,
        Floor = 1,
        Ceil = 2,
        Round = 3,
    }

    [System.Serializable]
    public struct ConstantShakeLayer {
        /// <summary>
        /// Frequency holds a minimum and a maximum in one Vector2, edited as a slider limited to
        /// 0.001–10.
        /// </summary>
        [MinMaxSlider(0.001f, 10f)]
        public Vector2 Frequency;
        /// <summary>
        /// The three amplitudes are limited to 0–100 in the inspector and give the shake strength
        /// separately per axis.
        /// </summary>
        [Range(0f, 100f)]
        public float AmplitudeHorizontal;
        [Range(0f, 100f)]
        public float AmplitudeVertical;
        [Range(0f, 100f)]
        public float AmplitudeDepth;
    }

    public enum EaseType {
        EaseInOut = 0,
        EaseOut = 1,
        EaseIn = 2,
        Linear = 3,
    }

    public enum FollowMode {
        BothAxis = 0,
        HorizontalAxis = 1,
        VerticalAxis = 2,
    }

    /// <summary>
    /// AdjustDelta receives this step's proposed movement and returns the movement to apply
    /// instead.
    /// </summary>
    public interface IPositionDeltaChanger {
        Vector3 AdjustDelta(float deltaTime, Vector3 originalDelta);
        int PDCOrder { get; set; }
    }

    /// <summary>
    /// OverridePosition receives an already computed position rather than a step, so its result
    /// replaces the position outright.
    /// </summary>
    public interface IPositionOverrider {
        Vector3 OverridePosition(float deltaTime, Vector3 originalPosition);
        int POOrder { get; set; }
    }

    public interface IPostMover {
        void PostMove(float deltaTime);
        int PMOrder { get; set; }
    }

    public interface IPreMover {
        void PreMove(float deltaTime);
        int PrMOrder { get; set; }
    }

    /// <summary>
    /// The size hooks mirror the position hooks: one adjusts the size change, the other replaces
    /// the final size.
    /// </summary>
    public interface ISizeDeltaChanger {
        float AdjustSize(float deltaTime, float originalDelta);
        int SDCOrder { get; set; }
    }

    public interface ISizeOverrider {
        float OverrideSize(float deltaTime, float originalSize);
        int SOOrder { get; set; }
    }

    public enum MovementAxis {
        XY = 0,
        XZ = 1,
        YZ = 2,
    }

    /// <summary>
    /// Holds the four corner points used as ray start positions.
    /// </summary>
    public struct RaycastOrigins {
        public Vector3 TopRight;
        public Vector3 TopLeft;
        public Vector3 BottomRight;
        public Vector3 BottomLeft;
    }

    public enum TransitionFXDirection {
        Horizontal = 0,
        Vertical = 1,
    }

    public enum TransitionFXSide {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3,
    }

    public enum TransitionsFXShaders {
        Fade = 0,
        Circle = 1,
        Shutters = 2,
        Wipe = 3,
        Blinds = 4,
        Texture = 5,
    }

    public enum TriggerRailsMode {
        Disable = 0,
        Enable = 1,
    }

    public enum TriggerShape {
        CIRCLE = 0,
        RECTANGLE = 1,
    }

    /// <summary>
    /// Chooses which loop drives the update: Unity's LateUpdate, FixedUpdate, or a manually
    /// triggered step.
    /// </summary>
    public enum UpdateType {
        LateUpdate = 0,
        FixedUpdate = 1,
        ManualUpdate = 2,
    }
}

namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter {
    public enum DoorDirection {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3,
    }
}
