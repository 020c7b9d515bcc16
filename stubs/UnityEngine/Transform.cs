// Stand-in for Unity's Transform: the parent/child hierarchy, paths, and local/world position,
// rotation and scale with real math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parent_transform;

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parent_transform; } set { SetParent(value, true); } }
        public bool IsChildOf(Transform other) { return this == other || (parent_transform != null && parent_transform.IsChildOf(other)); }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        public void SetParent(Transform value) { SetParent(value, true); }
        public void SetParent(Transform value, bool world_position_stays)
        {
            if (value == this || value == parent_transform) return;
            Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
            bool was_active = gameObject.activeInHierarchy;
            if (parent_transform != null) parent_transform.children.Remove(this);
            parent_transform = value;
            if (value != null) value.children.Add(this);
            if (world_position_stays)
            {
                position = p; rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(div(s.x, ps.x), div(s.y, ps.y), div(s.z, ps.z));
            }
            bool now_active = gameObject.activeInHierarchy;
            if (was_active && !now_active) Engine.on_deactivated(gameObject);
            else if (!was_active && now_active) Engine.wake(gameObject);
        }
        static float div(float a, float b) { return b == 0f ? a : a / b; }

        /// Finds a child by name or by a "a/b" path. On a placeholder a missing child is made as a
        /// new placeholder, since the unwritten scene or prefab would hold it.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
                if (next == null && t.gameObject.placeholder && part.Length > 0)
                {
                    next = GameObject.create_placeholder(part).transform;
                    next.SetParent(t, false);
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public Vector3 position
        {
            get { return parent_transform == null ? localPosition : parent_transform.TransformPoint(localPosition); }
            set { localPosition = parent_transform == null ? value : parent_transform.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parent_transform == null ? localRotation : parent_transform.rotation * localRotation; }
            set { localRotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return parent_transform == null ? localScale : Vector3.Scale(parent_transform.lossyScale, localScale); }
        }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(div(local.x, s.x), div(local.y, s.y), div(local.z, s.z));
        }
        public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }
        public void LookAt(Transform target) { LookAt(target.position); }
    }
}
