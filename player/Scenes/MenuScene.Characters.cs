/*
 * Builds the town's character-selection room and the character info panel, which
 * LevelScene.EndScreen also reuses for the end screen. Characters reads the menu manager and town
 * root from Globals, builds one button per catalog entry and stores the finished manager on the
 * menu. Each button is filled with Wire.Fill before the manager, so the manager's
 * LevelCharacter_buttons array is complete when it is filled. SkinLoader creates every character
 * model, and the lastSetup flag separates the town and map models from the button models.
 */
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
    public static partial class MenuScene
    {
        /// <summary>
        /// The characters in the town's Characters room, one button per character of the catalog,
        /// the info panel with its skin buttons, the models that show the last setup in the town
        /// and on the map, and Eddy, who brings in a newly unlocked character. The level root gets
        /// the end screen and the start panel with the character's info.
        /// </summary>
        static partial void Characters(Globals globals)
        {
            UI_ManagerMenu menu = globals.ui_managerMenu;
            Transform town = globals._MainMenuObject.transform;

            UI_CharacterSelectManager manager = Player.Build.Add<UI_CharacterSelectManager>("Characters", town);
            // World position of the room; the buttons below are placed relative to it.
            manager.transform.position = new Vector3(100f, 10f, 0f);
            manager.characterCatalog = GameData.Characters;
            manager.pan = Object.FindObjectOfType<ProCamera2DPanAndZoom>();
            // The count fixes the array size; every index gets exactly one button, in catalog
            // order.
            int count = GameData.Characters.CharacterInfos.Count;
            manager.LevelCharacter_buttons = new UI_CharacterButton[count];
            for (int i = 0; i < count; i++)
            {
                CharacterInfo info = GameData.Characters.CharacterInfos[i];
                UI_CharacterButton button = Player.Build.Add<UI_CharacterButton>(info.CharacterName, manager.transform);
                // Buttons sit 8 units apart, centred on the second one: i = 0 gives x = -8, i = 1
                // gives 0, and i = 2 gives 8.
                button.transform.localPosition = new Vector3((i - 1) * 8f, 0f, 0f);
                // The id equals the entry's index in CharacterInfos and in LevelCharacter_buttons.
                button.id = i;
                button.characterInfo = info;
                // Every button shares the menu's single info panel rather than having its own.
                button.ui_characterInfo = menu.ui_characterInfo;
                button.ui_animation = globals.uiAnimation;
                button.characterHolder = Player.Build.Object("Holder", button.transform).transform;
                // Passing false leaves loadLastUsedSetup off for button models, unlike the town
                // and map models below.
                button.characterSkinLoader = SkinLoader("Model", button.characterHolder, false);
                // This is the SkeletonAnimation that SkinLoader added to the model's object before
                // the loader itself.
                button.skeletonGraphic = button.characterSkinLoader.GetComponent<SkeletonAnimation>();
                Wire.Fill(button.gameObject.AddComponent<CharacterReward>());
                button.gameObject.AddComponent<Image>();
                // A click calls SelectThisCharacter on this same button.
                button.gameObject.AddComponent<Button>().onClick.AddListener(button.SelectThisCharacter);
                Wire.Fill(button);
                manager.LevelCharacter_buttons[i] = button;
            }
            // The manager is filled only after the loop has filled every slot of the button array.
            Wire.Fill(manager);
            menu.ui_characterSelectManager = manager;

            menu.characterSkinLoader_MainMenu = SkinLoader("TownCharacter", town, true);
            menu.characterSkinLoader_MainMenu.transform.position = new Vector3(20f, 8f, 0f);
            menu.characterSkinLoader_Levels = SkinLoader("MapCharacter", town, true);
            menu.characterSkinLoader_Levels.transform.position = new Vector3(60f, 8f, 0f);
            // Only the map model also sets SetLastUsedSetupAsActive; the town model just loads the
            // last setup.
            menu.characterSkinLoader_Levels.SetLastUsedSetupAsActive = true;

            menu._eddyTown = Player.Build.Add<EddyTown>("EddyTown", town);
            menu._eddyTown.transform.position = new Vector3(90f, 8f, 0f);
            Wire.Fill(menu._eddyTown);

            // The parent of the game UI, so the start panel becomes a sibling of gameUI on the
            // same canvas.
            Transform gameCanvas = globals._gameManager.gameUI.transform.parent;
            globals._gameManager.startPanelInfo = Wire.Fill(Player.Build.Add<StartPanelInfo>("StartPanel", gameCanvas));
        }

        /// <summary>
        /// The SkeletonAnimation is added before the loader so that both sit on one object, which
        /// callers then reach through GetComponent.
        /// </summary>
        static CharacterSkinLoader SkinLoader(string name, Transform parent, bool lastSetup)
        {
            GameObject model = Player.Build.Object(name, parent);
            model.AddComponent<SkeletonAnimation>();
            CharacterSkinLoader loader = model.AddComponent<CharacterSkinLoader>();
            loader.characterCatalog = GameData.Characters;
            loader.loadLastUsedSetup = lastSetup;
            return loader;
        }

        /// <summary>
        /// A character's info: a tab with its name that folds the details open and closed, and the
        /// details with the stats, a pool of skin buttons and the buy panel.
        /// </summary>
        internal static UI_CharacterInfo CharacterInfoPanel(string name, Transform parent)
        {
            UI_CharacterInfo info = Player.Build.Add<UI_CharacterInfo>(name, parent);
            info.gameObject.AddComponent<CanvasGroup>();
            // OpenClose is handed to the tab's button, and the name text goes inside that button.
            info.CharaterInfoPanelButton = Player.Build.Button("InfoTab", info.transform, info.OpenClose);
            info.CharacterInfoPanelText = Player.Build.Text("InfoTabText", info.CharaterInfoPanelButton.transform);
            // Everything that folds with the tab is parented under this Details object.
            info.mainPanel = Player.Build.Object("Details", info.transform);
            Transform details = info.mainPanel.transform;
            info.characterName = Player.Build.Text("CharacterName", details);
            info.StatPanel = Player.Build.Object("Stats", details);
            info.speed = Player.Build.Add<Slider>("Speed", info.StatPanel.transform);
            info.agility = Player.Build.Add<Slider>("Agility", info.StatPanel.transform);
            info.weight = Player.Build.Add<Slider>("Weight", info.StatPanel.transform);
            info.SkinButtonsPanel = Player.Build.Object("Skins", details);
            info.ui_pipSkinSelectButtons = new List<UI_CharacterSkinButton>();
            // Always three skin buttons, Skin1 to Skin3, added to the pool in that order.
            for (int i = 1; i <= 3; i++)
            {
                Button b = Player.Build.Button("Skin" + i, info.SkinButtonsPanel.transform);
                UI_CharacterSkinButton skin = b.gameObject.AddComponent<UI_CharacterSkinButton>();
                // The skin script shares its object with the Button, so its main graphic is that
                // object's Image.
                skin.MainButtonGraphic = b.GetComponent<Image>();
                skin.mainTextField = Player.Build.Text("SkinName", b.transform);
                skin.CostPanel = Player.Build.Object("Cost", b.transform);
                skin.CostTextField = Player.Build.Text("SkinCost", skin.CostPanel.transform);
                Wire.Fill(skin);
                info.ui_pipSkinSelectButtons.Add(skin);
            }
            info.ConfirmPanel = Player.Build.Object("Buy", details);
            // The buy button gets no handler here, unlike CancelBuy, which gets info.Cancel.
            info.ConfirmButton = Player.Build.Button("BuyButton", info.ConfirmPanel.transform);
            info.BuyCostText = Player.Build.Text("BuyCost", info.ConfirmButton.transform);
            info.confirmTextField = Player.Build.Text("BuyMessage", info.ConfirmPanel.transform);
            // A composite format string with a single {0} placeholder.
            info.confirmBuyMessage = "Buy {0}?";
            info.CancelButton = Player.Build.Button("CancelBuy", info.ConfirmPanel.transform, info.Cancel);
            Wire.Fill(info);
            return info;
        }
    }
}
