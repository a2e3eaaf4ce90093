/*
 * Builds the whole CharacterSelect scene in one fixed order. It makes the camera with its rooms
 * and CameraSceneController, then the shared objects, Globals, the permanent canvas, the menu root
 * and the level root. Next each partial part runs with Globals, then Permanent, MenuProgress and
 * Game finish their areas. The order carries weight, because later parts read fields and find
 * objects that earlier ones made. Wire.Fill runs on UI_ManagerMenu and Globals near the end, after
 * every part has added its own references to them.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player.Scenes
{
    /// <summary>
    /// "CharacterSelect": the town with the main menu, and the root that plays the levels, which
    /// LoadScene brings in additively. Globals holds the references between the parts. The parts
    /// that several others point at are made first; Wire then fills the rest.
    /// </summary>
    public static partial class MenuScene
    {
        public static void Build()
        {
            Camera camera = Player.Build.Camera();
            camera.gameObject.AddComponent<ProCamera2D>();
            camera.gameObject.AddComponent<ProCamera2DShake>();
            ProCamera2DPanAndZoom panAndZoom = camera.gameObject.AddComponent<ProCamera2DPanAndZoom>();
            ProCamera2DRooms rooms = camera.gameObject.AddComponent<ProCamera2DRooms>();
            string[] roomNames = { "Town", "LevelMap", "Characters", "Shop", "Play" };
            for (int i = 0; i < roomNames.Length; i++)
            {
                // Rooms sit side by side, each 40 wide and 20 high; room i spans x from 40i to 40i
                // + 40. For example, "Shop" (i = 3) covers 120 to 160. Each room has a transition
                // duration of 0.5.
                rooms.Rooms.Add(new Room { ID = roomNames[i], Dimensions = new Rect(i * 40f, 0f, 40f, 20f), TransitionDuration = 0.5f });
            }
            // The controller gets the transitions, rooms and pan-and-zoom components that were all
            // added to the same camera object.
            CameraSceneController cameraScene = camera.gameObject.AddComponent<CameraSceneController>();
            cameraScene._transitionFX = camera.gameObject.AddComponent<ProCamera2DTransitionsFX>();
            cameraScene._cameraRooms = rooms;
            cameraScene._panAndZoom = panAndZoom;
            Player.Build.Add<AudioObject>("AudioObject");

            // An EventSystem is what lets the UI buttons in every canvas receive clicks.
            Player.Build.Add<EventSystem>("EventSystem");
            // SocialManager must exist before ShopAndEnergy, which finds it by type to add the
            // leaderboard.
            Player.Build.Add<SocialManager>("SocialManager");
            // The characters' info panel is on a canvas of its own, outside the menu root that Globals
            // hides as it wakes: the panel wakes and starts with the scene, before the menu opens it.
            UI_CharacterInfo characterInfo = CharacterInfoPanel("CharacterInfo", Player.Build.Add<Canvas>("CharacterInfoCanvas").transform);

            Globals globals = Player.Build.Add<Globals>("Globals");
            globals._camSceneController = cameraScene;
            globals.uiAnimation = globals.gameObject.AddComponent<UIAnimation>();
            globals._loadScene = globals.gameObject.AddComponent<LoadScene>();
            globals.energyControl = globals.gameObject.AddComponent<EnergyControl>();
            globals.gameplayData = GameData.Gameplay;
            // The starting level is the entry at index 0 of the level catalog.
            globals.StartLevel = GameData.Levels.GetLevelData(0);
            globals._energyIcon = Player.Build.Sprite("energy");
            globals._flowerIcon = Player.Build.Sprite("flower");

            Transform permCanvas = Player.Build.Add<Canvas>("PermanentCanvas").transform;
            globals.ui_perm = Player.Build.Add<UI_Permanent>("UI_Permanent", permCanvas);
            globals.softCurrency = Player.Build.Add<Currency>("Currency", globals.ui_perm.transform);
            // The dialog gets its CanvasGroup here; ShopAndEnergy later reads that CanvasGroup
            // into dialog.group.
            Player.Build.Add<UI_Dialog>("Dialog", globals.ui_perm.transform).gameObject.AddComponent<CanvasGroup>();

            globals._MainMenuObject = Player.Build.Object("MainMenu");
            Transform menuCanvas = Player.Build.Add<Canvas>("MenuCanvas", globals._MainMenuObject.transform).transform;
            globals.ui_managerMenu = Player.Build.Add<UI_ManagerMenu>("UI_ManagerMenu", menuCanvas);
            globals.ui_managerMenu.cameraRooms = rooms;
            // The info panel made above, outside the menu root, is handed to the menu manager
            // here.
            globals.ui_managerMenu.ui_characterInfo = characterInfo;
            // Menu only builds the buttons and messages. The manager itself is filled after all
            // parts, because ShopAndEnergy still adds ui_shop to it.
            Menu(globals.ui_managerMenu, globals);

            globals._LevelsObject = Player.Build.Object("Levels");
            // The GameManager and its GameUI exist before the parts run, so any part can reach
            // them through Globals.
            globals._gameManager = Player.Build.Add<GameManager>("GameManager", globals._LevelsObject.transform);
            Transform gameCanvas = Player.Build.Add<Canvas>("GameCanvas", globals._LevelsObject.transform).transform;
            globals._gameManager.gameUI = Player.Build.Add<GameUI>("GameUI", gameCanvas);

            // ShopAndEnergy has to come before Town, which reads the stored shop and finds the
            // modal panel by type.
            Settings(globals);
            LevelMap(globals);
            Characters(globals);
            ShopAndEnergy(globals);
            LevelRoot(globals);
            Town(globals);

            // Permanent runs after ShopAndEnergy has given the dialog its text field, and it fills
            // the dialog and then the permanent UI.
            Permanent(globals.ui_perm);
            MenuProgress(Player.Build.Add<UI_MenuProgress>("MenuProgress", menuCanvas));
            Wire.Fill(globals.ui_managerMenu);
            Game(globals._gameManager, cameraScene);
            // Globals is filled last of the main objects, so every reference that the parts set on
            // it is already in place.
            Wire.Fill(globals);
            // Details runs last so that it sees every UI_Dialog in the scene.
            Details();
        }

        // Each part of the menu scene adds its objects here, before Wire fills what is left.
        static partial void Settings(Globals globals);
        /// <summary>
        /// A part with no implementing declaration is still legal; C# then drops its call from
        /// Build.
        /// </summary>
        static partial void LevelMap(Globals globals);
        static partial void Characters(Globals globals);
        static partial void ShopAndEnergy(Globals globals);
        static partial void LevelRoot(Globals globals);
        static partial void Town(Globals globals);

        /// <summary>Parts that the game's scripts find beside the objects they are given.</summary>
        static void Details()
        {
            // FindObjectsOfType with no arguments returns only active objects, so a dialog under
            // an inactive parent is skipped. TextField must be set on each dialog found, or the
            // lookup throws.
            foreach (UI_Dialog dialog in Object.FindObjectsOfType<UI_Dialog>())
                if (dialog.TextField.GetComponent<TextReveal>() == null) dialog.TextField.gameObject.AddComponent<TextReveal>();
        }

        /// <summary>
        /// The menu's buttons, the creator's messages on the menu's object with their marker in the
        /// town.
        /// </summary>
        static void Menu(UI_ManagerMenu menu, Globals globals)
        {
            // The assignment stores the new object in ui_Buttons and also yields it, so its
            // transform parents the buttons below.
            Transform buttons = (menu.ui_Buttons = Player.Build.Object("ui_Buttons", menu.transform)).transform;
            menu.ui_Play = MenuButton("ui_Play", buttons, "Play");
            // A null label skips the default text, because Back gets its own icon and text just
            // below.
            menu.ui_Back = MenuButton("ui_Back", buttons, null);
            menu.ui_Back_Icon = Player.Build.Image("ui_Back_Icon", menu.ui_Back.transform);
            menu.ui_backText = Player.Build.Text("ui_backText", menu.ui_Back.transform, "Back");
            menu.ui_Settings = MenuButton("ui_Settings", buttons, "Settings");
            menu.ui_Bank = MenuButton("ui_Bank", buttons, "Bank");
            // The lambda reads menu.ui_Currency only when clicked. It is not set here, so it must
            // be filled before the first click.
            menu.ui_Bank.onClick.AddListener(() => menu.ui_Currency.Clicked());
            menu.ui_Workshop = MenuButton("ui_Workshop", buttons, "Workshop");
            // Unlock also gets no default label; it shows an amount text instead.
            menu.ui_Unlock = MenuButton("ui_Unlock", buttons, null);
            menu.ui_UnlockAmount = Player.Build.Text("ui_UnlockAmount", menu.ui_Unlock.transform);
            // This text sits directly under the button container, not inside any button.
            menu.ui_nextText = Player.Build.Text("ui_nextText", buttons, "Next");

            UI_Messages messages = menu.gameObject.AddComponent<UI_Messages>();
            messages.Messages = new[]
            {
                "Welcome to the town! Pick a Pip and fly to the first level.",
                "You finished your first level. The forest has more to find.",
                "Well flown! The caves are open now.",
                "The storm is waiting. Good luck up there!",
            };
            messages.Creator_Icon = Player.Build.Sprite("creator");
            // The mailbox is a world object under the menu root, so its icon and text are a
            // SpriteRenderer and a world-space TextMeshPro rather than UI.
            Transform mailbox = Player.Build.Object("Mailbox", globals._MainMenuObject.transform).transform;
            messages.NewMessage_Icon = Player.Build.Add<SpriteRenderer>("NewMessage_Icon", mailbox);
            messages.NewMessage_text = Player.Build.Add<TMPro.TextMeshPro>("NewMessage_text", mailbox);
            messages.NewMessage_text.text = "New message";
            // The messages button is kept in no field; only its listener links it to OpenDialog.
            MenuButton("MessagesButton", buttons, "Messages").onClick.AddListener(messages.OpenDialog);
        }

        static Button MenuButton(string name, Transform parent, string label)
        {
            Button button = Player.Build.Button(name, parent);
            // Buttons made with a null label get no text child, which leaves room for custom
            // contents.
            if (label != null) Player.Build.Text("Label", button.transform, label);
            return button;
        }

        /// <summary>The bottom bar: one button with its label for each screen.</summary>
        static void MenuProgress(UI_MenuProgress bar)
        {
            bar.Activecolor = Color.white;
            // Color's three-argument constructor sets alpha to 1, so the passive and disabled
            // colors are fully opaque.
            bar.Passivecolor = new Color(0.6f, 0.6f, 0.7f);
            bar.DisabledColor = new Color(0.3f, 0.3f, 0.3f);
            Transform t = bar.transform;
            // Each of the five buttons gets its label as a child, set by hand before the bar is
            // filled.
            bar.Btn_Bank = Player.Build.Button("Btn_Bank", t);
            bar.BankText = Player.Build.Text("BankText", bar.Btn_Bank.transform, "Bank");
            bar.Btn_Home = Player.Build.Button("Btn_Home", t);
            bar.HomeText = Player.Build.Text("HomeText", bar.Btn_Home.transform, "Home");
            bar.Btn_LevelSelect = Player.Build.Button("Btn_LevelSelect", t);
            bar.LevelSelectText = Player.Build.Text("LevelSelectText", bar.Btn_LevelSelect.transform, "Map");
            bar.Btn_PipSelect = Player.Build.Button("Btn_PipSelect", t);
            bar.PipSelectText = Player.Build.Text("PipSelectText", bar.Btn_PipSelect.transform, "Pips");
            bar.Btn_Play = Player.Build.Button("Btn_Play", t);
            bar.PlayText = Player.Build.Text("PlayText", bar.Btn_Play.transform, "Play");
            Wire.Fill(bar);
        }

        static void Permanent(UI_Permanent perm)
        {
            // This is the Currency that Build made under the permanent UI, and it is also what
            // Globals.softCurrency refers to.
            Currency currency = perm.GetComponentInChildren<Currency>();
            currency.softCurrencyText = Player.Build.Text("SoftCurrency", currency.transform);
            currency.hardCurrencyText = Player.Build.Text("HardCurrency", currency.transform);
            // This button and the menu's Bank button both end in Currency.Clicked.
            Player.Build.Button("CurrencyButton", currency.transform, currency.Clicked);

            // The dialog is filled before the permanent UI that holds it.
            Wire.Fill(perm.GetComponentInChildren<UI_Dialog>());
            Wire.Fill(perm);
        }

        static void Game(GameManager game, CameraSceneController cameraScene)
        {
            // The quests' parts of the HUD, made after the menu's own.
            QuestUI(game.gameUI);
            game.dialog = GameData.Dialog;
            game.levelCatalog = GameData.Levels;
            Wire.Fill(game.gameUI);
            Wire.Fill(game);
            // characterConstructor is not set in this method; it must be in place once
            // Wire.Fill(game) returns, or this line throws.
            cameraScene._characterTarget = game.characterConstructor.characterBase.transform;
        }
    }
}
