// Stand-in for Unity's UnityEngine.Object: names, destroy at the end of the frame, Instantiate
// of a whole hierarchy, FindObjectOfType, and Unity's "a destroyed object equals null".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string own_name;
        internal bool destroyed;

        public virtual string name { get { return own_name; } set { own_name = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = ReferenceEquals(a, null) || a.destroyed, b_null = ReferenceEquals(b, null) || b.destroyed;
            if (a_null || b_null) return a_null && b_null;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float delay)
        {
            if (o == null) return;
            if (delay > 0f) Engine.destroy_later(o, Time.time + delay);
            else Engine.destroy_at_end_of_frame(o);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// Clones a GameObject with its children and components; references inside the copied
        /// hierarchy point at the copies, as in Unity. Awake runs on the copy's active components.
        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component)) return original;
            GameObject source = original is GameObject go ? go : ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = clone_tree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) copy_fields(c, (Component)pair.Value, map);
            Engine.wake(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject clone_tree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, true);
            copy.placeholder = source.placeholder;
            copy.self_active = source.self_active;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform t = copy.transform, s = source.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            if (parent != null) t.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component component_copy = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = component_copy;
                copy.attach(component_copy);
            }
            foreach (Transform child in s.children.ToArray()) clone_tree(child.gameObject, t, map);
            return copy;
        }

        /// References into the copied hierarchy point at the copies; [Serializable] data is copied
        /// deeply, arrays and lists of it too, as Unity's serializer does.
        static object copy_value(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            Type t = v.GetType();
            if (v is Array a && !t.GetElementType().IsPrimitive)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(copy_value(a.GetValue(i), map), i);
                return copy;
            }
            if (v is System.Collections.IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(copy_value(item, map));
                return copy;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute)) && !(v is Object) && !(v is string) && !(v is Delegate))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, copy_value(f.GetValue(v), map));
                return copy;
            }
            return v;
        }

        static void copy_fields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    f.SetValue(to, copy_value(f.GetValue(from), map));
                }
        }
    }
}
