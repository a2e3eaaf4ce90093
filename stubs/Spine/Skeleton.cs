// Stand-in for Spine.Skeleton, Bone and Slot (spine-csharp runtime): the pose holds the values set
// on it. Bones are made when first found by name (any name but the empty one); slots are the
// ones the data lists.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        Skin currentSkin;

        public SkeletonData Data { get; private set; }
        public ExposedList<Slot> Slots { get; private set; }
        public Skin skin { get { return currentSkin; } }
        public bool FlipX { get; set; }

        public Skeleton(SkeletonData data)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            Data = data;
            Slots = new ExposedList<Slot>(data.Slots.Count);
            foreach (SlotData s in data.Slots) Slots.Add(new Slot(s));
        }

        public Bone FindBone(string boneName)
        {
            if (boneName == null) throw new ArgumentNullException("boneName", "boneName cannot be null.");
            if (boneName.Length == 0) return null;
            // An unknown name creates and keeps a new bone here, while spine-csharp's FindBone
            // returns null for any bone the data lacks.
            if (!bones.TryGetValue(boneName, out Bone bone)) bones[boneName] = bone = new Bone(new BoneData(boneName), this);
            return bone;
        }

        /// <summary>Any skin name but the empty one is accepted.</summary>
        public void SetSkin(string skinName)
        {
            if (skinName == null) throw new ArgumentNullException("skinName", "skinName cannot be null.");
            if (skinName.Length == 0) throw new ArgumentException("Skin not found: " + skinName, "skinName");
            // Any non-empty name makes a new empty skin here, while spine-csharp throws
            // ArgumentException when the data has no such skin.
            currentSkin = new Skin(skinName);
        }

        public void SetToSetupPose()
        {
            foreach (Bone b in bones.Values) b.Rotation = 0f;
            SetSlotsToSetupPose();
        }
        public void SetSlotsToSetupPose() { foreach (Slot s in Slots) s.SetToSetupPose(); }
    }

    public class Bone
    {
        public BoneData Data { get; private set; }
        public Skeleton Skeleton { get; private set; }
        public float Rotation { get; set; }

        public Bone(BoneData data, Skeleton skeleton)
        {
            Data = data;
            Skeleton = skeleton;
        }

        public override string ToString() { return Data.Name; }
    }

    public class Slot
    {
        public SlotData Data { get; private set; }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;

        public Slot(SlotData data) { Data = data; }

        internal void SetToSetupPose() { R = G = B = A = 1f; }
        public override string ToString() { return Data.Name; }
    }
}
