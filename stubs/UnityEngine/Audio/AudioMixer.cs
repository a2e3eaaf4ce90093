// Stand-in for UnityEngine.Audio's mixer (Unity engine): no mixing. A mixer keeps the floats set per
// exposed parameter name, and the snapshot last transitioned to.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();

        /// <summary>The snapshot last transitioned to (the stand-in's own member: Unity keeps it hidden).</summary>
        public AudioMixerSnapshot currentSnapshot { get; internal set; }

        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }

        /// <summary>Finds the snapshot by name; the stand-in makes it the first time it is asked for.</summary>
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!snapshots.TryGetValue(name, out AudioMixerSnapshot s))
                snapshots[name] = s = new AudioMixerSnapshot(this) { name = name };
            return s;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixerSnapshot(AudioMixer mixer) { audioMixer = mixer; }

        public AudioMixer audioMixer { get; private set; }
        public void TransitionTo(float timeToReach) { audioMixer.currentSnapshot = this; }
    }
}
