// Small helpers the scene builder uses to make objects, set inspector values and make blank placeholder art.
using System;
using System.Reflection;
using UnityEngine;

public static class SceneKit
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    // An inspector value: a field (public or [SerializeField] private) of the component, set by name.
    public static T Set<T>(T target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return target; }
        }
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
    }

    public static object Get(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
        }
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
    }

    // The object at path under parent (null: a root), made with every missing object on the way.
    public static GameObject Make(Transform parent, string path)
    {
        GameObject go = null;
        foreach (string part in path.Split('/'))
        {
            Transform found = parent != null ? parent.Find(part) : null;
            if (found == null)
            {
                go = new GameObject(part);
                if (parent != null) go.transform.SetParent(parent, false);
                found = go.transform;
            }
            go = found.gameObject;
            parent = found;
        }
        return go;
    }

    public static GameObject Make(GameObject parent, string path) { return Make(parent != null ? parent.transform : null, path); }

    public static T Add<T>(GameObject parent, string path) where T : Component
    {
        GameObject go = Make(parent, path);
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }

    // Blank placeholder art.
    public static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }
    public static Material Mat(string name) { return new Material((Shader)null) { name = name }; }
    public static Texture2D Tex(string name) { return new Texture2D(2, 2) { name = name }; }
}
