/*
 * Builds each quest type's holder and its scene objects for a level; Build in LevelScene calls it
 * after the quest giver exists. Positions come from the static arrays, one object per entry. Item
 * names each object and loads its sprite under that same name, so a renamed item needs a sprite
 * with the new name. Area then gives the object a trigger circle. The Activation holder gets only
 * the wake trigger, built by hand rather than through Item.
 */
using UnityEngine;

namespace Player.Scenes
{
    /// <summary>
    /// The quests' pieces of a level: a QuestItem_Holder per quest type with its items, high above
    /// the ground between the spawn point and the robot. The quest controller shows the items of
    /// the quest being played and hides the others. The activation quest has no items: the robot
    /// wakes when the player flies to it, where a trigger waits for the player to stay.
    /// </summary>
    public static partial class LevelScene
    {
        /// <summary>
        /// One entry per pickup; PickupFragility is read with the same index, so it must have at
        /// least as many entries as this array.
        /// </summary>
        public static readonly Vector3[] PickupPositions = { new Vector3(4f, 8f, 0f), new Vector3(8f, 12f, 0f), new Vector3(2f, 16f, 0f) };
        public static readonly Pickup_QuestItem.ItemFragility[] PickupFragility = { Pickup_QuestItem.ItemFragility.Instable, Pickup_QuestItem.ItemFragility.HitOnce, Pickup_QuestItem.ItemFragility.Breakable };
        public static readonly Vector3[] BalloonPositions = { new Vector3(4f, 8f, 0f), new Vector3(10f, 10f, 0f), new Vector3(4f, 16f, 0f) };
        public static readonly Vector3[] PuzzlePositions = { new Vector3(2f, 8f, 0f), new Vector3(8f, 10f, 0f), new Vector3(4f, 16f, 0f) };
        public static readonly Vector3[] PhotoPositions = { new Vector3(6f, 10f, 0f), new Vector3(0f, 16f, 0f) };
        /// <summary>
        /// Offset three units straight up from QuestGiverPosition.
        /// </summary>
        public static readonly Vector3 WakeTriggerPosition = QuestGiverPosition + new Vector3(0f, 3f, 0f);

        static partial void QuestPieces(LevelData level)
        {
            QuestItem_Holder pickups = Holder(QuestType.Pickup);
            for (int i = 0; i < PickupPositions.Length; i++)
                Item<Pickup_QuestItem>("Pickup" + (i + 1), pickups, PickupPositions[i]).fragility = PickupFragility[i];

            QuestItem_Holder balloons = Holder(QuestType.TimeTrial);
            for (int i = 0; i < BalloonPositions.Length; i++)
            {
                Balloon_QuestItem balloon = Item<Balloon_QuestItem>("Balloon" + (i + 1), balloons, BalloonPositions[i]);
                balloon.TargetTime = 6f;
                balloon.ScoreTimeWindow = 2f;
                // Five feedback sprites, loaded as "balloon_score0" through "balloon_score4".
                balloon._feedbackSprites = new Sprite[5];
                for (int s = 0; s < 5; s++) balloon._feedbackSprites[s] = Player.Build.Sprite("balloon_score" + s);
                balloon._balloon = Player.Build.Sprite("balloon");
                // Item has already set this renderer's sprite to the "BalloonN" sprite, so the
                // saved sprite is that one, not the plain "balloon" sprite.
                balloon._oldSPsprite = balloon.GetComponent<SpriteRenderer>().sprite;
            }

            QuestItem_Holder puzzle = Holder(QuestType.Puzzle);
            for (int i = 0; i < PuzzlePositions.Length; i++)
                Item<Pip_QuestItemPuzzle>("PuzzlePoint" + (i + 1), puzzle, PuzzlePositions[i]).gameObject.AddComponent<ParticleSystem>();

            QuestItem_Holder photos = Holder(QuestType.Photo);
            for (int i = 0; i < PhotoPositions.Length; i++)
                Item<Pip_QuestItem>("PhotoSpot" + (i + 1), photos, PhotoPositions[i]).type = TriggerType.Stay;

            QuestItem_Holder activation = Holder(QuestType.Activation);
            // It is parented to the Activation holder but does not go through Item, so its
            // SpriteRenderer gets no sprite, and its trigger radius is 2 rather than 1.
            Pip_QuestTrigger wake = Player.Build.Add<Pip_QuestTrigger>("WakeTrigger", activation.transform);
            wake.transform.position = WakeTriggerPosition;
            wake.type = TriggerType.Stay;
            wake.gameObject.AddComponent<SpriteRenderer>();
            wake.gameObject.AddComponent<ParticleSystem>();
            Area(wake.gameObject, 2f);
        }

        static QuestItem_Holder Holder(QuestType type)
        {
            // Named after the enum value, for example "Quest_Pickup"; it is created without a
            // parent.
            QuestItem_Holder holder = Player.Build.Add<QuestItem_Holder>("Quest_" + type);
            holder.type = type;
            // Every holder starts with an empty array rather than null; its items are only
            // parented under its transform.
            holder.questItemsList = new Pip_QuestItem[0];
            return holder;
        }

        /// <summary>
        /// Works for any Pip_QuestItem subtype and returns it typed, so callers can set subtype
        /// fields such as fragility or type in one expression.
        /// </summary>
        static T Item<T>(string name, QuestItem_Holder holder, Vector3 position) where T : Pip_QuestItem
        {
            T item = Player.Build.Add<T>(name, holder.transform);
            item.transform.position = position;
            item.gameObject.AddComponent<SpriteRenderer>().sprite = Player.Build.Sprite(name);
            Area(item.gameObject, 1f);
            return item;
        }

        /// <summary>A trigger area that the character's rays look past.</summary>
        static void Area(GameObject g, float radius)
        {
            CircleCollider2D area = g.AddComponent<CircleCollider2D>();
            area.isTrigger = true;
            area.radius = radius;
            // Layer 2 is Unity's built-in Ignore Raycast layer.
            g.layer = 2;
        }
    }
}
