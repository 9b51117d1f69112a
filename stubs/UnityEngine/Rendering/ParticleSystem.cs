// Stand-in for UnityEngine.ParticleSystem: play state and module settings only, no particles.
namespace UnityEngine {
    public class ParticleSystem : Component {
        bool playing = true, emissionOn = true, colorOn;
        MinMaxGradient lifetimeColor;
        public float startSpeed = 5f, startSize = 1f;

        public bool isPlaying => playing;
        public void Play(bool withChildren = true) { ForEach(withChildren, p => p.playing = true); }
        public void Stop(bool withChildren = true) { ForEach(withChildren, p => p.playing = false); }
        /// <summary>
        /// Same as Stop here; Unity's Pause freezes the particles and sets isPaused.
        /// </summary>
        public void Pause(bool withChildren = true) { ForEach(withChildren, p => p.playing = false); }
        /// <summary>
        /// Empty here; Unity's Clear removes all live particles.
        /// </summary>
        public void Clear(bool withChildren = true) { }
        void ForEach(bool withChildren, System.Action<ParticleSystem> act) {
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
            else act(this);
        }

        public EmissionModule emission => new EmissionModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public struct EmissionModule {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionOn; set => ps.emissionOn = value; }
        }

        public struct ColorOverLifetimeModule {
            readonly ParticleSystem ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.colorOn; set => ps.colorOn = value; }
            public MinMaxGradient color { get => ps.lifetimeColor; set => ps.lifetimeColor = value; }
        }

        public struct MinMaxGradient {
            public Gradient gradient;
            public MinMaxGradient(Gradient gradient) { this.gradient = gradient; }
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
    }
}
