using Spine.Unity;
using UnityEngine;

namespace Player.Scenes
{
    /// <summary>
    /// The characters' model prefabs: a Spine skeleton whose skins are the character's, played by
    /// FlightAnimations through SpineGauge, and the jetpack effects that characterFX hands to the
    /// flight.
    /// </summary>
    public static class CharacterPrefabs
    {
        public static GameObject Model(string name)
        {
            GameObject model = Player.Build.Object("Model_" + name);
            SkeletonAnimation skeleton = Player.Build.Add<SkeletonAnimation>("Skeleton", model.transform);
            skeleton.skeletonDataAsset = GameData.Asset<SkeletonDataAsset>("Skeleton_" + name);
            // Spine draws the skeleton through a mesh renderer with the atlas's material.
            Material atlas = new Material(Shader.Find("Spine/Skeleton"));
            atlas.name = "Atlas_" + name;
            skeleton.gameObject.AddComponent<MeshRenderer>().sharedMaterial = atlas;
            skeleton.gameObject.AddComponent<SpineGauge>();
            skeleton.gameObject.AddComponent<SkeletonUtility>();
            FlightAnimations animations = skeleton.gameObject.AddComponent<FlightAnimations>();
            animations.skeletonAnimation = skeleton;
            Wire.Fill(animations);

            characterFX fx = Player.Build.Add<characterFX>("characterFX", model.transform);
            fx.jetpackParticles = Player.Build.Add<ParticleSystem>("JetpackParticles", fx.transform);
            fx.jetpackParticles_TouchEffect = Player.Build.Add<ParticleSystem>("JetpackTouchEffect", fx.transform);
            fx.trail = Player.Build.Add<TrailRenderer>("Trail", fx.transform);
            fx.darkSmokeParticles = Player.Build.Add<ParticleSystem>("DarkSmoke", fx.transform);
            return Player.Build.Prefab(model);
        }
    }
}
