using UnityEngine;

namespace Player.Scenes
{
    /// <summary>The Resources prefab that AudioObject brings in: the music and the sound effects.</summary>
    public static class AudioPrefab
    {
        public static GameObject Build()
        {
            GameObject prefab = Player.Build.Prefab(Player.Build.Object("AudioObjectPrefab"));
            Wire.Fill(prefab.AddComponent<MusicManager>());
            Wire.Fill(prefab.AddComponent<GartenixAudioManager>());
            return prefab;
        }
    }
}
