using UnityEngine;
using UnityEngine.EventSystems;

namespace Player.Scenes
{
    /// <summary>
    /// "IntroCinematic": the story in pages of one revealed text, a tap on Next shows the next
    /// page, and Play goes on through the loader to the menu scene, which sends a new player into
    /// the tutorial level.
    /// </summary>
    public static class IntroScene
    {
        public static readonly string[] Pages =
        {
            "High above the forest, the robots of the valley have fallen asleep.",
            "Only a little Pip with a jetpack is still awake.",
            "Learn to fly, Pip, and wake them up again!",
        };

        public static void Build()
        {
            Player.Build.Camera();
            Player.Build.Add<EventSystem>("EventSystem");
            SceneLoader loader = Player.Build.Add<SceneLoader>("SceneLoader");
            Transform canvas = Player.Build.Add<Canvas>("Canvas").transform;

            Player.Build.Image("Sketch", canvas).sprite = Player.Build.Sprite("intro_sketch");
            // The pages are one text with page breaks; the reveal shows the first one.
            TextReveal story = Player.Build.Text("Story", canvas, string.Join("<page>", Pages)).gameObject.AddComponent<TextReveal>();
            story.CurrentPage = 1;
            Player.Build.Text("Label", Player.Build.Button("NextButton", canvas, story.NextPage).transform, "Next");
            Player.Build.Text("Label", Player.Build.Button("PlayButton", canvas, () => { SaveLoad.SaveTutorialStep(1); loader.Load_NewScene("CharacterSelect"); }).transform, "Play");
        }
    }
}
