using Spine.Unity;
using UnityEngine;

namespace Player.Scenes
{
    /// <summary>The characters' model prefabs: a Spine skeleton whose skins are the character's.</summary>
    public static class CharacterPrefabs
    {
        public static GameObject Model(string name)
        {
            GameObject model = Player.Build.Prefab(Player.Build.Object("Model_" + name));
            SkeletonAnimation skeleton = Player.Build.Add<SkeletonAnimation>("Skeleton", model.transform);
            skeleton.skeletonDataAsset = GameData.Asset<SkeletonDataAsset>("Skeleton_" + name);
            return model;
        }
    }
}
