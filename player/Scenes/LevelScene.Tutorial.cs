using TMPro;
using UnityEngine;

namespace Player.Scenes
{
    /// <summary>
    /// The tutorial level's guides. Eddy waits left of the start: flying into him holds the
    /// character at his point while he talks, then his hint asks for a flight to the right. On the
    /// way the hints ask for a turn, a dash, the paper and its return to the robot, the robot's
    /// activation and a landing, and the tutorial's prompts stop time until the shown move is made.
    /// Past the wall on the left the lightning ends the tutorial and sends the player on to the
    /// next level, and the exit beyond it saves that the first flight is done. In the forest that
    /// follows, Eddy waits by the broken balloon: he talks when the character flies into him, and
    /// the exit past the wall on the left calls his ending, which mends the balloon that takes the
    /// character home.
    /// </summary>
    public static partial class LevelScene
    {
        public static readonly Vector3 EddyPosition = new Vector3(-4f, -4f, 0f);
        public static readonly Vector3 EddyPlayerPoint = new Vector3(-4f, -1f, 0f);
        public static readonly Vector3 TutorialEndPosition = new Vector3(-22f, 6f, 0f);
        public const float TurnX = 13f, DashX = -2f;
        /// <summary>Above this height the way back leads over the robot and its quest's items.</summary>
        public const float HighWay = 20f;
        static readonly Vector2 Gate = new Vector2(2f, 200f), Box = new Vector2(3f, 3f);

        public static readonly string[] EddyText =
        {
            "Whoa, a Pip! I am Eddy, the spirit of this valley.",
            "The storm has scattered the robots' parts. Fly, little one, and help them!",
        };
        public static readonly string[] ForestEddyText =
        {
            "Ouch, the lightning broke your balloon!",
            "Help the robot of the forest, then fly out past the wall and I will mend it.",
        };
        public static readonly string[] ForestEddyEndText =
        {
            "There you are, little Pip!",
            "Hold still while I mend your balloon...",
            "Good as new. Off you go, home to the town!",
        };

        static partial void TutorialPieces(LevelData level)
        {
            if (level.SceneName == "LVL_Forest") ForestEddy();
            if (!level.IsTutorial) return;

            Pip_QuestGiver robot = Object.FindObjectOfType<Pip_QuestGiver>();
            TutorialOrb right = Orb("Orb_MoveRight", TutorialOrb.TutorialType.MoveRight, EddyPlayerPoint, "Hold right to fly right", Vector2.zero);

            EddyIntro eddy = Player.Build.Add<EddyIntro>("Eddy");
            eddy.transform.position = EddyPosition;
            Trigger(eddy.gameObject, new Vector2(3f, 10f));
            eddy._balloon = Object.FindObjectOfType<SpawnPoint>().balloon;
            eddy._eddyText = EddyText;
            eddy._eddyID = 1;
            eddy._startTutorial = right;
            eddy._playerTarget = Player.Build.Object("PlayerTarget", eddy.transform);
            eddy._playerTarget.transform.position = EddyPlayerPoint;
            Wire.Fill(eddy);

            // Gates the whole height of the level for the turn on the way right, and above the robot
            // for the dash on the way back.
            Orb("Orb_MoveLeft", TutorialOrb.TutorialType.MoveLeft, new Vector3(TurnX, 0f, 0f), "Hold left to turn around", Gate);
            Orb("Orb_Dash", TutorialOrb.TutorialType.Dash, new Vector3(DashX, HighWay + Gate.y / 2f, 0f), "Press shift to dash", Gate);
            // Below the first paper, and by the robot: the paper's return, the robot's activation,
            // which brings out the hint to land in its hand.
            Orb("Orb_PickupPaper", TutorialOrb.TutorialType.PickupPaper, PickupPositions[0] + new Vector3(0f, -2f, 0f), "Pick up the paper", Box);
            Orb("Orb_ReturnPaper", TutorialOrb.TutorialType.ReturnPaper, QuestGiverPosition + new Vector3(3f, 0f, 0f), "Bring the paper to the robot", Box).questGiver = robot;
            TutorialOrb activate = Orb("Orb_ActivateRobot", TutorialOrb.TutorialType.ActivateRobot, QuestGiverPosition + new Vector3(-3f, 0f, 0f), "Wake the robot up", Box);
            TutorialOrb land = Orb("Orb_LandInHand", TutorialOrb.TutorialType.LandInHand, QuestGiverPosition + new Vector3(0f, 3f, 0f), "Land in the robot's hand", Box);
            activate.questGiver = land.questGiver = robot;
            activate.OtherQuestObjectToActivate = land.gameObject;
            land.gameObject.SetActive(false);

            Prompts();
            End();
        }

        /// <summary>The forest's Eddy, with the exit whose trigger calls his ending; below him, so
        /// that both go once the tutorial's steps are done.</summary>
        static void ForestEddy()
        {
            EddyIntro eddy = Player.Build.Add<EddyIntro>("Eddy");
            eddy.transform.position = EddyPosition;
            Trigger(eddy.gameObject, new Vector2(3f, 10f));
            eddy._balloon = Object.FindObjectOfType<SpawnPoint>().balloon;
            eddy._level1Eddy = true;
            eddy._ShowTutrialHeader = false;
            eddy._ShowPickupHeader = true;
            eddy._eddyText = ForestEddyText;
            eddy._eddyText_level1End = ForestEddyEndText;
            eddy._playerTarget = Player.Build.Object("PlayerTarget", eddy.transform);
            eddy._playerTarget.transform.position = EddyPlayerPoint;
            Wire.Fill(eddy);
            // He has no hint to start.
            Object.DestroyImmediate(eddy._startTutorial.gameObject);
            eddy._startTutorial = null;

            Pip_QuestTrigger exit = Player.Build.Add<Pip_QuestTrigger>("ExitTrigger", eddy.transform);
            // Past the wall, short of where the tutorial's exit leaves the old character.
            exit.transform.position = ObstaclePosition + new Vector3(-4f, 0f, 0f);
            exit.type = TriggerType.OneShot;
            exit.OnTriggered += eddy.StartEddy_Ending;
            Trigger(exit.gameObject, Gate);
        }

        /// <summary>A hint that follows the character with its text; with a trigger it starts when
        /// the character flies into it.</summary>
        static TutorialOrb Orb(string name, TutorialOrb.TutorialType type, Vector3 position, string text, Vector2 trigger)
        {
            TutorialOrb orb = Player.Build.Add<TutorialOrb>(name);
            orb.transform.position = position;
            orb.tutorialType = type;
            orb.EnabledText = text;
            Player.Build.Add<SpriteRenderer>("Graphic", orb.transform);
            Player.Build.Add<TextMeshPro>("Text", orb.transform).gameObject.AddComponent<TextReveal>();
            if (trigger != Vector2.zero) Trigger(orb.gameObject, trigger);
            return orb;
        }

        /// <summary>The prompts that stop time until their move: here the turn and the dash.</summary>
        static void Prompts()
        {
            Tutorial tutorial = Player.Build.Add<Tutorial>("Tutorial");
            tutorial.TouchGraphic = Prompt("TouchGraphic", tutorial.transform, "Touch the screen to fly");
            tutorial.SaltoGraphic = Prompt("SaltoGraphic", tutorial.transform, "Loop around for a salto");
            tutorial.DashGraphic = Prompt("DashGraphic", tutorial.transform, "Swipe to dash");
            tutorial.SwitchDirectionGraphic = Prompt("SwitchDirectionGraphic", tutorial.transform, "Touch left of Pip to turn");
            PromptTrigger(tutorial, Tutorial.TutorialColl.SwitchDirection, new Vector3(TurnX, 0f, 0f));
            PromptTrigger(tutorial, Tutorial.TutorialColl.Dash, new Vector3(DashX, HighWay + Gate.y / 2f, 0f));
        }

        static GameObject Prompt(string name, Transform parent, string text)
        {
            GameObject prompt = Player.Build.Object(name, parent);
            prompt.AddComponent<CanvasGroup>();
            Player.Build.Add<TextMeshPro>("Text", prompt.transform).text = text;
            return prompt;
        }

        static void PromptTrigger(Tutorial tutorial, Tutorial.TutorialColl type, Vector3 position)
        {
            TutorialTrigger trigger = Player.Build.Add<TutorialTrigger>("Trigger_" + type, tutorial.transform);
            trigger.transform.position = position;
            trigger.type = type;
            Trigger(trigger.gameObject, Gate);
        }

        /// <summary>The lightning that ends the tutorial.</summary>
        static void End()
        {
            TutorialLevelEndTrigger end = Player.Build.Add<TutorialLevelEndTrigger>("TutorialLevelEnd");
            end.transform.position = TutorialEndPosition;
            end._nextLevel = GameData.Levels.GetLevelData(1);
            Trigger(end.gameObject, Gate);
            end._lightning = Player.Build.Add<ParticleSystem>("Lightning", end.transform);
            end._Smoke = Player.Build.Add<ParticleSystem>("Smoke", end.transform);

            // The exit beyond it, where the character stays to finish its first flight.
            FirstLevelEnd stop = Player.Build.Add<FirstLevelEnd>("FirstLevelEnd");
            stop.transform.position = TutorialEndPosition + new Vector3(-5f, 0f, 0f);
            Trigger(stop.gameObject, new Vector2(10f, Gate.y));
            stop._ps = Player.Build.Add<ParticleSystem>("Particles", stop.transform);
        }

        static void Trigger(GameObject piece, Vector2 size)
        {
            BoxCollider2D area = piece.AddComponent<BoxCollider2D>();
            area.isTrigger = true;
            area.size = size;
            piece.layer = 2;
        }
    }
}
