// Stand-in for Unity's GameObject: components, active state over the hierarchy, Find, SendMessage.
// A placeholder object stands for a part of a scene or prefab that is not written: it answers
// GetComponent<T>() by adding T, and its transform answers FindChild(name) with a new placeholder child.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self_active = true, asset;
        public bool placeholder;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            transform = new Transform();
            attach(transform);
            if (register) Engine.objects.Add(this);
        }

        /// A blank stand-in for an unwritten scene part or prefab.
        public static GameObject create_placeholder(string name)
        {
            return new GameObject(name) { placeholder = true };
        }

        /// A prefab that Resources.Load found no file for: a placeholder outside the scene, whose
        /// components wake only in its copies.
        internal static GameObject create_asset(string name)
        {
            return new GameObject(name, false) { placeholder = true, asset = true };
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return self_active; } }
        public bool activeInHierarchy
        {
            get { return self_active && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (self_active == value) return;
            bool was = activeInHierarchy;
            self_active = value;
            if (was && !activeInHierarchy) Engine.on_deactivated(this);
            else if (!was && activeInHierarchy) Engine.wake(this);
        }

        internal void attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            attach(c);
            Engine.prepare(c);
            if (activeInHierarchy) Engine.wake_component(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            if (placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        /// On a placeholder that has none, T is added to the object itself, as GetComponent does.
        public T GetComponentInChildren<T>()
        {
            T found = GetComponentsInChildren<T>(false).FirstOrDefault();
            return found == null && placeholder ? GetComponent<T>() : found;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool include_inactive)
        {
            var found = new List<T>();
            collect(found, include_inactive);
            return found.ToArray();
        }
        void collect<T>(List<T> found, bool include_inactive)
        {
            if (!include_inactive && !activeInHierarchy) return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children.ToArray()) child.gameObject.collect(found, include_inactive);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponents<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = path.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == path[i];
                }
                if (match) return go;
            }
            return null;
        }
        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                received |= Engine.invoke(c, method, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
    }
}
