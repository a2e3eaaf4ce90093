/*
 * Scene contents are created in the active scene here. BootScene adds ES2Init, a camera that fades
 * in through a black overlay, and a MainMenu wired to a loader screen. LoaderScene builds the same
 * loader screen on its own canvas, so the boot scene and the "Loader" scene share LoaderUI.
 * PlainScene gives a scene only a camera and a text that shows its name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
    /// <summary>The first scene: MainMenu and its Loader, under a camera that fades in.</summary>
    public static class BootScene
    {
        public static void Build()
        {
            Player.Build.Add<ES2Init>("ES2Init");
            Camera camera = Player.Build.Camera();
            Transform canvas = Player.Build.Add<Canvas>("Canvas").transform;
            // The loader screen is built on this canvas before the overlay, and the menu gets it
            // at the end of Build.
            Loader loader = LoaderScene.LoaderUI(canvas);

            StartCamera startCamera = camera.gameObject.AddComponent<StartCamera>();
            // The overlay is made after the loader, so it is a later sibling on the canvas and is
            // drawn on top of the loader.
            startCamera.BlackOverlay = Player.Build.Image("BlackOverlay", canvas);
            startCamera.ScreenFillColor = Color.black;

            MainMenu menu = Player.Build.Add<MainMenu>("MainMenu");
            // The intro cinematic is given to the menu as a scene name.
            menu.IntroCinematic = "IntroCinematic";
            menu._loader = loader;
        }
    }

    /// <summary>The "Loader" scene: a loading screen that loads SceneLoader's scene.</summary>
    public static class LoaderScene
    {
        public static void Build()
        {
            Player.Build.Camera();
            LoaderUI(Player.Build.Add<Canvas>("Canvas").transform);
        }

        public static Loader LoaderUI(Transform canvas)
        {
            Loader loader = Player.Build.Add<Loader>("Loader", canvas);
            Transform t = loader.transform;
            loader.bgOverlay = Player.Build.Image("Overlay", t);
            loader.SketchHolder = Player.Build.Image("Sketch", t);
            loader._sketches = new[] { Player.Build.Sprite("sketch_1"), Player.Build.Sprite("sketch_2") };
            loader.ColoredLoadingImage = Player.Build.Image("ColoredLoading", t);
            // The start colour has an alpha of 0, so the coloured loading image begins fully
            // transparent.
            loader.startColor = new Color(0.4f, 0.7f, 0.9f, 0f);
            loader.LevelHeaderField = Player.Build.Text("LevelHeader", t);
            loader.SubTextField = Player.Build.Text("SubText", t);
            loader.Spacer = Player.Build.Image("Spacer", t);
            return loader;
        }
    }

    /// <summary>A scene that only shows that it was loaded; later work fills it.</summary>
    public static class PlainScene
    {
        public static void Build(string name)
        {
            Player.Build.Camera();
            // The text object takes the scene's name and also shows it, so Show prints a line
            // like: Name "Name".
            Player.Build.Text(name, Player.Build.Add<Canvas>("Canvas").transform, name);
        }
    }
}
