/*
 * Unity-side contracts for components that expose an animation state or skeleton, bone-update
 * events, and the buffers handed to mesh-generation callbacks.
 */
namespace Spine.Unity {
    public interface IAnimationStateComponent {
        AnimationState AnimationState { get; }
    }

    public interface ISkeletonAnimation {
        /// <summary>
        /// The three events give listeners hooks at separate points of the bone update, each
        /// receiving the animated component.
        /// </summary>
        event UpdateBonesDelegate UpdateLocal;
        event UpdateBonesDelegate UpdateWorld;
        event UpdateBonesDelegate UpdateComplete;
        void LateUpdate();
        Skeleton Skeleton { get; }
    }

    public interface ISkeletonComponent {
        SkeletonDataAsset SkeletonDataAsset { get; }
        Skeleton Skeleton { get; }
    }

    /// <summary>
    /// Being a struct, the buffers are copied when passed, but the arrays inside are references, so
    /// writes to their elements reach the same arrays the generator holds.
    /// </summary>
    public struct MeshGeneratorBuffers {
        public int vertexCount;
        public UnityEngine.Vector3[] vertexBuffer;
        public UnityEngine.Vector2[] uvBuffer;
        public UnityEngine.Color32[] colorBuffer;
        public MeshGenerator meshGenerator;
    }

    public delegate void MeshGeneratorDelegate(MeshGeneratorBuffers buffers);

    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);
}

namespace Spine.Unity.Examples {
    public enum SpineBeginnerBodyState {
        Idle = 0,
        Running = 1,
        Jumping = 2,
    }
}
