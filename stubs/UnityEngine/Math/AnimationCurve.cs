// Stand-in for UnityEngine.AnimationCurve and Keyframe (the Unity engine can't be had here): Evaluate is a cubic
// Hermite between keys using their tangents, clamped outside the first and last key.
using System;

namespace UnityEngine {
    public struct Keyframe {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    public class AnimationCurve {
        Keyframe[] sortedKeys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys {
            get => (Keyframe[])sortedKeys.Clone();
            set { sortedKeys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone(); Array.Sort(sortedKeys, (p, q) => p.time.CompareTo(q.time)); }
        }
        public int length => sortedKeys.Length;

        public float Evaluate(float time) {
            int n = sortedKeys.Length;
            if (n == 0) return 0f;
            if (time <= sortedKeys[0].time) return sortedKeys[0].value;
            if (time >= sortedKeys[n - 1].time) return sortedKeys[n - 1].value;
            int i = 1;
            while (sortedKeys[i].time < time) i++;
            Keyframe a = sortedKeys[i - 1], b = sortedKeys[i];
            // An infinite tangent gives infinity or NaN in this formula, not the stepped, held
            // value Unity gives for a constant tangent.
            float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
                 + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }
}
