using System.Collections.Generic;
using UnityEngine;

namespace Player.Scenes
{
    /// <summary>
    /// The level pieces. The caves hold most of them, right of the end balloon (x 20 and on) and left
    /// of the obstacle (x -24 and on), the storm its storm triggers, so the way from the spawn point to
    /// the end balloon stays clear.
    /// </summary>
    public static partial class LevelScene
    {
        /// <summary>Where the caves' column of pickups starts: the character rises straight up through it.</summary>
        public static readonly Vector3 PickupColumn = new Vector3(20f, -4f, 0f);

        static partial void LevelPieces(LevelData level)
        {
            if (level.SceneName == "LVL_Caves")
            {
                Pickups();
                Switches();
                Hazards();
                Scenery();
            }
            else if (level.SceneName == "LVL_Storm")
            {
                Storm("StormOn", new Vector3(24f, -2f, 0f), true);
                Storm("StormOff", new Vector3(32f, -2f, 0f), false);
            }
        }

        // ---------------------------------------------------------------- pickups

        /// <summary>A coin, a chain of coins and a button with its listeners above each other, a range
        /// that shows coins that fly to the counter, and the collected object of the end screen.</summary>
        static void Pickups()
        {
            float x = PickupColumn.x;
            Coin("Coin", null, new Vector3(x, -1f, 0f));
            Collectable chain = Coin("Chain", null, new Vector3(x, 1.5f, 0f));
            for (int i = 1; i <= 3; i++) Coin("ChainCoin" + i, chain.transform, new Vector3(x, 1.5f + 2f * i, 0f));
            TriggerButton(new Vector3(x, 11f, 0f));

            CollectableRange range = Piece<CollectableRange>("CollectableRange", new Vector3(28f, -2f, 0f), 2f);
            List<GameObject> coins = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                Currency_InLevel coin = Player.Build.Add<Currency_InLevel>("CoinInLevel" + i, range.transform);
                coin.transform.position = new Vector3(27f + i, 0f, 0f);
                coin.gameObject.AddComponent<SpriteRenderer>();
                coins.Add(coin.gameObject);
            }
            range.CollectablesInRange = coins.ToArray();

            CollectableObject found = Player.Build.Add<CollectableObject>("CollectableObject");
            found.transform.position = new Vector3(28f, 4f, 0f);
            found.Collectable = Player.Build.Add<SpriteRenderer>("Collectable", found.transform);
            found.Collectable.sprite = Player.Build.Sprite("Collectable_Gear");
        }

        /// <summary>A coin placed in the level, small so that its pickup circle has a radius of one.</summary>
        static Collectable Coin(string name, Transform parent, Vector3 position)
        {
            Collectable coin = Player.Build.Add<Collectable>(name, parent);
            if (parent == null) coin.transform.localScale = Vector3.one * 0.2f;
            coin.transform.position = position;
            coin.gameObject.AddComponent<SpriteRenderer>();
            coin.rb2d = coin.gameObject.AddComponent<Rigidbody2D>();
            coin.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
            coin.type = Collectable.CollectableType.Currency;
            coin.PlacedInStage = true;
            return coin;
        }

        /// <summary>A button of group Alpha that fades, moves and turns its listeners, back after its reset time.</summary>
        static void TriggerButton(Vector3 position)
        {
            TriggerObject button = Piece<TriggerObject>("TriggerButton", position, 1f);
            button._ResetMode = TriggerObject.MyListenerReset.Timed;
            button._ResetTime = 2f;
            button.m_Color = new Color(0f, 1f, 1f);
            Player.Build.Add<SpriteRenderer>("Graphic", button.transform);

            Listener("FadeListener", new Vector3(24f, 9f, 0f), TriggerObjectListener.MyListenerAction.Fade);
            TriggerObjectListener move = Listener("MoveListener", new Vector3(24f, 12f, 0f), TriggerObjectListener.MyListenerAction.Move);
            move._Pivot = new Vector3(24f, 15f, 0f);
            move.gameObject.AddComponent<TriggerTargetModifier>().targetPosition = new Vector3(0f, 3f, 0f);
            TriggerObjectListener turn = Listener("RotateListener", new Vector3(24f, 6f, 0f), TriggerObjectListener.MyListenerAction.Rotate);
            turn._Pivot = turn.transform.position;
            turn._Rotation = 90f;
        }

        /// <summary>A listener as the editor leaves it in the scene file: no trigger of its own.</summary>
        static TriggerObjectListener Listener(string name, Vector3 position, TriggerObjectListener.MyListenerAction action)
        {
            TriggerObjectListener listener = Player.Build.Add<TriggerObjectListener>(name);
            listener.transform.position = position;
            listener._Type = TriggerObject.MyTriggerType.NoTrigger;
            listener._IsTrigger = false;
            listener._ListenerAction = action;
            listener._Duration = 0.5f;
            Player.Build.Add<SpriteRenderer>("Graphic", listener.transform);
            Player.Build.Add<SpriteRenderer>("Graphic2", listener.transform);
            return listener;
        }

        // ---------------------------------------------------------------- switches

        /// <summary>Two trigger systems. The first one's switch opens a door, turns a bar and slides a
        /// block, and recharges after two seconds, which sets them back; the second one's switch starts
        /// the falling rocks, and time slows while a rock falls close past the middle of their field.</summary>
        static void Switches()
        {
            Transform doors = Player.Build.Add<TriggerSystem>("DoorSystem").transform;
            UniversalTrigger trigger = Switch("DoorSwitch", doors, new Vector3(36f, -2f, 0f));
            trigger.RechargeGraphic = Player.Build.Add<SpriteRenderer>("Recharge", trigger.transform);
            trigger.RechargeGraphic.material = new Material(Shader.Find("Sprites/Default"));
            trigger.ResetAfterTime = true;
            trigger.TimedReset = 2f;
            trigger.ResetChildrenAfterReset = true;
            SystemChild("Door", doors, new Vector3(40f, 0f, 0f));
            TriggerSystemChild bar = SystemChild("Bar", doors, new Vector3(44f, 0f, 0f));
            bar._dissapear = false;
            bar._rotate = true;
            TriggerSystemChild block = SystemChild("Block", doors, new Vector3(48f, 0f, 0f));
            block._dissapear = false;
            block._slide = true;
            block.targetPosition = new Vector2(0f, 3f);

            Transform rocks = Player.Build.Add<TriggerSystem>("RockSystem").transform;
            Switch("RockSwitch", rocks, new Vector3(52f, -2f, 0f));
            Spawn_Hazard spawner = Player.Build.Add<Spawn_Hazard>("RockSpawner", rocks);
            spawner.transform.position = new Vector3(58f, 8f, 0f);
            spawner._StartActive = false;
            spawner.MaxSpawnObjects = 3;
            spawner.IntervalTime = 0.5f;
            spawner.ResetTime = 1.5f;
            spawner.TargetPos = Player.Build.Object("TargetPos", spawner.transform).transform;
            spawner.TargetObject = Rock();
            Piece<CloseCallTimeWarp>("CloseCall", new Vector3(58f, 4f, 0f), 6f, rocks, true);
        }

        static UniversalTrigger Switch(string name, Transform system, Vector3 position)
        {
            UniversalTrigger trigger = Piece<UniversalTrigger>(name, position, 1f, system);
            trigger.childGraphic = Player.Build.Add<SpriteRenderer>("Graphic", trigger.transform);
            return trigger;
        }

        static TriggerSystemChild SystemChild(string name, Transform system, Vector3 position)
        {
            TriggerSystemChild child = Player.Build.Add<TriggerSystemChild>(name, system);
            child.transform.position = position;
            child.StartActive = false;
            child.transitionFadeTime = child.transitionTime = child.transitionSlideTime = 0.5f;
            BoxCollider2D wall = Player.Build.Add<BoxCollider2D>(name + "Collider", child.transform);
            wall.size = new Vector2(1f, 4f);
            Player.Build.Add<SpriteRenderer>(name + "Graphic", child.transform);
            return child;
        }

        /// <summary>A falling rock: an obstacle that the spawner takes back after its time.</summary>
        static GameObject Rock()
        {
            Rigidbody2D rock = Player.Build.Add<Rigidbody2D>("Rock");
            rock.tag = "Obstacle";
            rock.gameObject.AddComponent<CircleCollider2D>();
            rock.gameObject.AddComponent<SpriteRenderer>();
            rock.gameObject.AddComponent<DeactivateSelf>();
            return Player.Build.Prefab(rock.gameObject);
        }

        // ---------------------------------------------------------------- hazards

        /// <summary>A time warp, a bounce pad, two toxic bubbles and a cave gate with its open and close triggers.</summary>
        static void Hazards()
        {
            Piece<TimeWarp>("TimeWarp", new Vector3(66f, -2f, 0f), 1f);

            Trigger_Bounce pad = Player.Build.Add<Trigger_Bounce>("BouncePad");
            pad.tag = "Gameplay_Bounceable";
            pad.transform.position = new Vector3(70f, -4.5f, 0f);
            pad.BounceStrenght = 6000f;
            pad.BounceDirection = 0f;
            pad.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
            Player.Build.Add<SpriteRenderer>("Graphic", pad.transform);

            ToxicBubble bubble = Player.Build.Add<ToxicBubble>("ToxicBubble");
            bubble.transform.position = new Vector3(76f, 0f, 0f);
            CircleCollider2D outer = bubble.gameObject.AddComponent<CircleCollider2D>();
            outer.radius = 1f;
            bubble.outerCollider = outer;
            Player.Build.Add<SpriteRenderer>("Graphic", bubble.transform);
            // A bubble that pops through the CollisionTrigger on its core.
            ToxicBubble cored = Player.Build.Add<ToxicBubble>("CoredBubble");
            cored.transform.position = new Vector3(80f, 0f, 0f);
            Player.Build.Add<SpriteRenderer>("Graphic", cored.transform);
            cored.centerCollider = Player.Build.Add<CircleCollider2D>("Core", cored.transform);
            cored.centerCollider.gameObject.AddComponent<CollisionTrigger>();

            Transform gate = Player.Build.Object("CaveGate").transform;
            gate.position = new Vector3(88f, 0f, 0f);
            GameObject top = Pillar("PillarTop", gate, 3f);
            GameObject bottom = Pillar("PillarBottom", gate, -3f);
            CaveTrigger("CaveOpen", new Vector3(84f, -2f, 0f), true, top, bottom);
            CaveTrigger("CaveClose", new Vector3(92f, -2f, 0f), false, top, bottom);
        }

        static GameObject Pillar(string name, Transform gate, float y)
        {
            BoxCollider2D pillar = Player.Build.Add<BoxCollider2D>(name, gate);
            pillar.transform.localPosition = new Vector3(0f, y, 0f);
            pillar.size = new Vector2(1f, 6f);
            pillar.gameObject.AddComponent<SpriteRenderer>();
            return pillar.gameObject;
        }

        static void CaveTrigger(string name, Vector3 position, bool open, GameObject top, GameObject bottom)
        {
            Cave_OpenClose cave = Piece<Cave_OpenClose>(name, position, 1f);
            cave.IsOpenTrigger = open;
            cave.Pillar_Top = top;
            cave.Pillar_Bottom = bottom;
            cave.Pillar_Top_OpenY = 7f;
            cave.Pillar_Top_ClosedY = 3f;
            cave.Pillar_Bottom_OpenY = -9f;
            cave.Pillar_Bottom_ClosedY = -3f;
            cave.OpenTriggerGraphic = Player.Build.Add<SpriteRenderer>("OpenTriggerGraphic", cave.transform).gameObject;
        }

        // ---------------------------------------------------------------- scenery

        /// <summary>The finish pillar, an eye, grass, a shy creature, a firefly, a gear and the camera's speed
        /// zoom, left of the obstacle.</summary>
        static void Scenery()
        {
            FinishPillar pillar = Piece<FinishPillar>("FinishPillar", new Vector3(-24f, -2f, 0f), 1f);
            pillar.spriteR = Player.Build.Add<SpriteRenderer>("Light", pillar.transform);
            pillar.s_off = pillar.spriteR.sprite = Player.Build.Sprite("pillar_off");
            pillar.s_on = Player.Build.Sprite("pillar_on");

            MovingPupil eye = Piece<MovingPupil>("Eye", new Vector3(-32f, -2f, 0f), 4f, null, true);
            eye.MaximumOffset = 1f;
            eye.chilPupil = Player.Build.Add<SpriteRenderer>("Pupil", eye.transform).gameObject;

            MovingQuad grass = Piece<MovingQuad>("Grass", new Vector3(-42f, -3f, 0f), 1f);
            grass.GetComponent<BoxCollider2D>().size = new Vector2(6f, 4f);
            for (int i = 0; i < 3; i++)
            {
                MeshFilter quad = Player.Build.Add<MeshFilter>("Blade" + i, grass.transform);
                quad.transform.localPosition = new Vector3(2f * i - 2f, 0f, 0f);
                quad.sharedMesh = new Mesh { name = "Quad", vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f) } };
            }

            Chaser chaser = Piece<Chaser>("Chaser", new Vector3(-52f, -2f, 0f), 2f, null, true);
            chaser.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            chaser.gameObject.AddComponent<SpriteRenderer>();

            // A firefly that loops along a spline of two curves, and a gear that spins.
            BezierSpline path = Player.Build.Add<BezierSpline>("FireflyPath");
            path.transform.position = new Vector3(-70f, 4f, 0f);
            Wire.Set(path, "points", new[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 2f, 0f), new Vector3(4f, 2f, 0f), new Vector3(4f, 0f, 0f), new Vector3(4f, -2f, 0f), new Vector3(0f, -2f, 0f), new Vector3(0f, 0f, 0f) });
            Wire.Set(path, "loop", true);
            SplineWalker firefly = Player.Build.Add<SplineWalker>("Firefly");
            firefly.gameObject.AddComponent<SpriteRenderer>();
            firefly.spline = path;
            firefly.duration = 2f;
            firefly.mode = SplineWalkerMode.Loop;
            Player.Build.Add<Rotate>("Gear").transform.position = new Vector3(-76f, -2f, 0f);

            Player.Build.Add<SpeedZoom>("SpeedZoom");
        }

        // ---------------------------------------------------------------- storm

        static void Storm(string name, Vector3 position, bool on)
        {
            Piece<StormTrigger>(name, position, 1f).SetOn = on;
        }

        /// <summary>A piece with a trigger area around it: a box of twice the size, or a circle of that radius.</summary>
        static T Piece<T>(string name, Vector3 position, float size, Transform parent = null, bool circle = false) where T : Component
        {
            T piece = Player.Build.Add<T>(name, parent);
            piece.transform.position = position;
            if (circle)
                piece.gameObject.AddComponent<CircleCollider2D>().radius = size;
            else
                piece.gameObject.AddComponent<BoxCollider2D>().size = Vector2.one * size * 2f;
            piece.GetComponent<Collider2D>().isTrigger = true;
            return piece;
        }
    }
}
