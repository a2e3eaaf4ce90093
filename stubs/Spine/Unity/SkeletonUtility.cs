// Stand-in for Spine.Unity.SkeletonUtility (spine-unity): finds the SkeletonAnimation on its object.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonUtility : MonoBehaviour
    {
        [HideInInspector] public SkeletonAnimation skeletonAnimation;

        void Awake() { OnEnable(); }

        void OnEnable()
        {
            if (skeletonAnimation == null) skeletonAnimation = GetComponent<SkeletonAnimation>();
        }
    }
}
