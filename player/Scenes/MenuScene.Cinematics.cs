using UnityEngine;

namespace Player.Scenes
{
    /// <summary>
    /// The level root's story parts: the cinematic bars with their panel of a character and a
    /// revealed text, and the images of the tutorial's move hints, hidden until a hint shows them.
    /// </summary>
    public static partial class MenuScene
    {
        static void Cinematics(GameManager game, Transform canvas)
        {
            Cinematics cinematics = Player.Build.Add<Cinematics>("Cinematics", canvas);
            cinematics.TopBar = Bar("TopBar", cinematics.transform, new Vector2(0f, 0.88f), Vector2.one);
            cinematics.BottomBar = Bar("BottomBar", cinematics.transform, Vector2.zero, new Vector2(1f, 0.12f));
            cinematics.content = Player.Build.Add<CinematicContent>("CinematicContent", cinematics.transform);
            cinematics.content.skeletonGraphic = Player.Build.Add<Spine.Unity.SkeletonGraphic>("Character", cinematics.content.transform);
            cinematics.content.TextField = Player.Build.Text("Caption", cinematics.content.transform);
            cinematics.content.TextField.gameObject.AddComponent<TextReveal>();

            game.gameUI.TutorialImage_left = Player.Build.Image("TutorialImage_left", game.gameUI.transform).gameObject;
            game.gameUI.TutorialImage_left.SetActive(false);
            game.gameUI.TutorialImage_right = Player.Build.Image("TutorialImage_right", game.gameUI.transform).gameObject;
            game.gameUI.TutorialImage_right.SetActive(false);
        }

        static RectTransform Bar(string name, Transform parent, Vector2 anchorMin, Vector2 anchorMax)
        {
            RectTransform bar = (RectTransform)Player.Build.Image(name, parent).transform;
            bar.anchorMin = anchorMin;
            bar.anchorMax = anchorMax;
            return bar;
        }
    }
}
