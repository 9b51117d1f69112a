// Stand-ins for UnityEngine.AudioClip and AudioSource: silent; a source only keeps its playing state and time.
namespace UnityEngine {
    public class AudioClip : Object {
        public float length { get; private set; }
        AudioClip() { }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        /// <summary>
        /// volume and spatialBlend are only stored and no sound plays, whereas Unity's AudioSource
        /// uses them for loudness and for the blend between 2D and 3D sound.
        /// </summary>
        public float volume = 1f, spatialBlend, time;
        public bool loop;
        float delay;
        bool waiting, playing;
        public bool isPlaying => playing;

        public void Play() { waiting = false; time = 0f; playing = clip != null; }
        public void PlayDelayed(float delay) { Play(); if (delay > 0f) { this.delay = delay; waiting = true; playing = false; } }
        public void Stop() { playing = waiting = false; time = 0f; }

        internal override void EngineUpdate() {
            if (waiting) { if ((delay -= Time.deltaTime) > 0f) return; Play(); }
            if (!playing) return;
            time += Time.deltaTime;
            if (time < clip.length) return;
            if (loop) time = clip.length > 0f ? time % clip.length : 0f;
            else Stop();
        }
    }
}
