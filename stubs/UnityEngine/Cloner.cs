// Stand-in for Unity's Object.Instantiate machinery (Unity engine, not available here): clones a whole
// GameObject tree, makes fresh components (field initializers run) and copies their serialized fields as
// Unity does (public or [SerializeField], not static/readonly/[NonSerialized]; every field of a stand-in
// type), pointing references inside the tree at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = Build(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var kv in map) if (kv.Key is Component c) CopyFields(c, kv.Value, map, 0);
            if (parent != null)
            {   // the local placement is kept under the new parent
                root.transform._parent = parent;
                parent.children.Add(root.transform);
            }
            else if (srcGo.transform._parent != null)
            {   // Unity keeps the world placement of a clone made from a child object.
                root.transform.localPosition = srcGo.transform.position;
                root.transform.localRotation = srcGo.transform.rotation;
            }
            Engine.Adopt(root);
            return map.TryGetValue(original, out var o) ? o : root;
        }

        static GameObject Build(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false, src.transform is RectTransform) { building = true };
            g.tag = src.tag; g.activeSelfField = src.activeSelfField;
            g.transform.CopyFrom(src.transform);
            map[src] = g; map[src.transform] = g.transform;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = g.AddComponent(c.GetType());
            }
            foreach (var ch in src.transform.children)
            {
                var cg = Build(ch.go, map);
                cg.transform._parent = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        // The fields Unity would serialize on this type (all of them on a stand-in of the Stubs assembly).
        internal static List<FieldInfo> SerializedFields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var l)) return l;
            l = new List<FieldInfo>();
            for (var ty = t; ty != null && ty != typeof(Object) && ty != typeof(object); ty = ty.BaseType)
            {
                if (ty == typeof(Component) || ty == typeof(Behaviour) || ty == typeof(MonoBehaviour) || ty == typeof(Transform) || ty == typeof(RectTransform)) continue;
                bool stub = ty.Assembly == typeof(Cloner).Assembly;
                foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (stub || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        l.Add(f);
            }
            return fieldCache[t] = l;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
            foreach (var f in SerializedFields(src.GetType()))
                if (CopyValue(f.GetValue(src), f.FieldType, map, depth, out var v)) f.SetValue(dst, v);
        }

        // False when Unity would not serialize the value (the fresh object keeps its own).
        static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (typeof(Delegate).IsAssignableFrom(type) || depth > 7) return false;
            if (v == null) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
            // Any struct is copied whole here, private and unmarked fields included; Unity copies
            // only the serialized fields of a [Serializable] struct and leaves other structs
            // alone.
            if (type.IsValueType || v is string) return true;
            if (v is Array a)
            {
                var et = type.GetElementType();
                var na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) { if (!CopyValue(a.GetValue(i), et, map, depth + 1, out var e)) return false; na.SetValue(e, i); }
                result = na;
                return true;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = vt.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var x in (IList)v) { if (!CopyValue(x, et, map, depth + 1, out var e)) return false; nl.Add(e); }
                result = nl;
                return true;
            }
            if (!vt.IsSerializable || vt.Assembly == typeof(object).Assembly) return false;
            if (vt.IsGenericType || vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return false;
            var n = Activator.CreateInstance(vt, true);
            CopyFields(v, n, map, depth + 1);
            result = n;
            return true;
        }
    }
}
