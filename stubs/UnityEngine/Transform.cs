// Engine stand-in (not Unity): Transform hierarchy and Instantiate's cloning of object trees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a tree of parents and children, each with a local position, rotation and scale, and
    /// derives world values by walking up through the parents. Cloner copies a whole GameObject
    /// tree for Instantiate, then copies the component fields by reflection, remapping references
    /// into the tree to point at the copies.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        public Vector3 localPosition { get { return lp; } set { lp = value; hasChanged = true; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; hasChanged = true; } }
        public Vector3 localScale { get { return ls; } set { ls = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public bool hasChanged { get; set; }

        public Vector3 position
        {
            get { return _parent == null ? lp : _parent.TransformPoint(lp); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? lr : _parent.rotation * lr; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = lp + lr * Vector3.Scale(ls, p);
            return _parent == null ? q : _parent.TransformPoint(q);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = _parent == null ? p : _parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (q - lp), ls);
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }

        public void Rotate(Vector3 eulers) { localRotation = lr * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            for (var a = p; a != null; a = a._parent) if (a == this) { Debug.LogError("Cannot parent a transform to itself or its child"); return; }
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            Attach(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                localScale = _parent == null ? ws : Div(ws, _parent.lossyScale);
            }
            EngineLoop.ActivityChanged(go, was);
        }
        internal void Attach(Transform p)
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = (object)p == null || p.destroyed ? null : p;
            if (_parent != null) _parent.children.Add(this);
            hasChanged = true;
        }

        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t._parent) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null, true); }
        public int GetSiblingIndex() { return _parent == null ? EngineLoop.RootList().IndexOf(go) : _parent.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place here, whereas Unity reorders root objects within
            // the scene.
            if (_parent == null) return;
            var l = _parent.children;
            l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        /// <summary>
        /// When the GameObject is a placeholder, a missing path segment is created as a new
        /// placeholder child, not returned as null as Unity's Find would.
        /// </summary>
        public Transform Find(string name) { return FindPath(name, go != null && go.placeholder); }
        public Transform FindChild(string name) { return Find(name); }

        internal Transform FindPath(string path, bool create)
        {
            if (path == null) return null;
            var t = this;
            foreach (var seg in path.Split('/'))
            {
                if (seg.Length == 0) continue;
                var next = seg == ".." ? t._parent : t.children.FirstOrDefault(c => c.go.name == seg);
                if (next == null && create)
                {
                    var g = GameObject.CreatePlaceholder(seg);
                    g.layer = go.layer;
                    g.lacks = t.go.lacks;
                    g.transform.Attach(t);
                    next = g.transform;
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }


    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    internal static class Cloner
    {
        public static Transform TransformOf(Object o)
        {
            return o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
        }

        public static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var clone = CloneTree(srcGo, map, pairs);
            clone.name = srcGo.name + "(Clone)";
            if (parent != null)
            {
                if (worldStays)
                {
                    var t = clone.transform;
                    Vector3 wp = srcGo.transform.position; Quaternion wr = srcGo.transform.rotation;
                    t.Attach(parent); t.position = wp; t.rotation = wr;
                }
                else clone.transform.Attach(parent);
            }
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            if (clone.activeInHierarchy) EngineLoop.ActivityChanged(clone, false);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name) { active = src.active, placeholder = src.placeholder, lacks = src.lacks, tag = src.tag, layer = src.layer };
            var st = src.transform;
            go.transform.localPosition = st.localPosition; go.transform.localRotation = st.localRotation; go.transform.localScale = st.localScale;
            map[src] = go;
            map[st] = go.transform;
            foreach (var c in src.comps.ToArray())
            {
                if (c.destroyed || c is Transform) continue;
                var nc = go.AddComponentInternal(c.GetType());
                if (nc is MonoBehaviour) EngineLoop.Register(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var ch in st.children.ToArray())
                if (!ch.destroyed) CloneTree(ch.gameObject, map, pairs).transform.Attach(go.transform);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Every instance field not marked NonSerialized is copied, including private fields
        /// without SerializeField, which Unity's Instantiate leaves at their defaults. Readonly,
        /// delegate and dictionary fields are skipped.
        /// </summary>
        static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] r;
            if (s_fields.TryGetValue(type, out r)) return r;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
                    l.Add(f);
                }
            return s_fields[type] = l.ToArray();
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in FieldsOf(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            var o = v as Object;
            if ((object)o != null) { Object r; return map.TryGetValue(o, out r) ? r : v; }
            var arr = v as Array;
            if (arr != null)
            {
                var a = (Array)arr.Clone();
                if (typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                    for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in (IList)v) l.Add(Remap(e, map));
                return l;
            }
            return v;
        }
    }
}
