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
                rooms.Rooms.Add(new Room { ID = roomNames[i], Dimensions = new Rect(i * 40f, 0f, 40f, 20f), TransitionDuration = 0.5f });
            }
            CameraSceneController cameraScene = camera.gameObject.AddComponent<CameraSceneController>();
            cameraScene._transitionFX = camera.gameObject.AddComponent<ProCamera2DTransitionsFX>();
            cameraScene._cameraRooms = rooms;
            cameraScene._panAndZoom = panAndZoom;

            Player.Build.Add<EventSystem>("EventSystem");
            Player.Build.Add<SocialManager>("SocialManager");

            Globals globals = Player.Build.Add<Globals>("Globals");
            globals._camSceneController = cameraScene;
            globals.uiAnimation = globals.gameObject.AddComponent<UIAnimation>();
            globals._loadScene = globals.gameObject.AddComponent<LoadScene>();
            globals.energyControl = globals.gameObject.AddComponent<EnergyControl>();
            globals.gameplayData = GameData.Gameplay;
            globals.StartLevel = GameData.Levels.GetLevelData(0);
            globals._energyIcon = Player.Build.Sprite("energy");
            globals._flowerIcon = Player.Build.Sprite("flower");

            Transform permCanvas = Player.Build.Add<Canvas>("PermanentCanvas").transform;
            globals.ui_perm = Player.Build.Add<UI_Permanent>("UI_Permanent", permCanvas);
            globals.softCurrency = Player.Build.Add<Currency>("Currency", globals.ui_perm.transform);
            Player.Build.Add<UI_Dialog>("Dialog", globals.ui_perm.transform).gameObject.AddComponent<CanvasGroup>();

            globals._MainMenuObject = Player.Build.Object("MainMenu");
            Transform menuCanvas = Player.Build.Add<Canvas>("MenuCanvas", globals._MainMenuObject.transform).transform;
            globals.ui_managerMenu = Player.Build.Add<UI_ManagerMenu>("UI_ManagerMenu", menuCanvas);
            globals.ui_managerMenu.cameraRooms = rooms;

            globals._LevelsObject = Player.Build.Object("Levels");
            globals._gameManager = Player.Build.Add<GameManager>("GameManager", globals._LevelsObject.transform);
            Transform gameCanvas = Player.Build.Add<Canvas>("GameCanvas", globals._LevelsObject.transform).transform;
            globals._gameManager.gameUI = Player.Build.Add<GameUI>("GameUI", gameCanvas);

            Settings(globals);
            LevelMap(globals);
            Characters(globals);
            ShopAndEnergy(globals);
            LevelRoot(globals);
            Town(globals);

            Permanent(globals.ui_perm);
            Player.Build.Add<UI_MenuProgress>("MenuProgress", menuCanvas);
            Wire.Fill(globals.ui_managerMenu);
            Wire.Fill(Object.FindObjectOfType<UI_MenuProgress>());
            Game(globals._gameManager, cameraScene);
            Wire.Fill(globals);
            Details();
        }

        // Each part of the menu scene adds its objects here, before Wire fills what is left.
        static partial void Settings(Globals globals);
        static partial void LevelMap(Globals globals);
        static partial void Characters(Globals globals);
        static partial void ShopAndEnergy(Globals globals);
        static partial void LevelRoot(Globals globals);
        static partial void Town(Globals globals);

        /// <summary>Parts that the game's scripts find beside the objects they are given.</summary>
        static void Details()
        {
            foreach (UI_Dialog dialog in Object.FindObjectsOfType<UI_Dialog>())
                if (dialog.TextField.GetComponent<TextReveal>() == null) dialog.TextField.gameObject.AddComponent<TextReveal>();
        }

        static void Permanent(UI_Permanent perm)
        {
            Currency currency = perm.GetComponentInChildren<Currency>();
            currency.softCurrencyText = Player.Build.Text("SoftCurrency", currency.transform);
            currency.hardCurrencyText = Player.Build.Text("HardCurrency", currency.transform);
            Player.Build.Button("CurrencyButton", currency.transform, currency.Clicked);

            Wire.Fill(perm.GetComponentInChildren<UI_Dialog>());
            Wire.Fill(perm);
        }

        static void Game(GameManager game, CameraSceneController cameraScene)
        {
            game.dialog = GameData.Dialog;
            game.levelCatalog = GameData.Levels;
            Wire.Fill(game.gameUI);
            Wire.Fill(game);
            cameraScene._characterTarget = game.characterConstructor.transform;
        }
    }
}
