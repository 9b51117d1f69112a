// Stand-in for UnityEngine.MonoBehaviour (the Unity engine can't be had here): messages found by reflection,
// coroutines (by IEnumerator or by method name), Invoke and print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Step has no case for this type, so yielding it resumes like yield null on the next frame's
    /// pass after Update, whereas Unity resumes it after the next FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly IEnumerator routine;
        internal bool done, atEndOfFrame;
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; this.routine = routine; this.methodName = methodName;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (waitingFor != null) return waitingFor.done && !endOfFrame;
            if (atEndOfFrame) return endOfFrame;
            return !endOfFrame && Time.frameCount >= resumeFrame && Time.time >= resumeTime;
        }

        // Runs the routine to its next yield and notes what it waits for.
        internal void Step()
        {
            waitingFor = null; atEndOfFrame = false;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || owner.destroyed) { Stop(); return; }
            object current = routine.Current;
            resumeFrame = Time.frameCount + 1;
            resumeTime = 0f;
            if (current is WaitForSeconds w) { resumeTime = Time.time + w.seconds; }
            else if (current is WaitForEndOfFrame) atEndOfFrame = true;
            else if (current is Coroutine c) waitingFor = c;
            else if (current is IEnumerator e) waitingFor = owner.StartCoroutine(e);
        }

        internal void Stop() { done = true; owner.coroutines.Remove(this); }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal bool awoken, started;

        internal override void ResetEngineState(GameObject owner)
        {
            base.ResetEngineState(owner);
            coroutines = new List<Coroutine>();
            awoken = started = false;
        }

        internal override void ObjectActivated()
        {
            if (!awoken) { awoken = true; Send("Awake"); }
            if (enabled && !destroyed && go.activeInHierarchy) Send("OnEnable");
        }

        internal override void ObjectDeactivated()
        {
            if (enabled && awoken) Send("OnDisable");
            StopAllCoroutines();
        }

        internal override void EnabledChanged(bool value)
        {
            if (!awoken) return;
            Send(value ? "OnEnable" : "OnDisable");
        }

        internal override void OnDestroyed()
        {
            if (awoken && enabled && go.activeInHierarchy) Send("OnDisable");
            if (awoken) Send("OnDestroy");
            StopAllCoroutines();
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[key] = m;
            return m;
        }

        // Calls a message if the script has it; a message that is a coroutine (IEnumerator) is started as one.
        internal bool Send(string message, object arg = null)
        {
            MethodInfo m = FindMethod(GetType(), message);
            if (m == null) return false;
            try
            {
                object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
                object result = m.Invoke(this, args);
                // Any message that returns IEnumerator is started as a coroutine, Update and
                // LateUpdate included, whereas Unity refuses those two as coroutines.
                if (result is IEnumerator e) StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Begin(routine, methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        /// <summary>
        /// Only the by-name overload exists here; Unity also stops a coroutine given its
        /// IEnumerator or its Coroutine.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToArray()) c.Stop();
        }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

        /// <summary>
        /// A name with no matching method is dropped without a word when it comes due, whereas
        /// Unity logs an error for it.
        /// </summary>
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending(this, methodName, Time.time + time)); }

        public static void print(object message) { Debug.Log(message); }
    }
}
