// Stand-in for UnityEngine.Gradient, GradientColorKey and GradientAlphaKey (the Unity engine can't be had here):
// Evaluate blends the keys linearly.
using System;

namespace UnityEngine {
    public struct GradientColorKey {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient {
        GradientColorKey[] cKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] aKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) {
            cKeys = (GradientColorKey[])colorKeys.Clone();
            Array.Sort(cKeys, (p, q) => p.time.CompareTo(q.time));
            aKeys = (GradientAlphaKey[])alphaKeys.Clone();
            Array.Sort(aKeys, (p, q) => p.time.CompareTo(q.time));
        }

        /// <summary>
        /// Always blends; Unity's gradient also has a Fixed mode that steps from key to key.
        /// </summary>
        public Color Evaluate(float time) {
            Color c = Color.white;
            int n = cKeys.Length;
            if (n > 0) {
                int i = 0;
                while (i < n && cKeys[i].time < time) i++;
                if (i == 0) c = cKeys[0].color;
                else if (i == n) c = cKeys[n - 1].color;
                else c = Color.Lerp(cKeys[i - 1].color, cKeys[i].color, Mathf.InverseLerp(cKeys[i - 1].time, cKeys[i].time, time));
            }
            n = aKeys.Length;
            if (n > 0) {
                int i = 0;
                while (i < n && aKeys[i].time < time) i++;
                if (i == 0) c.a = aKeys[0].alpha;
                else if (i == n) c.a = aKeys[n - 1].alpha;
                else c.a = Mathf.Lerp(aKeys[i - 1].alpha, aKeys[i].alpha, Mathf.InverseLerp(aKeys[i - 1].time, aKeys[i].time, time));
            }
            return c;
        }
    }
}
