// Stand-in for UnityEngine.Animator: no clips; parameters are stored, and a trigger (or a bool set true) plays a state
// named after it once (normalizedTime 0 to 1 in one second times speed), then returns to the state it left.
using System.Collections.Generic;

namespace UnityEngine {
    public struct AnimatorStateInfo {
        readonly string state;
        public float normalizedTime { get; }
        internal AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
        public bool IsName(string name) => name == state;
    }

    public class Animator : Behaviour {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        string state = "", returnState = "";
        float time;
        bool once, frozen;
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) { bool was = GetBool(name); bools[name] = value; if (value && !was) PlayOnce(name); }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
        public void SetTrigger(string name) { PlayOnce(name); }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { state = stateName; time = normalizedTime; once = false; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, time);
        public void StartPlayback() { frozen = true; }
        public void StopPlayback() { frozen = false; }

        void PlayOnce(string name) { if (!once) returnState = state; state = name; time = 0f; once = true; }

        internal override void EngineUpdate() {
            if (frozen) return;
            // A played-once state is seen at its end for one frame before it returns.
            if (once && time >= 1f) { state = returnState; time = 0f; once = false; }
            else time += Time.deltaTime * speed;
        }

        internal override void AfterClone() {
            bools = new Dictionary<string, bool>(bools);
            floats = new Dictionary<string, float>(floats);
        }
    }
}
