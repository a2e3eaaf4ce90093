// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles. It keeps its playing state: Play,
// Stop and Pause (with children by default), play on awake whenever its object becomes active, and a
// system that does not loop stops playing once its duration and particle lifetime have passed (scaled time).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        static readonly List<ParticleSystem> all = new List<ParticleSystem>();

        static ParticleSystem()
        {
            PlayerLoop.OnReset += () => all.Clear();
            PlayerLoop.LateStep += () =>
            {
                all.RemoveAll(p => p.destroyed);
                foreach (ParticleSystem p in all.ToArray()) p.Sync();
            };
        }

        bool looping = true, playOnAwake = true, emissionEnabled = true;
        float duration = 5f;
        MinMaxCurve startLifetime = 5f, rateOverTime = 10f, rateOverDistance = 0f;
        [NonSerialized] bool playing, paused, wasActive;
        [NonSerialized] float startTime, pausedAt;

        public ParticleSystem() { all.Add(this); }

        // Notices activation changes: the object becoming active plays a play-on-awake system, and
        // becoming inactive stops it, as in Unity.
        void Sync()
        {
            bool active = !destroyed && go != null && go.activeInHierarchy;
            if (active == wasActive) return;
            wasActive = active;
            playing = paused = false;
            if (active && playOnAwake) Begin();
        }

        void Begin() { playing = true; paused = false; startTime = Time.time; }
        float Elapsed { get { return (paused ? pausedAt : Time.time) - startTime; } }
        bool Running { get { return playing && (looping || Elapsed < duration + startLifetime.constantMax); } }

        public bool isPlaying { get { Sync(); return Running && !paused; } }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? go.GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.Sync();
                if (!p.wasActive) continue;
                if (p.paused) { p.startTime = Time.time - (p.pausedAt - p.startTime); p.paused = false; }
                else if (!p.Running) p.Begin();
            }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p.Sync(); p.playing = p.paused = false; }
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.Sync();
                if (p.Running && !p.paused) { p.paused = true; p.pausedAt = Time.time; }
            }
        }
        /// <summary>
        /// Does nothing, as no particles exist here; Unity emits count particles at once.
        /// </summary>
        public void Emit(int count) { }

        [Obsolete("enableEmission property is deprecated. Use emission.enabled instead.")]
        public bool enableEmission { get { return emissionEnabled; } set { emissionEnabled = value; } }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get { return ps.duration; } set { ps.duration = value; } }
            public bool loop { get { return ps.looping; } set { ps.looping = value; } }
            public MinMaxCurve startLifetime { get { return ps.startLifetime; } set { ps.startLifetime = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return ps.rateOverTime; } set { ps.rateOverTime = value; } }
            public MinMaxCurve rateOverDistance { get { return ps.rateOverDistance; } set { ps.rateOverDistance = value; } }
        }

        /// <summary>
        /// Holds only two constants here; Unity's MinMaxCurve can also hold curves and a mode that
        /// picks between them.
        /// </summary>
        [Serializable]
        public struct MinMaxCurve
        {
            float min, max;
            public MinMaxCurve(float constant) { min = max = constant; }
            public MinMaxCurve(float min, float max) { this.min = min; this.max = max; }
            public float constantMax { get { return max; } set { max = value; } }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }
}
