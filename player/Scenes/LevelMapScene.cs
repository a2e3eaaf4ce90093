/*
 * Build makes the level map on its own canvas in the scene being built. Buttons are created with
 * listeners that call the controller, the level score and the info page. The controller is added
 * first so those listeners can point at it. Level buttons come from GameData.Levels, so
 * GameData.Make must have run first. Wire.Fill runs on each part once its children exist. The map
 * is filled last, and the filled map is returned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
    /// <summary>
    /// The runner version's level map (LevelMapController): a button per level on the map, the
    /// level info page with its best time and robot heads, and the pregame screen. It starts a
    /// level through SceneLoader into "Runner_levels" and goes home to "CharacterSelect".
    /// </summary>
    public static class LevelMapScene
    {
        /// <summary>Builds the map, on a canvas of its own, into the scene being built.</summary>
        public static LevelMapController Build()
        {
            Transform canvas = Player.Build.Add<Canvas>("LevelMapCanvas").transform;
            LevelMapController map = Player.Build.Add<LevelMapController>("LevelMapController", canvas);
            map.uiAnimation = map.gameObject.AddComponent<UIAnimation>();
            // The lambda passes false to OpenLevelMap each time the MapOpen button is clicked.
            map.PlayButton = Player.Build.Button("MapOpen", map.transform, () => map.OpenLevelMap(false)).gameObject;

            map.LevelMapContainer = Player.Build.Image("LevelMapContainer", map.transform).gameObject;
            Transform container = map.LevelMapContainer.transform;
            map.levelScore = Player.Build.Add<LevelScore>("LevelScore", container);
            map.levelScore.leveldata_cat = GameData.Levels;
            map.levelScore.LevelButtons = new System.Collections.Generic.List<Button>();
            // One button is made per level, named from 1, so the four levels give MapLevel_1 to
            // MapLevel_4.
            for (int i = 0; i < GameData.Levels.levelDataList.Count; i++)
            {
                Button button = Player.Build.Button("MapLevel_" + (i + 1), map.levelScore.transform);
                // The variable button is declared inside the loop, so each listener hands its own
                // button to StartRunner.
                button.onClick.AddListener(() => map.StartRunner(button));
                Player.Build.Text("Number", button.transform);
                Wire.Fill(button.gameObject.AddComponent<LevelButton>());
                map.levelScore.LevelButtons.Add(button);
            }
            // The level score is filled only after all of its level buttons are in LevelButtons.
            Wire.Fill(map.levelScore);
            map.LevelMapBackBrush = Player.Build.Image("LevelMapBackBrush", container).gameObject;
            map.StarCounter = Player.Build.Add<Text>("StarCounter", container);
            map.Map_BackButton = Player.Build.Button("MapBack", container, map.DisableLevelMap).gameObject;
            map.LevelMapPlayButton = Player.Build.Button("MapContinue", container, map.ContinueToNextLevel).gameObject;

            // levelInfo must be set before the MapHome button, because turning info.LoadHome into
            // a listener needs the info screen to exist.
            map.levelInfo = LevelInfo(map);
            map.Map_HomeButton = Player.Build.Button("MapHome", container, map.levelInfo.LoadHome).gameObject;
            map.PregameScreen = Player.Build.Add<PreGameScreen>("PregameScreen", map.transform).gameObject;
            // PregameScreen holds the GameObject, so the component is fetched again to fill it.
            Wire.Fill(map.PregameScreen.GetComponent<PreGameScreen>());
            // The pregame screen starts hidden.
            map.PregameScreen.SetActive(false);
            return Wire.Fill(map);
        }

        static LevelInfoScreen LevelInfo(LevelMapController map)
        {
            LevelInfoScreen info = Player.Build.Add<LevelInfoScreen>("LevelInfo", map.transform);
            Transform t = info.transform;
            info.levelCat = GameData.Levels;
            info.Level_Nr = Player.Build.Text("LevelNr", t);
            info.Level_Time = Player.Build.Text("BestTime", t);
            info.YellowCountdownText = Player.Build.Text("YellowCountdown", t);
            info.BlueCountdownText = Player.Build.Text("BlueCountdown", t);
            info.PurpleCountdownText = Player.Build.Text("PurpleCountdown", t);
            // The three head buttons pass 0, 1 and 2 to EnableHead, for yellow, blue and purple.
            info.YellowButton = Player.Build.Button("YellowButton", t, () => info.EnableHead(0));
            info.BlueButton = Player.Build.Button("BlueButton", t, () => info.EnableHead(1));
            info.PurpleButton = Player.Build.Button("PurpleButton", t, () => info.EnableHead(2));
            // InfoNext calls the same map method as MapContinue.
            info.NextButton = Player.Build.Button("InfoNext", t, map.ContinueToNextLevel);
            info.PreviousPageButton = Player.Build.Button("InfoPrevious", t, info.LoadPreviousPage);
            info.NextPageButton = Player.Build.Button("InfoNextPage", t, info.LoadNextPage);
            info.MapButton = Player.Build.Button("InfoMap", t, info.LoadMap);
            info.AgainButton = Player.Build.Button("InfoAgain", t, info.LoadAgain);
            Player.Build.Text("AgainText", info.AgainButton.transform);
            info.PlayButton = Player.Build.Button("InfoPlay", t, info.StartLevel);
            info.LeaderBoardButton = Player.Build.Button("InfoLeaderboard", t, info.ShowLeaderboard);
            // Wire.Fill returns the component it fills, so the filled info screen is handed back
            // to the map.
            return Wire.Fill(info);
        }
    }
}
