using UnityEngine;

namespace Player
{
    /// <summary>
    /// The start: registers every scene the game loads by name, then builds the boot scene, as the
    /// Unity player does with the first scene of the build.
    /// </summary>
    public static partial class Start
    {
        public const string BootScene = "Boot";

        public static void Boot()
        {
            PlayerLoop.Reset(true);
            GameData.Make();
            Wire.Mixer = new UnityEngine.Audio.AudioMixer { name = "Mixer" };
            Resources.Register("AudioObjectPrefab", Scenes.AudioPrefab.Build());
            PlayerLoop.RegisterScene(BootScene, Scenes.BootScene.Build);
            PlayerLoop.RegisterScene("Loader", Scenes.LoaderScene.Build);
            PlayerLoop.RegisterScene("CharacterSelect", Scenes.MenuScene.Build);
            PlayerLoop.RegisterScene("Runner_levels", () => { Build.Camera(); Scenes.RunnerScene.EndlessButton(Scenes.LevelMapScene.Build()); Scenes.RunnerLevelsScene.Build(); });
            LevelScenes();
            IntroScenes();
            RunnerScenes();
            TownScenes();
            PlayerLoop.LoadScene(BootScene);
        }

        // Each group of scenes registers itself here.
        static partial void LevelScenes();
        static partial void IntroScenes();
        static partial void RunnerScenes();
        static partial void TownScenes();
    }
}
