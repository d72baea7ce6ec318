// Stand-in for UnityEngine's physics queries and Camera (Unity engine, not available here): RaycastAll
// against the active Box/Sphere/MeshColliders of the scene (a MeshCollider counts as a box with the
// center and size its view gives), and a Camera that only holds its settings (no rendering).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;
        internal virtual float? Hit(Ray ray, out Vector3 normal) { normal = Vector3.zero; return null; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override float? Hit(Ray ray, out Vector3 normal)
        {
            normal = Vector3.zero;
            var t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float tmin = 0, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return null; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return null;
            }
            if (axis < 0) return null; // the ray starts inside: Unity reports no hit
            float s = -Math.Sign(axis == 0 ? d.x : axis == 1 ? d.y : d.z);
            normal = t.TransformDirection(axis == 0 ? new Vector3(s, 0, 0) : axis == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s));
            return Vector3.Distance(ray.origin, t.TransformPoint(o + d * tmin));
        }
    }

    public class MeshCollider : BoxCollider { }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (var o in Engine.FindAll(typeof(Collider)))
                if (o is Collider c && c.enabled && c.Hit(ray, out var n) is float d)
                    hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c });
            return hits.ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;
        public RenderTexture targetTexture;
        public void Render() { }
    }
}
