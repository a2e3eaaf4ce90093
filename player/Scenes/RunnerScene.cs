using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player.Scenes
{
    /// <summary>
    /// "Runner", the endless lands, loaded on its own: the camera that follows the character, the
    /// root that plays (its GameManager starts the run itself and flies without a take-off), and
    /// the ObjectPool that lays ground pieces end to end, stage after stage.
    /// </summary>
    public static class RunnerScene
    {
        public static readonly Vector3 StartPosition = new Vector3(0f, -4f, 0f);
        public static readonly Vector2 GroundOffset = new Vector2(0f, -6f);

        /// <summary>A stage: its name, where it ends, how many pieces it makes first and lays at once,
        /// and its pieces as name, width and drop rate.</summary>
        public sealed class Stage
        {
            public string Name;
            public float End;
            public int Initial, OnScreen;
            public (string name, float width, int dropRate)[] Pieces;
        }

        public static readonly Stage[] Stages =
        {
            new Stage { Name = "Meadow", End = 40f, Initial = 2, OnScreen = 4,
                Pieces = new[] { ("Meadow_Flat", 10f, 3), ("Meadow_Hill", 6f, 1) } },
            new Stage { Name = "Forest", End = 120f, Initial = 3, OnScreen = 4,
                Pieces = new[] { ("Forest_Trees", 12f, 2), ("Forest_Pond", 8f, 1) } },
            new Stage { Name = "Caves", End = 0f, Initial = 2, OnScreen = 4,
                Pieces = new[] { ("Caves_Tunnel", 10f, 1), ("Caves_Crystals", 14f, 1) } },
        };

        public static void Build()
        {
            Camera camera = Player.Build.Camera();
            ProCamera2D follow = camera.gameObject.AddComponent<ProCamera2D>();
            camera.gameObject.AddComponent<ProCamera2DShake>();
            Player.Build.Add<AudioObject>("AudioObject");
            Player.Build.Add<EventSystem>("EventSystem");

            Transform root = Player.Build.Object("Runner").transform;
            GameManager game = Player.Build.Add<GameManager>("GameManager", root);
            game.RunnerStart = true;
            Transform canvas = Player.Build.Add<Canvas>("GameCanvas", root).transform;
            game.gameUI = Player.Build.Add<GameUI>("GameUI", canvas);
            MenuScene.LevelParts(game, root);
            MenuScene.QuestUI(game.gameUI);
            game.characterConstructor.transform.position = StartPosition;
            game.dialog = GameData.Dialog;
            game.levelCatalog = GameData.Levels;
            Wire.Fill(game.gameUI);
            Wire.Fill(game);
            follow.CameraTargets.Add(new CameraTarget { TargetTransform = game.characterConstructor.characterBase.transform });

            ObjectPool pool = Player.Build.Add<ObjectPool>("ObjectPool");
            pool.Name = "EndlessLands";
            pool.StartingOffset = GroundOffset;
            pool.Levels = new List<LevelAssets>();
            foreach (Stage stage in Stages)
            {
                LevelAssets assets = new LevelAssets { Name = stage.Name, levelEnd_Distance = stage.End, InitialAmount = stage.Initial, AmountOnScreen = stage.OnScreen };
                assets.LevelObjects = new List<PoolObject>();
                foreach (var (name, width, dropRate) in stage.Pieces) assets.LevelObjects.Add(Piece(name, width, dropRate));
                pool.Levels.Add(assets);
            }
        }

        /// <summary>A piece prefab: ground as wide as the piece, between its enabler on the left and
        /// its disabler on the right, which give the pool its width.</summary>
        public static PoolObject Piece(string name, float width, int dropRate)
        {
            BoxCollider2D ground = Player.Build.Add<BoxCollider2D>(name);
            ground.size = new Vector2(width, 2f);
            ground.gameObject.AddComponent<SpriteRenderer>();
            PoolObject piece = ground.gameObject.AddComponent<PoolObject>();
            piece.DropRate = dropRate;
            piece.enabler = Player.Build.Object("enabler", piece.transform);
            piece.enabler.transform.localPosition = new Vector3(-width / 2f, 1f, 0f);
            piece.disabler = Player.Build.Object("disabler", piece.transform);
            piece.disabler.transform.localPosition = new Vector3(width / 2f, 1f, 0f);
            Player.Build.Prefab(piece.gameObject);
            return piece;
        }

        /// <summary>The level map's way into the endless lands: its button, and the confirm panel that
        /// asks first.</summary>
        public static void EndlessButton(LevelMapController map)
        {
            Player.Build.Button("MapEndless", map.LevelMapContainer.transform, map.StartEndlessRunner);
            MenuScene.ModalPanel(map.transform.parent);
        }
    }
}
