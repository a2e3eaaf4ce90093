using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
    /// <summary>
    /// The runner version's character select in "Runner_levels", beside that version's level map:
    /// it picks the character and skin for the chosen level (one pip per character of the
    /// catalog, a pool of skin pips, the unlock button) with the character's info, and has the
    /// confirm panel that its unlock asks through.
    /// </summary>
    public static class RunnerLevelsScene
    {
        /// <summary>Builds the character select, on a canvas of its own, into the scene being built.</summary>
        public static void Build()
        {
            Transform canvas = Player.Build.Add<Canvas>("CharacterSelectCanvas").transform;
            UIAnimation animation = Player.Build.Add<UIAnimation>("UIAnimation", canvas);

            UI_CharacterSelect select = Player.Build.Add<UI_CharacterSelect>("CharacterSelect", canvas);
            select.levelCat = GameData.Levels;
            select.CharacterCatalog = GameData.Characters;
            select.UI_Animation = animation;
            select.UI_CharacterSelectPanel = Player.Build.Object("CharacterSelectPanel", select.transform);
            Transform panel = select.UI_CharacterSelectPanel.transform;
            select.UI_Header = Player.Build.Text("Header", panel);
            select.PipSelectButtonsPanel = Player.Build.Object("Characters", panel);
            select.PipSelectSkinsButtonsPanel = Player.Build.Object("Skins", panel);
            select.Btn_UnlockNow = Player.Build.Button("UnlockNow", panel);
            select.UnlockMsg = "Unlock for {0} flowers?";
            select.UI_PipSelectbutton = Pip("PipButton");
            select.UI_PipSelectSkinbutton = Pip("PipSkinButton");
            select.UI_CharacterInfo = MenuScene.CharacterInfoPanel("CharacterInfo", canvas);
            Wire.Fill(select);

            UI_Confirm confirm = MenuScene.ConfirmPanel(canvas);
            confirm.ui_Animation = animation;
            confirm.BG.gameObject.SetActive(false);
        }

        /// <summary>A pip button prefab: frames, the name (plain or with its price) and the picture.</summary>
        static GameObject Pip(string name)
        {
            Button button = Player.Build.Button(name, null);
            UI_PipSelectButton pip = button.gameObject.AddComponent<UI_PipSelectButton>();
            pip.skeletonGraphic = Player.Build.Add<SkeletonGraphic>("Model", button.transform);
            pip.textfield_Name_Unlocked = Player.Build.Text("Name", button.transform);
            pip.textfield_Name_locked = Player.Build.Text("LockedName", button.transform);
            pip.textfield_Costs = Player.Build.Text("Cost", button.transform);
            Wire.Fill(pip);
            return Player.Build.Prefab(button.gameObject);
        }
    }
}
