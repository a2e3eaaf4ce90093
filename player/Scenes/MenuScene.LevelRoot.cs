using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
    /// <summary>
    /// The "Levels" root's parts: the character that CharacterConstructor dresses, the quest
    /// controller, the effects, the storm, the in-game HUD and the end screens with their buttons.
    /// </summary>
    public static partial class MenuScene
    {
        /// <summary>The layer the character flies on; its own rays look past it.</summary>
        public const int CharacterLayer = 8;

        static partial void LevelRoot(Globals globals)
        {
            LevelParts(globals._gameManager, globals._LevelsObject.transform);
        }

        /// <summary>The parts of a root that plays: the game manager's character, quests, effects,
        /// storm, HUD and end screens, under the root and beside its GameUI.</summary>
        public static void LevelParts(GameManager game, Transform root)
        {
            Transform canvas = game.gameUI.transform.parent;

            CharacterConstructor constructor = Player.Build.Add<CharacterConstructor>("CharacterConstructor", root);
            constructor.characterCatalog = GameData.Characters;
            constructor.characterBase = CharacterBase(constructor.transform);
            constructor.characterBaseRef = Player.Build.Prefab(CharacterBase(null));
            game.characterConstructor = constructor;

            Pip_QuestController quests = Player.Build.Add<Pip_QuestController>("Pip_QuestController", root);
            quests.tutorialQuest = GameData.Quest("Tutorial", QuestType.Tutorial, 1, "Learn to fly");
            quests.activationQuest = GameData.Quests[QuestType.Activation];
            quests.pickupQuest = GameData.Quests[QuestType.Pickup];
            quests.photoQuest = GameData.Quest("Photo", QuestType.Photo, 1, "Take a photo");
            quests.puzzleQuest = GameData.Quests[QuestType.Puzzle];
            quests.timeTrialQuest = GameData.Quests[QuestType.TimeTrial];
            // The quest of a level that no stage chose: a new player's first flight wakes the robot.
            quests.activeQuestType = QuestType.Activation;
            game.pip_questController = quests;

            game.fx_Manager = Player.Build.Add<FX_Manager>("FX_Manager", root);
            game.fx_Manager.Prefab_List_FX = new System.Collections.Generic.List<ParticleSystem>();
            foreach (string fx in new[] { "FX_Pickup", "FX_ToPaper_Blue", "FX_HitWall" })
            {
                ParticleSystem prefab = Player.Build.Add<ParticleSystem>(fx, null);
                prefab.gameObject.tag = fx;
                // A burst that ends, so the manager stores it for the next use.
                ParticleSystem.MainModule main = prefab.main;
                main.loop = false;
                main.duration = 0.5f;
                main.startLifetime = 0.5f;
                Player.Build.Prefab(prefab.gameObject);
                game.fx_Manager.Prefab_List_FX.Add(prefab);
            }
            Wire.Fill(game.fx_Manager);
            game.thunderStorm = Player.Build.Add<Thunderstorm>("Thunderstorm", root);
            game.thunderStorm.LightColor = Color.white;
            game.thunderStorm.DarkColor = new Color(0.2f, 0.2f, 0.3f);
            game.thunderStorm.LightningColor = Color.white;
            Wire.Fill(game.thunderStorm);

            InGameUI(game);
            Cinematics(game, canvas);
            EndScreens(game, canvas);
        }

        /// <summary>The flying character without its model: CharacterConstructor adds the model.</summary>
        static GameObject CharacterBase(Transform parent)
        {
            GameObject character = Player.Build.Object("CharacterBase", parent);
            character.tag = "Player";
            character.layer = CharacterLayer;
            Rigidbody2D body = character.AddComponent<Rigidbody2D>();
            body.isKinematic = true;
            character.AddComponent<CircleCollider2D>().radius = 0.5f;
            character.AddComponent<CharacterForce_absolute2Finger>();
            character.AddComponent<CharacterSpecial_Dash>();
            PickupBackpack backpack = character.AddComponent<PickupBackpack>();
            AnimationAnticipation anticipation = character.AddComponent<AnimationAnticipation>();
            anticipation.mask = ~(1 << CharacterLayer | Physics2D.IgnoreRaycastLayer);
            AudioSource audio = character.AddComponent<AudioSource>();
            FlightControlled flight = character.AddComponent<FlightControlled>();

            UI_InGame inGame = Player.Build.Add<UI_InGame>("UI_InGame", character.transform);
            inGame.useEnergyBar = true;
            Wire.Fill(inGame);
            flight.ui_ingame = inGame;
            backpack.ui_ingame = inGame;
            flight.pickupBackpack = backpack;
            flight.animationAnticipation = anticipation;
            flight.characterAudioSource = audio;
            flight.CollectableBag = body;
            flight._stickyTape = StickyTape(character.transform);
            // Hidden but kept in the scene file: the parts that read the body before the setup find it.
            flight.RB2d = body;
            CharacterParts(flight, anticipation.mask);
            Wire.Fill(flight);
            Wire.Fill(backpack);
            // The push away from walls and ground starts only when they are close; a bounce fades out.
            CharacterForce_absolute2Finger force = character.GetComponent<CharacterForce_absolute2Finger>();
            force.AntiCollisionVectorCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1.2f, 0f), new Keyframe(1.3f, 1f));
            force._bounceforceFalloff = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
            Wire.Fill(force);
            return character;
        }

        /// <summary>The character's level parts: the dust below it and the squash and stretch of its flight.</summary>
        static void CharacterParts(FlightControlled flight, LayerMask mask)
        {
            DustEffect dust = Player.Build.Add<DustEffect>("Dust", flight.transform);
            dust.parentObject = flight;
            dust.UpDown = -1;
            dust.mask = mask;
            dust.ParticleObject = Player.Build.Add<ParticleSystem>("DustParticles", dust.transform).gameObject;

            Wire.Fill(flight.gameObject.AddComponent<Dynamic_Deformer>());
        }

        /// <summary>The HUD's controls: pause and resume, the energy meter, the camera and the reversed controls.</summary>
        static void InGameUI(GameManager game)
        {
            GameUI ui = game.gameUI;
            ui.PauseButton = Player.Build.Button("PauseButton", ui.transform, game.PauseGame).gameObject;
            ui.PausePanel = Player.Build.Object("PausePanel", ui.transform);
            Player.Build.Text("PauseTitle", ui.PausePanel.transform, "Paused");
            Player.Build.Button("ResumeButton", ui.PausePanel.transform, game.PauseGame);
            Player.Build.Button("PauseHomeButton", ui.PausePanel.transform, game.BackToTown);

            ui.UI_EnergyPanel = Player.Build.Object("EnergyPanel", ui.transform);
            ui.UI_EnergyMeter = Player.Build.Add<Slider>("EnergyMeter", ui.UI_EnergyPanel.transform);
            ui.UI_EnergyMeter.interactable = false;
            ui.CameraButton = Player.Build.Button("CameraButton", ui.transform);
            ui.ReverseControlToggle = Player.Build.Add<Toggle>("ReverseControls", ui.transform);
            ui.ReverseControlToggle.onValueChanged.AddListener(on => ui.ReverseControl());
        }

        /// <summary>The score screen and the stage clear panel with the end screen's buttons.</summary>
        static void EndScreens(GameManager game, Transform canvas)
        {
            game.finishLevelScreen = Player.Build.Add<FinishLevelScreen>("FinishLevelScreen", canvas);
            Wire.Fill(game.finishLevelScreen);

            UI_StageClear clear = Player.Build.Add<UI_StageClear>("UI_StageClear", canvas);
            clear.mainPanel = Player.Build.Add<CanvasGroup>("StageClearPanel", clear.transform);
            clear.StageName = Player.Build.Text("StageName", clear.mainPanel.transform);
            clear.subHeader = Player.Build.Text("SubHeader", clear.mainPanel.transform);
            clear.Nextbutton = Player.Build.Button("TotalsRewardsButton", clear.mainPanel.transform);
            Player.Build.Text("Label", clear.Nextbutton.transform);
            Player.Build.Button("RetryButton", clear.mainPanel.transform, game.RetryLevel);
            UI_EndContentElement[] rows = new UI_EndContentElement[6];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = Player.Build.Add<UI_EndContentElement>("Row" + (i + 1), clear.mainPanel.transform);
                rows[i].Panel = rows[i].gameObject.AddComponent<CanvasGroup>();
                rows[i].HeaderText = Player.Build.Text("Header", rows[i].transform);
                rows[i].AmountText = Player.Build.Text("Amount", rows[i].transform);
                Wire.Fill(rows[i]);
            }
            clear.e_1 = rows[0]; clear.e_2 = rows[1]; clear.e_3 = rows[2];
            clear.e_4 = rows[3]; clear.e_5 = rows[4]; clear.e_6 = rows[5];
            clear.Home = Player.Build.Button("Home", clear.transform, game.BackToTown);
            clear.NextStage = Player.Build.Button("NextStage", clear.transform, game.NextLevel);
            Wire.Fill(clear);
            clear.ClosePanel();
            game.ui_stageClear = clear;
        }
    }
}
