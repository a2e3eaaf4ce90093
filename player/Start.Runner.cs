using UnityEngine;

namespace Player
{
    public static partial class Start
    {
        /// <summary>The endless lands, which the runner version's level map starts.</summary>
        static partial void RunnerScenes()
        {
            PlayerLoop.RegisterScene("Runner", Scenes.RunnerScene.Build);
        }
    }
}
