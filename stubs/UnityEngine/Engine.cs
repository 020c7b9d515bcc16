// Stand-in for the part of the Unity engine that runs a scene: the frame loop (Awake, OnEnable,
// Start, Update, coroutines, destroy at the end of the frame) on a simulated clock, the wiring of
// a placeholder's serialized fields, and the inspector values read from inspector_settings.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const int SEED = 12345;
        /// Seconds of simulated time per frame.
        public const float FRAME = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> to_start = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Coroutine> end_of_frame = new List<Coroutine>();
        static readonly List<Object> to_destroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> destroy_timers = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static Dictionary<string, Dictionary<string, object>> inspector;
        static readonly List<Action> answers = new List<Action>();
        static bool in_end_of_frame;

        /// A stand-in service's answer: it comes on the next frame, as a device or a network answers.
        internal static void later(Action answer) { answers.Add(answer); }

        /// A stand-in service's data: JSON in a file of its own (name.json) in the save folder, beside PlayerPrefs.
        internal static object load_data(string name)
        {
            string file = Path.Combine(Application.persistentDataPath, name + ".json");
            return File.Exists(file) ? XUtil.MiniJSON.jsonDecode(File.ReadAllText(file)) : null;
        }

        internal static void save_data(string name, object data)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, name + ".json"), XUtil.MiniJSON.jsonEncode(data));
        }

        public static int frame_count { get; private set; }

        /// Everything a frame does, in Unity's order.
        public static void step()
        {
            Time.advance(FRAME);
            Input.begin_frame();
            frame_count++;
            foreach (Behaviour b in to_start.ToArray())
            {
                if (b.destroyed || !b.isActiveAndEnabled) continue;
                to_start.Remove(b);
                if (b.engine_started) continue;
                b.engine_started = true;
                if (call(b, "Start", null) is IEnumerator routine) start_coroutine((MonoBehaviour)b, routine, null);
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.engine_started && b.isActiveAndEnabled && !b.destroyed) call(b, "Update", null);
            }
            Physics.simulate(FRAME * Time.timeScale);
            Action[] due = answers.ToArray();
            answers.Clear();
            foreach (Action answer in due)
            {
                try { answer(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.waiting is WaitForEndOfFrame || c.wake_frame > frame_count) continue;
                if (c.waiting is Coroutine other && !other.done) continue;
                if (c.wake_time > Time.time) continue;
                resume(c);
            }
            // what was destroyed in the frame is gone before its end, as in Unity (before WaitForEndOfFrame)
            foreach (Object o in to_destroy.ToArray()) destroy_now(o);
            to_destroy.Clear();
            in_end_of_frame = true;
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.waiting is WaitForEndOfFrame) resume(c);
            in_end_of_frame = false;
            foreach (var timer in destroy_timers.ToArray())
                if (timer.Key <= Time.time) { destroy_timers.Remove(timer); to_destroy.Add(timer.Value); }
            foreach (Object o in to_destroy.ToArray()) destroy_now(o);
            to_destroy.Clear();
            coroutines.RemoveAll(c => c.done);
        }

        public static void run(float seconds)
        {
            for (int i = 0, n = Mathf.RoundToInt(seconds / FRAME); i < n; i++) step();
        }

        /// Empties the scene and the clock, as a new start of the program.
        public static void reset()
        {
            foreach (GameObject go in objects.ToArray()) destroy_now(go);
            objects.Clear(); to_start.Clear(); coroutines.Clear(); to_destroy.Clear(); destroy_timers.Clear(); answers.Clear();
            Time.reset();
            Random.InitState(SEED);
            PlayerPrefs.reload();
            Resources.loaded.Clear();
            frame_count = 0;
            Debug.errors.Clear();
            Application.quit_requested = false;
        }

        // ---- components and messages ----

        internal static void prepare(Component c)
        {
            foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                if (c.gameObject.GetComponents<Component>().All(x => !r.type.IsInstanceOfType(x))) c.gameObject.AddComponent(r.type);
            apply_inspector_values(c);
            wire_fields(c, c.transform, 0);
        }

        internal static void wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) wake_component(c);
            foreach (Transform child in go.transform.children.ToArray()) wake(child.gameObject);
        }

        internal static void wake_component(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!b.engine_awoken)
            {
                b.engine_awoken = true;
                call(b, "Awake", null);
                if (b.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            if (b.enabled)
            {
                call(b, "OnEnable", null);
                if (!b.engine_started && !to_start.Contains(b)) to_start.Add(b);
            }
        }

        internal static void on_deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m)
                {
                    stop_coroutines(m, x => true);
                    if (m.engine_awoken && m.enabled) call(m, "OnDisable", null);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) on_deactivated(child.gameObject);
        }

        internal static MethodInfo find_method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[key] = m;
        }

        static object call(Component c, string name, object arg)
        {
            MethodInfo m = find_method(c.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// Calls a method by name, as SendMessage does; false when the component has none.
        internal static bool invoke(Component c, string name, object arg)
        {
            if (find_method(c.GetType(), name) == null) return false;
            call(c, name, arg);
            return true;
        }

        // ---- coroutines ----

        internal static Coroutine start_coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            var c = new Coroutine { owner = owner, method = method };
            c.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            resume(c);
            return c;
        }

        static void resume(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; break; }
                if (c.done) break;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; break; }
                    continue;
                }
                object yielded = top.Current;
                c.waiting = yielded;
                c.wake_time = 0f;
                c.wake_frame = frame_count + 1;
                if (yielded is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (yielded is WaitForSeconds w) c.wake_time = Time.time + w.seconds;
                if (yielded is WaitForEndOfFrame && in_end_of_frame) c.waiting = null;
                break;
            }
        }

        internal static void stop_coroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && !c.done && which(c)) c.done = true;
        }

        // ---- destroy ----

        internal static void destroy_at_end_of_frame(Object o) { if (!to_destroy.Contains(o)) to_destroy.Add(o); }
        internal static void destroy_later(Object o, float time) { destroy_timers.Add(new KeyValuePair<float, Object>(time, o)); }

        internal static void destroy_now(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) destroy_now(child.gameObject);
                foreach (Component c in go.components.ToArray()) destroy_component(c);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component c && !(c is Transform)) destroy_component(c);
            else o.destroyed = true;
        }

        static void destroy_component(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour m)
            {
                stop_coroutines(m, x => true);
                if (m.engine_awoken && m.enabled && c.gameObject.activeInHierarchy) call(m, "OnDisable", null);
                if (m.engine_awoken) call(m, "OnDestroy", null);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        // ---- placeholders and inspector values ----

        /// Serialized fields are never null, as Unity's serializer leaves them: arrays and lists empty,
        /// strings "", [Serializable] classes made. On a placeholder, object fields point at placeholder
        /// children, as the unwritten scene or prefab would.
        static void wire_fields(object target, Transform parent, int depth)
        {
            if (depth > 3) return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    object current = f.GetValue(target);
                    if (current is Array array) fill(array, parent, depth);
                    if (current != null) continue;
                    // a public field of a script type is mostly set at run time: only inspector links are made
                    if (!f.IsDefined(typeof(SerializeField)) && typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly != typeof(Engine).Assembly) continue;
                    object value = make_value(f.FieldType, f.Name, parent, depth);
                    if (value != null) f.SetValue(target, value);
                }
        }

        /// The serializer fills each element of an array of [Serializable] classes.
        static void fill(Array array, Transform parent, int depth)
        {
            Type e = array.GetType().GetElementType();
            if (!e.IsClass || !e.IsDefined(typeof(SerializableAttribute)) || e.GetConstructor(Type.EmptyTypes) == null) return;
            for (int i = 0; i < array.Length; i++)
                if (array.GetValue(i) == null) array.SetValue(make_value(e, i.ToString(), parent, depth), i);
        }

        static object make_value(Type type, string name, Transform parent, int depth)
        {
            if (type == typeof(GameObject) || type == typeof(Transform) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract))
            {
                if (parent == null || !parent.gameObject.placeholder || depth >= 3) return null;
                GameObject go = parent.Find(name)?.gameObject;
                if (type == typeof(GameObject)) return go;
                if (type == typeof(Transform)) return go.transform;
                Component c = go.GetComponents<Component>().FirstOrDefault(x => type.IsInstanceOfType(x));
                if (c != null) return c;
                c = (Component)Activator.CreateInstance(type, true);
                go.attach(c);
                apply_inspector_values(c);
                wire_fields(c, c.transform, depth + 1);
                if (go.activeInHierarchy) wake_component(c);
                return c;
            }
            // art (a material, texture or clip) that a placeholder links to is a blank one
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && parent != null && parent.gameObject.placeholder
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && !typeof(Object).IsAssignableFrom(type)
                && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object instance = Activator.CreateInstance(type);
                wire_fields(instance, parent != null && parent.gameObject.placeholder ? parent.Find(name) : parent, depth + 1);
                return instance;
            }
            return null;
        }

        internal static void apply_inspector_values(object c)
        {
            if (inspector == null) inspector = load_inspector();
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                if (inspector.TryGetValue(t.Name, out var values))
                    foreach (var pair in values)
                        set_member(c, t, pair.Key, pair.Value);
        }

        static void set_member(object target, Type t, string name, object value)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) { Debug.LogError("inspector_settings: " + t.Name + " has no field " + name); return; }
            f.SetValue(target, convert(value, f.FieldType));
        }

        internal static object convert(object value, Type type)
        {
            if (value == null) return null;
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            if (type == typeof(Vector3) && value is ArrayList v) return new Vector3(Convert.ToSingle(v[0]), Convert.ToSingle(v[1]), Convert.ToSingle(v[2]));
            if (type.IsArray && value is ArrayList list)
            {
                Type e = type.GetElementType();
                Array array = Array.CreateInstance(e, list.Count);
                for (int i = 0; i < list.Count; i++) array.SetValue(convert(list[i], e), i);
                return array;
            }
            if (value is Hashtable table)
            {
                object instance = Activator.CreateInstance(type, true);
                foreach (DictionaryEntry pair in table) set_member(instance, type, pair.Key.ToString(), pair.Value);
                return instance;
            }
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static Hashtable prefabs;

        static Dictionary<string, Dictionary<string, object>> load_inspector()
        {
            var result = new Dictionary<string, Dictionary<string, object>>();
            string path = Path.Combine(Resources.folder, "inspector_settings.json");
            var all = File.Exists(path) ? (Hashtable)XUtil.MiniJSON.jsonDecode(File.ReadAllText(path)) : new Hashtable();
            prefabs = all["prefabs"] as Hashtable ?? new Hashtable();
            all.Remove("prefabs");
            foreach (DictionaryEntry type in all)
            {
                var values = new Dictionary<string, object>();
                foreach (DictionaryEntry f in (Hashtable)type.Value) values[f.Key.ToString()] = f.Value;
                result[type.Key.ToString()] = values;
            }
            return result;
        }

        /// What the settings' "prefabs" part says a prefab holds: for each path under it ("a{0..3}"
        /// makes a0 to a3), the components by type name; or the object's layer, tag and position
        /// and its components with their field values.
        internal static void build_prefab(GameObject prefab, string resource_path)
        {
            if (inspector == null) inspector = load_inspector();
            if (!(prefabs[resource_path] is Hashtable parts)) return;
            foreach (DictionaryEntry part in parts)
            {
                string path = part.Key.ToString();
                var range = System.Text.RegularExpressions.Regex.Match(path, @"\{(\d+)\.\.(\d+)\}");
                int first = range.Success ? int.Parse(range.Groups[1].Value) : 0, last = range.Success ? int.Parse(range.Groups[2].Value) : 0;
                for (int i = first; i <= last; i++)
                {
                    Transform t = path.Length == 0 ? prefab.transform : prefab.transform.Find(range.Success ? path.Replace(range.Value, i.ToString()) : path);
                    Hashtable fields = part.Value as Hashtable, components = fields?["components"] as Hashtable;
                    if (fields != null)
                    {
                        t.gameObject.layer = LayerMask.NameToLayer((string)fields["layer"]);
                        t.gameObject.tag = (string)fields["tag"];
                        t.localPosition = (Vector3)convert(fields["position"], typeof(Vector3));
                    }
                    foreach (object type_name in components?.Keys ?? (ICollection)part.Value)
                    {
                        Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(x => x.Name == type_name.ToString() && typeof(Component).IsAssignableFrom(x));
                        Component c = t.gameObject.GetComponents<Component>().FirstOrDefault(x => x.GetType() == type) ?? t.gameObject.AddComponent(type);
                        foreach (DictionaryEntry v in components?[type_name] as Hashtable ?? new Hashtable()) set_member(c, type, v.Key.ToString(), v.Value);
                    }
                }
            }
        }
    }
}
