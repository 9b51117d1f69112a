// Stand-in for UnityEngine.SceneManagement (the Unity engine can't be had here): the host registers a scene
// with a name and a builder; LoadScene at the end of the frame clears the scene, rebuilds it and raises sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static int active = -1, requested = -1;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // The host's side: scene index i gets a name and the builder that makes its objects.
        public static void Register(int index, string name, Action builder)
        {
            while (scenes.Count <= index) scenes.Add(default(KeyValuePair<string, Action>));
            scenes[index] = new KeyValuePair<string, Action>(name, builder);
        }

        public static Scene GetActiveScene() { return Get(active); }
        static Scene Get(int i) { return new Scene { name = i >= 0 ? scenes[i].Key : "", buildIndex = i }; }

        public static void LoadScene(int sceneBuildIndex) { requested = sceneBuildIndex; }
        public static void LoadScene(string sceneName)
        {
            int i = scenes.FindIndex(s => s.Key == sceneName);
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded");
            else requested = i;
        }

        // Builds scene i now: the host's first load, and the end of a frame that asked for one.
        public static void LoadNow(int i)
        {
            requested = -1;
            Engine.ClearScene();
            active = i;
            scenes[i].Value();
            sceneLoaded?.Invoke(Get(i), LoadSceneMode.Single);
        }

        internal static void LoadIfRequested() { if (requested >= 0) LoadNow(requested); }

        internal static void Reset() { scenes.Clear(); active = requested = -1; sceneLoaded = null; }
    }
}
