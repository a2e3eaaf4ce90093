// Stand-in for UnityEngine.SkeletonBone (Unity engine): a humanoid avatar bone's pose, held only.
namespace UnityEngine
{
    [System.Serializable]
    public struct SkeletonBone
    {
        public string name;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
    }
}
