// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (the Unity engine can't be had here).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        /// <summary>
        /// After Destroy a component here still returns its GameObject, and these calls keep
        /// forwarding to it, whereas Unity throws MissingReferenceException on a destroyed
        /// component.
        /// </summary>
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.tag == t; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        // Engine hooks for the stand-ins of this assembly.
        internal virtual void ObjectActivated() { }
        internal virtual void ObjectDeactivated() { }
        internal virtual void OnDestroyed() { }
        internal virtual bool Runs { get { return go != null && !destroyed && go.activeInHierarchy; } }
        // Once a frame, after LateUpdate, while the component runs: things that advance by time.
        internal virtual void EngineUpdate() { }
        // On a component Instantiate just made (a memberwise copy, references into the clone remapped).
        internal virtual void AfterClone() { }
        internal virtual void ResetEngineState(GameObject owner) { go = owner; destroyed = false; }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (go != null && go.activeInHierarchy && !destroyed) EnabledChanged(value);
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
        internal override bool Runs { get { return isEnabled && base.Runs; } }
        internal virtual void EnabledChanged(bool value) { }
    }
}
