// Stand-in for UnityEngine.AudioSource and AudioListener (Unity engine): no sound. A source counts as
// playing for its clip's length in real (unscaled) time after Play, or for good when it loops; one-shots
// count too. Stop ends both; Pause holds them.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        [NonSerialized] bool playing, paused;
        [NonSerialized] float startTime, pausedAt, oneShotEnd;

        float Now { get { return paused ? pausedAt : Time.unscaledTime; } }
        bool ClipPlaying { get { return playing && clip != null && (loop || Now - startTime < clip.length); } }

        public bool isPlaying { get { return !paused && (ClipPlaying || Now < oneShotEnd); } }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay)
        {
            paused = false;
            playing = clip != null;
            startTime = Time.unscaledTime + delay;
        }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            oneShotEnd = Math.Max(oneShotEnd, Now + clip.length);
        }
        public void Stop() { playing = paused = false; oneShotEnd = 0f; }
        public void Pause()
        {
            if (paused) return;
            pausedAt = Time.unscaledTime;
            paused = true;
        }
        public void UnPause()
        {
            if (!paused) return;
            float held = Time.unscaledTime - pausedAt;
            startTime += held;
            if (oneShotEnd > pausedAt) oneShotEnd += held;
            paused = false;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        static AudioListener() { PlayerLoop.OnReset += () => volume = 1f; }

        public static float volume { get; set; } = 1f;
    }
}
