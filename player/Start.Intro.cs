using UnityEngine;

namespace Player
{
    public static partial class Start
    {
        /// <summary>The intro cinematic that a new player gets before the tutorial level.</summary>
        static partial void IntroScenes()
        {
            PlayerLoop.RegisterScene("IntroCinematic", Scenes.IntroScene.Build);
        }
    }
}
