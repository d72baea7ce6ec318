// Stand-in for UnityEngine.GameObject (Unity engine, not available here): name, tag, layer, active
// self/in hierarchy, a real component list, component lookups (also by interface), Find by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfField = true, isPrefab, dontDestroy, building;
        Transform _transform;

        public GameObject(string name) : this(name, false, false) { Engine.Register(this); }
        internal GameObject(string name, bool prefab, bool rect)
        {
            this.name = name;
            isPrefab = prefab;
            _transform = rect ? new RectTransform() : new Transform();
            _transform.go = this;
            comps.Add(_transform);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !isPrefab && !destroyed && activeSelfField && (_transform._parent == null || _transform._parent.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            activeSelfField = value;
            Engine.RefreshState(this);
        }

        // Replaces the Transform with a RectTransform (Unity does this for AddComponent<RectTransform>).
        internal void MakeRect()
        {
            if (_transform is RectTransform) return;
            var rt = new RectTransform { go = this };
            rt.CopyFrom(_transform);
            var p = rt._parent = _transform._parent;
            if (p != null) p.children[p.children.IndexOf(_transform)] = rt;
            foreach (var c in _transform.children) c._parent = rt;
            rt.children.AddRange(_transform.children);
            comps[0] = rt;
            _transform.destroyed = true;
            _transform = rt;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) { MakeRect(); return _transform; }
            if (type == typeof(Transform)) return _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (!building && !isPrefab) Engine.ComponentAdded(c);
            return c;
        }

        internal static bool Fits(Component c, Type t) => !c.destroyed && t.IsInstanceOfType(c);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (Fits(c, type)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in comps) if (Fits(c, typeof(T))) l.Add((T)(object)c);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var a = GetComponentsInChildren<T>(includeInactive);
            return a.Length > 0 ? a[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            Collect(this, typeof(T), includeInactive, l);
            return l.ToArray();
        }
        static void Collect<T>(GameObject g, Type t, bool inactive, List<T> l)
        {
            if (!inactive && !g.activeSelfField) return;
            foreach (var c in g.comps) if (Fits(c, t)) l.Add((T)(object)c);
            foreach (var ch in g._transform.children.ToArray()) Collect(ch.go, t, inactive, l);
        }
        public T GetComponentInParent<T>()
        {
            for (var tr = _transform; tr != null; tr = tr._parent)
            {
                if (!tr.go.activeInHierarchy && !tr.go.isPrefab) continue;
                var c = tr.go.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        /// <summary>
        /// A name containing '/' is compared as a whole name here, unlike Unity, which reads it as
        /// a path and walks down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var g in Engine.AllObjects()) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }
}
