// The stand-in engine's own frame driver (the Unity engine can't be had here): the world's objects and one frame
// in the engine's order. The start (example/) and the tests call Engine.Frame().
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Frame hands Time.BeginFrame this same step every frame, whatever real time has passed,
        /// whereas Unity measures how long each frame took.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();

        internal class Pending
        {
            public readonly MonoBehaviour owner; public readonly string method; public readonly float time;
            public Pending(MonoBehaviour owner, string method, float time) { this.owner = owner; this.method = method; this.time = time; }
        }

        internal static void Register(Component c) { components.Add(c); }

        // Clears the world and the clocks (a fresh process, for tests).
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); invokes.Clear(); destroys.Clear();
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Physics.Reset();
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return components.ToArray().OfType<MonoBehaviour>().Where(b => b.Runs);
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void Frame()
        {
            Time.BeginFrame(FrameTime);
            foreach (MonoBehaviour b in Running()) StartIfDue(b);
            // The loop runs as many fixed steps as the clock calls for, with no cap such as
            // Unity's Time.maximumDeltaTime.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.BeginFixed();
                foreach (MonoBehaviour b in Running()) if (b.started) b.Send("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.EndFixed();
            }
            foreach (MonoBehaviour b in Running()) { StartIfDue(b); if (b.Runs) b.Send("Update"); }
            RunCoroutines(false);
            foreach (Pending p in invokes.Where(p => p.time <= Time.time).ToArray())
            {
                invokes.Remove(p);
                if (p.owner) p.owner.Send(p.method);
            }
            foreach (MonoBehaviour b in Running()) if (b.started) b.Send("LateUpdate");
            foreach (Component c in components.ToArray()) if (c.Runs) c.EngineUpdate();
            RunCoroutines(true);
            foreach (var d in destroys.Where(d => d.Value <= Time.time).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            SceneManager.LoadIfRequested();
            Input.EndFrame();
        }

        static void StartIfDue(MonoBehaviour b)
        {
            if (b.started || !b.Runs) return;
            b.started = true;
            b.Send("Start");
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => b.coroutines.Count > 0).ToArray())
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (!b.destroyed && c.Ready(endOfFrame)) c.Step();
        }

        internal static void ScheduleDestroy(Object obj, float time) { destroys.Add(new KeyValuePair<Object, float>(obj, time)); }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Component c)
            {
                c.OnDestroyed();
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
                return;
            }
            if (!(obj is GameObject go)) { obj.destroyed = true; return; }
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component comp in go.components.ToArray()) comp.OnDestroyed();
            foreach (Component comp in go.components) { comp.destroyed = true; components.Remove(comp); }
            invokes.RemoveAll(p => p.owner != null && p.owner.gameObject == go);
            go.transform.SetParentQuiet(null, false);
            go.destroyed = true;
            objects.Remove(go);
        }

        // Destroys every root not kept by DontDestroyOnLoad (a scene load).
        internal static void ClearScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            destroys.RemoveAll(d => !d.Key);
        }
    }
}
