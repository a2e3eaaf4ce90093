using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
    /// <summary>
    /// The quests' parts of the level root: the HUD's pickup counter, the time trial's balloon
    /// counter with the marker that points at the next balloon, the quest banner, and the sticky
    /// tape that the character pulls from point to point in a puzzle.
    /// </summary>
    public static partial class MenuScene
    {
        /// <summary>Slots on the pickup counter, one per item a level shows at most.</summary>
        const int PickupSlots = 10;

        public static void QuestUI(GameUI ui)
        {
            UI_PickupCounterBar counter = Player.Build.Add<UI_PickupCounterBar>("PickupCounter", ui.transform);
            counter.gameObject.AddComponent<CanvasGroup>();
            counter._ScoreMarkers = new Image[PickupSlots];
            for (int i = 0; i < PickupSlots; i++)
                counter._ScoreMarkers[i] = Player.Build.Image("PickupSlot" + (i + 1), counter.transform);
            counter._carryColor = new Color(1f, 0.9f, 0.2f);
            counter._deliveredColor = Color.green;
            counter._failedColor = Color.red;
            counter._emptyColor = new Color(0.5f, 0.5f, 0.5f);
            Wire.Fill(counter);
            ui.ui_pickupCounterBar = counter;

            TtFeedback balloons = Player.Build.Add<TtFeedback>("BalloonFeedback", ui.transform);
            balloons.gameObject.AddComponent<CanvasGroup>();
            balloons._sourceImage = Player.Build.Object("BalloonIcon", balloons.transform);
            balloons._images = new[] { Player.Build.Image("BalloonIcon1", balloons.transform), Player.Build.Image("BalloonIcon2", balloons.transform) };
            balloons._countField = Player.Build.Text("BalloonCount", balloons.transform);
            balloons._baseColor = Color.white;
            balloons._dangerColor = Color.red;
            balloons._brokenColor = new Color(0.5f, 0.5f, 0.5f);
            ui.ui_balloonFeedback = balloons;

            WaypointMarker marker = Player.Build.Add<WaypointMarker>("WaypointMarker", ui.transform);
            marker.gameObject.AddComponent<Image>();
            marker._Target = (RectTransform)Player.Build.Object("WaypointArrow", marker.transform).transform;
            ui.ui_WaypointMarker = marker;

            UI_QuestInformation info = Player.Build.Add<UI_QuestInformation>("QuestInformation", ui.transform);
            info.group = info.gameObject.AddComponent<CanvasGroup>();
            info.ui_pickupCounter = counter;
            info.ui_Text_Frame = Player.Build.Object("QuestFrame", info.transform);
            info.TextField = Player.Build.Text("QuestHeader", info.ui_Text_Frame.transform);
            info.spacer = Player.Build.Object("QuestSpacer", info.ui_Text_Frame.transform);
            info.SubTextField = Player.Build.Text("QuestSubText", info.ui_Text_Frame.transform);
            info.Msg_QuestComplete = "Quest complete!";
            info.Msg_QuestCancelled = "Quest cancelled";
            info.Msg_QuestReward = "Reward";
            info.Msg_TutorialStarted = "Learn to fly";
            Wire.Fill(info);
            ui.ui_questInformation = info;
        }

        /// <summary>The tape's line starts at the first puzzle point and ends at the character;
        /// the level's walls and ground bend it.</summary>
        static StickyTape StickyTape(Transform character)
        {
            StickyTape tape = Player.Build.Add<StickyTape>("StickyTape", character);
            tape.gameObject.AddComponent<LineRenderer>();
            tape._CollisionMask = 1;
            tape.maxLength = 40f;
            return tape;
        }
    }
}
