/*
 * Make fills the static fields with ScriptableObject instances built in memory, and the order of
 * its steps matters. Dialog must exist before the catalogs, because Catalog adds robot lines to
 * it. Quests must exist before the catalogs, because Catalog reads them. QuestCatalogs must exist
 * before Levels, because Level picks catalogs by index. Characters are built last, and each one
 * gets its own model prefab and skins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The data assets that the game's scenes and Resources hold, in their plainest working form:
    /// levels in two areas, their quest lines, the characters with their skins and flight
    /// settings, the robots' lines and the gameplay numbers. Made once per start.
    /// </summary>
    public static class GameData
    {
        public static LevelData_Catalogus Levels;
        public static CharacterInfoCatalog Characters;
        public static GameplayData Gameplay;
        public static DialogDB Dialog;
        public static List<QuestCatalog> QuestCatalogs;
        /// <summary>The quests of the robots' lines, one per type: every robot's line and the levels'
        /// quest controller hold the same ones, so a quest played in a level moves its robot's line on.</summary>
        public static Dictionary<QuestType, PipQuest> Quests;

        public static void Make()
        {
            Gameplay = Asset<GameplayData>("GameplayData");
            // The GameplayData instance is also handed to Resources.Register under the name
            // "GameplayData".
            Resources.Register("GameplayData", Gameplay);
            Dialog = Asset<DialogDB>("DialogDB");
            // An entry for Mood.Nothing is added, holding one line for the start of a fly-away and
            // one for its end.
            Dialog.moods.Add(new DialogDB.MoodDialog { mood = Mood.Nothing, flyAwayStart = new[] { "Hey, come back soon!" }, flyAwayComplete = new[] { "Thanks again!" } });

            // The targets are 1 for Activation and 3 for the other quest types. The {0} in each
            // description is a format slot.
            Quests = new Dictionary<QuestType, PipQuest>
            {
                { QuestType.Activation, Quest("Activation", QuestType.Activation, 1, "Wake {0} up") },
                { QuestType.Pickup, Quest("Pickup", QuestType.Pickup, 3, "Bring {0} three parts") },
                { QuestType.TimeTrial, Quest("TimeTrial", QuestType.TimeTrial, 3, "Pop {0}'s balloons") },
                { QuestType.Puzzle, Quest("Puzzle", QuestType.Puzzle, 3, "Tape {0}'s points") },
            };

            // The order of the list sets the indexes: Ben is 0, Martha 1 and Narcis 2. Level
            // relies on these indexes.
            QuestCatalogs = new List<QuestCatalog>
            {
                Catalog(RobotNames.Ben, "Ben", new Color(1f, 0.8f, 0.2f)),
                Catalog(RobotNames.Martha, "Martha", new Color(0.3f, 0.6f, 1f)),
                Catalog(RobotNames.Narcis, "Narcis", new Color(0.7f, 0.3f, 0.9f)),
            };

            Levels = Asset<LevelData_Catalogus>("LevelData_Catalogus");
            // There are four levels, numbered 0 to 3. Levels 0 and 1 belong to area 0, and levels
            // 2 and 3 to area 1.
            Levels.levelDataList.Add(Level(0, 0, "LVL_Introduction", "Introduction", "Learn to fly", true));
            Levels.levelDataList.Add(Level(0, 1, "LVL_Forest", "The Forest", "Among the trees", false));
            Levels.levelDataList.Add(Level(1, 2, "LVL_Caves", "The Caves", "Under the hill", false));
            Levels.levelDataList.Add(Level(1, 3, "LVL_Storm", "The Storm", "Above the clouds", false));

            Characters = Asset<CharacterInfoCatalog>("CharacterInfoCatalog");
            Characters.CharacterInfos.Add(Character("Pip", 0, true, "pip_default"));
            Characters.CharacterInfos.Add(Character("Bolt", 0, true, "bolt_default", "bolt_gold"));
            Characters.CharacterInfos.Add(Character("Nova", 150, false, "nova_default"));
        }

        public static T Asset<T>(string name) where T : ScriptableObject
        {
            // The instance exists only in memory. It is given the name passed in, and Show and the
            // Resources lookups use that name.
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        static QuestCatalog Catalog(RobotNames robot, string name, Color color)
        {
            // The catalog's name becomes, for example, "Quests_Ben".
            QuestCatalog c = Asset<QuestCatalog>("Quests_" + name);
            c.RobotName_ID = robot;
            c.RobotName_Fancy = name;
            c.QuestCatalog_Color = color;
            c.QuestGiver_Icon = Build.Sprite("icon_" + name);
            // These are the very instances held in Quests, so every catalog shares the same four
            // quest objects.
            c.pip_ActivationQuest = Quests[QuestType.Activation];
            c.pip_Quests.Add(Quests[QuestType.Pickup]);
            c.pip_Quests.Add(Quests[QuestType.TimeTrial]);
            c.pip_Quests.Add(Quests[QuestType.Puzzle]);
            // Lines are given for Activation, Pickup, Puzzle and Photo, each in the Active state.
            Dialog.robots.Add(new DialogDB.RobotDialog { robot = robot, questTexts = new List<DialogDB.QuestText>
            {
                new DialogDB.QuestText { type = QuestType.Activation, progress = QuestProgress.Active, texts = new[] { "Hello! I'm " + name + "." } },
                new DialogDB.QuestText { type = QuestType.Pickup, progress = QuestProgress.Active, texts = new[] { "Bring me my lost parts, please!" } },
                new DialogDB.QuestText { type = QuestType.Puzzle, progress = QuestProgress.Active, texts = new[] { "Tape all my points together!" } },
                new DialogDB.QuestText { type = QuestType.Photo, progress = QuestProgress.Active, texts = new[] { "Take a photo for me!" } },
            } });
            return c;
        }

        public static PipQuest Quest(string name, QuestType type, int target, string description)
        {
            PipQuest q = Asset<PipQuest>(name);
            q.type = type;
            q.Target = target;
            // Every quest has a reward of 10.
            q.Reward = 10;
            // Only the Pickup quest uses the carry limit.
            q.UseCarryLimit = type == QuestType.Pickup;
            q.Description = description;
            q.Icon = Build.Sprite("quest_" + name);
            return q;
        }

        static LevelData Level(int area, int level, string scene, string title, string subText, bool tutorial)
        {
            LevelData l = Asset<LevelData>(scene);
            l.Area = area;
            l.Level = level;
            l.ButtonPosition = level;
            l.IsTutorial = tutorial;
            l.Name = title;
            l.SubText = subText;
            l.SceneName = scene;
            // The level cost is twice the level index, so the four levels cost 0, 2, 4 and 6.
            l.Costs = level * 2;
            // Area 0 gets catalogs 0, 1 and 2 (Ben, Martha, Narcis), and area 1 gets 1, 2 and 0
            // (Martha, Narcis, Ben). With three catalogs, area + 1 only stays in range for areas 0
            // and 1.
            l.LevelQuestCatalogs = new[] { QuestCatalogs[area], QuestCatalogs[area + 1], QuestCatalogs[(area + 2) % 3] };
            l.Text_PickupQuest = "Find the lost parts";
            l.Text_TimeTrialQuest = "Pop the balloons in time";
            l.Text_PuzzleQuest = "Tape the points together";
            return l;
        }

        static CharacterInfo Character(string name, int cost, bool unlocked, params string[] skins)
        {
            CharacterInfo c = Asset<CharacterInfo>(name);
            // The underscored fields are set by name through Wire.Set. _model and skins are
            // assigned directly.
            Wire.Set(c, "_characterName", name);
            Wire.Set(c, "_description", name + " loves to fly.");
            Wire.Set(c, "_attributes", "Light and quick");
            Wire.Set(c, "_special", "Dash");
            Wire.Set(c, "_icon", Build.Sprite("icon_" + name));
            Wire.Set(c, "_cost", cost);
            Wire.Set(c, "_defaultUnlocked", unlocked);
            Wire.Set(c, "_color", Color.white);
            Wire.Set(c, "_speed", 3);
            Wire.Set(c, "_agility", 3);
            Wire.Set(c, "_weight", 3);
            // Each character gets its own FlightSettings asset, named for example "Flight_Bolt".
            Wire.Set(c, "_flightSettings", Asset<FlightSettings>("Flight_" + name));
            c._model = Scenes.CharacterPrefabs.Model(name);
            c.skins = new CharacterSkin[skins.Length];
            for (int i = 0; i < skins.Length; i++)
            {
                // The first skin costs 0 and starts unlocked, and every later skin costs 100.
                // Bolt's bolt_default is free, and bolt_gold costs 100.
                c.skins[i] = new CharacterSkin { skin = skins[i], cost = i == 0 ? 0 : 100, defaultUnlocked = i == 0, image = Build.Sprite(skins[i]) };
            }
            return c;
        }
    }
}
