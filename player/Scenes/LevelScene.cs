using Spine.Unity;
using UnityEngine;

namespace Player.Scenes
{
    /// <summary>
    /// A level's own scene, which LoadScene brings in beside the menu scene: the ground, the spawn
    /// point with the balloon that brings the character in, an obstacle, the robot that gives the
    /// level's quests and the balloon that takes the character home. One method per piece, so
    /// other parts can add theirs.
    /// </summary>
    public static partial class LevelScene
    {
        public static readonly Vector3 SpawnPosition = new Vector3(0f, -4f, 0f);
        public static readonly Vector3 EndPosition = new Vector3(12f, -4f, 0f);
        public static readonly Vector3 QuestGiverPosition = new Vector3(-4f, 12f, 0f);
        public static readonly Vector3 ObstaclePosition = new Vector3(-12f, 2f, 0f);

        public static void Build(LevelData level)
        {
            Ground();
            SpawnPoint();
            EndBalloon();
            Obstacle();
            QuestGiver(level);
            QuestPieces(level);
            LevelPieces(level);
            TutorialPieces(level);
            EndScreen();
        }

        // The quests' items, the level pieces and the tutorial's guides add themselves here.
        static partial void QuestPieces(LevelData level);
        static partial void LevelPieces(LevelData level);
        static partial void TutorialPieces(LevelData level);

        public static GameObject Ground()
        {
            BoxCollider2D ground = Player.Build.Add<BoxCollider2D>("Ground");
            ground.transform.position = new Vector3(0f, -6f, 0f);
            ground.size = new Vector2(200f, 2f);
            ground.gameObject.AddComponent<SpriteRenderer>();
            return ground.gameObject;
        }

        public static SpawnPoint SpawnPoint()
        {
            SpawnPoint spawn = Player.Build.Add<SpawnPoint>("SpawnPoint");
            spawn.transform.position = SpawnPosition;
            spawn.balloon = Balloon("StartBalloon", spawn.transform);
            return spawn;
        }

        /// <summary>The balloon home: it waits on the ground, and a character that stays in its basket
        /// ends the level.</summary>
        public static Balloon EndBalloon()
        {
            Balloon balloon = Balloon("EndBalloon", null);
            balloon.transform.position = EndPosition;
            balloon.state = global::Balloon.BalloonState.Waiting;
            balloon.CharacterOnboard = false;
            BoxCollider2D basket = balloon.gameObject.AddComponent<BoxCollider2D>();
            basket.isTrigger = true;
            basket.size = new Vector2(4f, 4f);
            balloon.gameObject.layer = 2;
            return balloon;
        }

        static Balloon Balloon(string name, Transform parent)
        {
            Balloon balloon = Player.Build.Add<Balloon>(name, parent);
            balloon.gameObject.AddComponent<SpriteRenderer>();
            balloon._lamp1 = Player.Build.Add<SpriteRenderer>("Lamp1", balloon.transform);
            balloon._lamp2 = Player.Build.Add<SpriteRenderer>("Lamp2", balloon.transform);
            balloon._lamp3 = Player.Build.Add<SpriteRenderer>("Lamp3", balloon.transform);
            balloon._lamp4 = Player.Build.Add<SpriteRenderer>("Lamp4", balloon.transform);
            balloon._lamp5 = Player.Build.Add<SpriteRenderer>("Lamp5", balloon.transform);
            balloon._PlayerSpot = Player.Build.Object("PlayerSpot", balloon.transform);
            balloon._BrokenBalloon = Player.Build.Object("BrokenBalloon", balloon.transform);
            return balloon;
        }

        public static GameObject Obstacle()
        {
            BoxCollider2D obstacle = Player.Build.Add<BoxCollider2D>("Obstacle");
            obstacle.tag = "Obstacle";
            obstacle.transform.position = ObstaclePosition;
            obstacle.size = new Vector2(2f, 14f);
            obstacle.gameObject.AddComponent<SpriteRenderer>();
            return obstacle.gameObject;
        }

        /// <summary>The end screen, whose Start closes its character panel as each play loads it.</summary>
        public static UI_EndScreen EndScreen()
        {
            // It takes the place of the blank one that the menu's wiring gave the game manager.
            if (GameManager.gameManager.ui_endScreen) Object.Destroy(GameManager.gameManager.ui_endScreen.gameObject);
            Canvas canvas = Player.Build.Add<Canvas>("EndScreenCanvas");
            UI_EndScreen endScreen = GameManager.gameManager.ui_endScreen = Player.Build.Add<UI_EndScreen>("EndScreen", canvas.transform);
            endScreen.ui_Animation = Globals.GameGlobals.uiAnimation;
            endScreen.ui_CharacterInfo = MenuScene.CharacterInfoPanel("EndCharacterInfo", endScreen.transform);
            return endScreen;
        }

        /// <summary>The robot of the level's first quest line, which the player meets in flight.</summary>
        public static Pip_QuestGiver QuestGiver(LevelData level)
        {
            Pip_QuestGiver giver = Player.Build.Add<Pip_QuestGiver>("QuestGiver");
            giver.transform.position = QuestGiverPosition;
            giver.questCatalog = level.LevelQuestCatalogs[0];
            giver.IsTutorialRobot = level.IsTutorial;
            giver.skeleton = Player.Build.Add<SkeletonAnimation>("Skeleton", giver.transform);
            giver.skeleton.skeletonDataAsset = GameData.Asset<SkeletonDataAsset>("Skeleton_" + giver.questCatalog.RobotName_Fancy);
            BoxCollider2D area = giver.gameObject.AddComponent<BoxCollider2D>();
            area.isTrigger = true;
            area.size = new Vector2(3f, 3f);
            giver.gameObject.layer = 2;
            Wire.Fill(giver);
            return giver;
        }
    }
}
