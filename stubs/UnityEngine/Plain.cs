// Stand-ins for Unity's rendering, audio, animation and physics. Rendering, audio and animation are
// plain: they keep their state and return, nothing is drawn or heard. Physics moves rigidbodies
// under gravity and answers Raycast/Linecast against the box colliders in the world.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera found = null;
                foreach (GameObject go in Engine.objects)
                    if (!go.destroyed && go.activeInHierarchy && go.tag == "MainCamera" && (found = go.GetComponents<Camera>().FirstOrDefault()) != null) break;
                return found;
            }
        }
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public RenderTexture targetTexture { get; set; }
        public void Render() { }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * Mathf.Max(local.z, 1e-4f);
            return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
            Vector3 local = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
            return transform.position + transform.rotation * local;
        }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
        public static int GetMask(params string[] layer_names)
        {
            int mask = 0;
            foreach (string n in layer_names) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Material : Object
    {
        public Material() { }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public void SetTextureOffset(string property, Vector2 v) { }
        public void SetTextureScale(string property, Vector2 v) { }
    }
    public class Renderer : Component
    {
        Material[] own_materials = { new Material() };
        public bool enabled { get; set; } = true;
        public Material material { get { return own_materials[0]; } set { own_materials[0] = value; } }
        public Material[] materials { get { return own_materials; } set { own_materials = value; } }
    }
    public class MeshRenderer : Renderer { }
    public enum TextureFormat { ARGB32 }
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    /// A texture keeps its size; its pixels are blank, and it encodes to a plain image file.
    public class Texture2D : Texture
    {
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public void ReadPixels(Rect source, int x, int y) { }
        public void Apply() { }
        /// A blank image of the texture's size in the netpbm format, which needs no codec.
        public byte[] EncodeToJPG(int quality = 75) { return encode(); }
        byte[] encode()
        {
            byte[] head = System.Text.Encoding.ASCII.GetBytes(string.Format("P6 {0} {1} 255\n", width, height));
            return head.Concat(new byte[width * height * 3]).ToArray();
        }
    }
    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }
    public static class GL
    {
        public static void Clear(bool depth, bool color, Color background, float depth_value = 1f) { }
    }
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class AudioClip : Object
    {
    }
    /// Keeps what a player would: the clip, volume and whether it plays.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
    public class RuntimeAnimatorController : Object { }
    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
        internal string state;
    }
    /// Keeps the state it was told to play; each state lasts one second.
    public class Animator : Behaviour
    {
        string state = "";
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
        public void Play(string name, int layer, float normalized_time) { state = name; }
        public void Stop() { state = ""; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { length = 1f, state = state }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return new AnimatorStateInfo { length = 0f, state = "" }; }
    }
    public class Animation : Behaviour
    {
        public string playing { get; private set; }
        public bool isPlaying { get { return playing != null; } }
        public bool Play() { playing = "default"; return true; }
        public bool Play(string name) { playing = name; return true; }
        public void Stop() { playing = null; }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    // ---- physics ----

    public enum ForceMode { VelocityChange }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual Vector3 local_center { get { return Vector3.zero; } }
        internal virtual Vector3 local_extents { get { return Vector3.zero; } }
        internal bool contains(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p) - local_center, e = local_extents;
            return Mathf.Abs(l.x) <= e.x && Mathf.Abs(l.y) <= e.y && Mathf.Abs(l.z) <= e.z;
        }
    }
    /// A box in its object's space: it turns and scales with the transform.
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 local_center { get { return center; } }
        internal override Vector3 local_extents { get { return size * 0.5f; } }
    }
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        /// A change of velocity at once (the only mode the scripts use).
        public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
        internal readonly HashSet<Collider> inside = new HashSet<Collider>();
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public const int DefaultRaycastLayers = -5;

        static IEnumerable<Collider> colliders(int mask)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy && (mask & (1 << go.layer)) != 0)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled) yield return col;
        }

        /// Moves each free rigidbody under gravity and sends OnTriggerEnter when it enters a trigger.
        internal static void simulate(float dt)
        {
            if (dt <= 0f) return;
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                Rigidbody body = go.components.OfType<Rigidbody>().FirstOrDefault();
                if (body == null || body.isKinematic) continue;
                body.velocity += gravity * dt;
                body.position += body.velocity * dt;
                foreach (Collider col in colliders(-1).Where(c => c.isTrigger && c.gameObject != go).ToArray())
                {
                    bool now = col.contains(body.position);
                    if (now && body.inside.Add(col)) go.SendMessage("OnTriggerEnter", col, SendMessageOptions.DontRequireReceiver);
                    else if (!now) body.inside.Remove(col);
                }
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float max_distance = Mathf.Infinity, int mask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hit, max_distance, mask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float max_distance = Mathf.Infinity, int mask = DefaultRaycastLayers)
        {
            hit = new RaycastHit();
            direction = direction.normalized;
            if (float.IsInfinity(max_distance)) max_distance = 1e6f;
            Vector3 end = origin + direction * max_distance;
            float best = 1f;
            bool found = false;
            foreach (Collider col in colliders(mask))
            {
                // the segment in the collider's own space, where the box is axis-aligned
                Vector3 a = col.transform.InverseTransformPoint(origin) - col.local_center, b = col.transform.InverseTransformPoint(end) - col.local_center;
                if (!intersect(a, b - a, col.local_extents, out float t) || t > best) continue;
                best = t;
                found = true;
                hit = new RaycastHit { point = origin + (end - origin) * t, distance = max_distance * t, collider = col };
            }
            return found;
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int mask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, out hit, (end - start).magnitude, mask);
        }

        /// Segment o..o+d against the box of half-size e about the origin (slab method); t where it enters.
        static bool intersect(Vector3 o, Vector3 d, Vector3 e, out float distance)
        {
            float near = 0f, far = 1f;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                float min = -e[i], max = e[i];
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min || o[i] > max) return false;
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                near = Mathf.Max(near, t1);
                far = Mathf.Min(far, t2);
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    /// Unity UI's text element: keeps its text and color.
    public class Text : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}

namespace UnityEngine
{
    public enum TextAnchor { LowerCenter }
}
