using UnityEngine;

namespace Player.Scenes
{
    /// <summary>
    /// The level root's story parts: the cinematic bars with their panel of a character and a
    /// revealed text, the HUD's quest header, and the images of the tutorial's move hints, hidden
    /// until a hint shows them.
    /// </summary>
    public static partial class MenuScene
    {
        static void Cinematics(Globals globals, Transform canvas)
        {
            GameManager game = globals._gameManager;
            Cinematics cinematics = Player.Build.Add<Cinematics>("Cinematics", canvas);
            cinematics.TopBar = Bar("TopBar", cinematics.transform, new Vector2(0f, 0.88f), Vector2.one);
            cinematics.BottomBar = Bar("BottomBar", cinematics.transform, Vector2.zero, new Vector2(1f, 0.12f));
            cinematics.content = Player.Build.Add<CinematicContent>("CinematicContent", cinematics.transform);
            cinematics.content.skeletonGraphic = Player.Build.Add<Spine.Unity.SkeletonGraphic>("Character", cinematics.content.transform);
            cinematics.content.TextField = Player.Build.Text("Caption", cinematics.content.transform);
            cinematics.content.TextField.gameObject.AddComponent<TextReveal>();

            // The HUD has a quest header of its own, which the guides open over the level, and the
            // menu keeps its own.
            game.gameUI.ui_questInformation = QuestHeader("QuestHeader", game.gameUI.transform);
            globals.ui_managerMenu.ui_questInfo = QuestHeader("ui_questInfo", globals.ui_managerMenu.transform);

            game.gameUI.TutorialImage_left = Player.Build.Image("TutorialImage_left", game.gameUI.transform).gameObject;
            game.gameUI.TutorialImage_left.SetActive(false);
            game.gameUI.TutorialImage_right = Player.Build.Image("TutorialImage_right", game.gameUI.transform).gameObject;
            game.gameUI.TutorialImage_right.SetActive(false);
        }

        static UI_QuestInformation QuestHeader(string name, Transform parent)
        {
            UI_QuestInformation header = Player.Build.Add<UI_QuestInformation>(name, parent);
            header.gameObject.AddComponent<CanvasGroup>();
            return Wire.Fill(header);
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
