/*
 * Builds the menu's level map at run time and hooks it to the menu manager. LevelMap creates a
 * UI_LevelSelectManager under the main menu object and gives it its quest definitions and five
 * reward stars. It adds one UI_StageArea per level, each with its UI_StageQuest markers, and then
 * fills the map with Wire.Fill. Last, it hands the map to the menu and builds the stage info panel
 * and the level list with its quest overview.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
    /// <summary>
    /// The level map in the menu's "LevelMap" room: UI_LevelSelectManager with a UI_StageArea per
    /// level and a UI_StageQuest per quest, the reward stars, the stage info panel with its play
    /// button, and the level list (UI_LevelSelect) with its quest overview.
    /// </summary>
    public static partial class MenuScene
    {
        static partial void LevelMap(Globals globals)
        {
            UI_ManagerMenu menu = globals.ui_managerMenu;
            // The camera's arrival in a room finishes the menu's room switch; on the map it starts the reward.
            menu.cameraRooms.OnFinishedTransition.AddListener((current, previous) => menu.FinishRoomSwitch());
            UI_LevelSelectManager map = Player.Build.Add<UI_LevelSelectManager>("LevelMap", globals._MainMenuObject.transform);
            // The map is placed at the fixed world position (60, 10, 0); the stage areas below are
            // offset from it in local space.
            map.transform.position = new Vector3(60f, 10f, 0f);
            map.ui_managerMenu = menu;
            // The map keeps its own six quest definitions, made here by name and type rather than
            // taken from GameData.Quests; the activation text holds a {0} slot for a formatted
            // value.
            map.tutorialQuest = GameData.Quest("Stage_tutorial", QuestType.Tutorial, 1, "Learn to fly");
            map.activationQuest = GameData.Quest("Stage_activation", QuestType.Activation, 1, "Wake {0} up");
            map.pickupQuest = GameData.Quest("Stage_pickup", QuestType.Pickup, 3, "Find the lost parts");
            map.photoQuest = GameData.Quest("Stage_photo", QuestType.Photo, 1, "Take a picture");
            map.timeTrialQuest = GameData.Quest("Stage_timetrial", QuestType.TimeTrial, 3, "Pop the balloons in time");
            map.puzzleQuest = GameData.Quest("Stage_puzzle", QuestType.Puzzle, 3, "Tape the points together");
            // As many reward stars as one run can earn (Pip_QuestController.GetStarScore).
            map._rewardStar = new SpriteRenderer[5];
            for (int i = 0; i < map._rewardStar.Length; i++)
                map._rewardStar[i] = Player.Build.Add<SpriteRenderer>("RewardStar" + (i + 1), map.transform);

            // One area per entry in levelDataList, all created before Wire.Fill(map) runs on the
            // finished hierarchy.
            foreach (LevelData level in GameData.Levels.levelDataList)
                StageArea(level, map.transform);
            Wire.Fill(map);

            menu.ui_levelSelectManager = map;
            // The stage info panel goes under the menu's parent, as a sibling of the menu, not
            // under the map.
            menu.ui_stageInfo = StageInfo(menu.transform.parent);
            LevelSelect(map.transform);
        }

        static void StageArea(LevelData level, Transform map)
        {
            UI_StageArea area = Player.Build.Add<UI_StageArea>("Area_" + level.SceneName, map);
            // Levels run left to right 8 units apart and areas bottom to top 6 apart; for Level 2
            // and Area 1 the area sits at (2*8-12, 1*6-3) = (4, 3) relative to the map.
            area.transform.localPosition = new Vector3(level.Level * 8f - 12f, level.Area * 6f - 3f, 0f);
            area._levelData = level;
            area._HiddenColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            area._ActiveColor = Color.white;
            // A tutorial level gets a single Tutorial marker; every other level gets four, in the
            // order Pickup, TimeTrial, Puzzle, Photo, which sets their left-to-right places.
            QuestType[] quests = level.IsTutorial ? new[] { QuestType.Tutorial } : new[] { QuestType.Pickup, QuestType.TimeTrial, QuestType.Puzzle, QuestType.Photo };
            for (int q = 0; q < quests.Length; q++)
            {
                UI_StageQuest quest = Player.Build.Add<UI_StageQuest>(level.SceneName + "_" + quests[q], area.transform);
                // Markers are 2 units apart, so with four quests the Photo marker ends at x = 6
                // within the area.
                quest.transform.localPosition = new Vector3(q * 2f, 0f, 0f);
                quest.type = quests[q];
                quest._stars = new SpriteRenderer[5];
                for (int s = 0; s < quest._stars.Length; s++)
                    quest._stars[s] = Player.Build.Add<SpriteRenderer>("Star" + (s + 1), quest.transform);
                // The clickable part is a UI Button added to the marker itself, with a newly added
                // Image as its target graphic; a click calls quest.Clicked.
                Button button = quest.gameObject.AddComponent<Button>();
                button.targetGraphic = quest.gameObject.AddComponent<Image>();
                button.onClick.AddListener(quest.Clicked);
                Wire.Fill(quest);
            }
            area._textMesh = Player.Build.Add<TextMeshPro>("Cost", area.transform);
            Wire.Fill(area);
        }

        /// <summary>
        /// The leaderboard panel is a child of the info object itself, not of mainPanel, so it is
        /// not under the panel that holds the stage texts.
        /// </summary>
        static UI_StageInfo StageInfo(Transform canvas)
        {
            UI_StageInfo info = Player.Build.Add<UI_StageInfo>("StageInfo", canvas);
            info.mainPanel = Player.Build.Object("StageInfoPanel", info.transform);
            Transform panel = info.mainPanel.transform;
            info.levelName = Player.Build.Text("StageName", panel);
            info.levelSubText = Player.Build.Text("StageSubText", panel);
            info.questText = Player.Build.Text("StageQuest", panel);
            info.questIcon = Player.Build.Image("StageQuestIcon", panel);
            // Only the play button is kept on the component; the close button is reached through
            // its click handler alone.
            info.playButton = Player.Build.Button("StagePlay", panel, info.Play);
            Player.Build.Button("StageClose", panel, info.ClosePanel);
            UI_LeaderboardPanel board = info.ui_leaderboardPanel = Player.Build.Add<UI_LeaderboardPanel>("LeaderboardPanel", info.transform);
            board._mainCanvasGroup = board.gameObject.AddComponent<CanvasGroup>();
            board._currentTimeHeader = Player.Build.Text("CurrentTimeHeader", board.transform);
            board._currentTime = Player.Build.Text("CurrentTime", board.transform);
            board._bestTimeHeader = Player.Build.Text("BestTimeHeader", board.transform);
            board._bestTime = Player.Build.Text("BestTime", board.transform);
            board._BestTimeStamp = Player.Build.Image("BestTimeStamp", board.transform);
            // A SocialManager must already be in the loaded scene when this runs, because its
            // ShowLeaderboards is bound here at build time.
            board._LeaderboardsButton = Player.Build.Button("LeaderboardsButton", board.transform, Object.FindObjectOfType<SocialManager>().ShowLeaderboards);
            return Wire.Fill(info);
        }

        /// <summary>The level list: a button per level and the quest overview of the chosen one.</summary>
        static void LevelSelect(Transform map)
        {
            Transform canvas = Player.Build.Add<Canvas>("LevelSelectCanvas", map).transform;
            UI_LevelSelect select = Player.Build.Add<UI_LevelSelect>("LevelSelect", canvas);
            select.levelCat = GameData.Levels;
            select.HeaderTextField = Player.Build.Text("LevelHeader", select.transform);
            select.ui_levelButtons = new UI_LevelButton[GameData.Levels.levelDataList.Count];
            for (int i = 0; i < select.ui_levelButtons.Length; i++)
            {
                // Names count from 1 while indices count from 0: the first button is
                // LevelSelect_1, shows GetLevelData(0) and has UnlockAfterStage 0.
                Button button = Player.Build.Button("LevelSelect_" + (i + 1), select.transform);
                UI_LevelButton levelButton = button.gameObject.AddComponent<UI_LevelButton>();
                levelButton.lvld = GameData.Levels.GetLevelData(i);
                levelButton.UnlockAfterStage = i;
                select.ui_levelButtons[i] = Wire.Fill(levelButton);
            }

            UI_QuestOverview overview = Player.Build.Add<UI_QuestOverview>("QuestOverview", select.transform);
            select.ui_QuestOverview = overview;
            overview.QuestPanel = (RectTransform)Player.Build.Object("QuestPanel", overview.transform).transform;
            overview.PanelButton = Player.Build.Button("QuestPanelButton", overview.transform, overview.ActivatePanelButton).gameObject;
            // Three status bars, QuestBar1 to QuestBar3, all inside QuestPanel, which is then
            // hidden; QuestPanelButton calls ActivatePanelButton.
            overview.ui_questbar1 = QuestBar(1, overview.QuestPanel);
            overview.ui_questbar2 = QuestBar(2, overview.QuestPanel);
            overview.ui_questbar3 = QuestBar(3, overview.QuestPanel);
            overview.QuestPanel.gameObject.SetActive(false);
            overview.Yellow = new Color(1f, 0.8f, 0.2f);
            overview.LightBlue = new Color(0.5f, 0.8f, 1f);
            overview.DarkBlue = new Color(0.1f, 0.2f, 0.4f);
            Wire.Fill(overview);
            // TopAnchor, MidAnchor and BottomAnchor are not assigned in this method; they are
            // positioned only after Wire.Fill(overview), 200 units apart at y = 300, 100 and -100.
            overview.TopAnchor.anchoredPosition = new Vector2(0f, 300f);
            overview.MidAnchor.anchoredPosition = new Vector2(0f, 100f);
            overview.BottomAnchor.anchoredPosition = new Vector2(0f, -100f);
            Wire.Fill(select);
        }

        /// <summary>
        /// nr only suffixes the child names, so the three bars of one panel stay distinct.
        /// </summary>
        static UI_QuestStatusBar QuestBar(int nr, Transform panel)
        {
            UI_QuestStatusBar bar = Player.Build.Add<UI_QuestStatusBar>("QuestBar" + nr, panel);
            bar.gameObject.AddComponent<CanvasGroup>();
            bar.UnlockButton = Player.Build.Button("QuestUnlock" + nr, bar.transform);
            bar.AbortButton = Player.Build.Button("QuestAbort" + nr, bar.transform);
            bar.timeboxTextField = Player.Build.Text("QuestCountdown" + nr, bar.transform);
            bar.textField = Player.Build.Text("QuestText" + nr, bar.transform);
            bar.ProgressText = Player.Build.Text("QuestProgress" + nr, bar.transform);
            // The same dark blue and yellow as the quest overview; locked quests use the gray of
            // the stage areas' hidden color.
            bar.DarkBlue = new Color(0.1f, 0.2f, 0.4f);
            bar.LockedColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            bar.Yellow = new Color(1f, 0.8f, 0.2f);
            return Wire.Fill(bar);
        }
    }
}
