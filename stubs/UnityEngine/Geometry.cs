// Stand-in for the engine's geometry and physics types: bounds, rectangles, rays and a raycast
// that hits the colliders whose bounds the ray crosses.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Bounds
    {
        Vector3 _center;
        Vector3 _extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            _center = center;
            _extents = size * 0.5f;
        }

        public Vector3 center { get { return _center; } set { _center = value; } }
        public Vector3 size { get { return _extents * 2f; } set { _extents = value * 0.5f; } }
        public Vector3 min { get { return _center - _extents; } }
        public Vector3 max { get { return _center + _extents; } }

        public bool Contains(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        // Steps along the ray and reports the first enabled collider whose bounds hold a point.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Collider[] colliders = new Collider[0];
            foreach (GameObject root in EngineLoop.Roots)
            {
                Collider[] found = root.GetComponentsInChildren<Collider>();
                Array.Resize(ref colliders, colliders.Length + found.Length);
                found.CopyTo(colliders, colliders.Length - found.Length);
            }
            // Points are tested every 0.05 units, so thin colliders can be missed and the distance
            // is a step multiple; Unity finds exact hits and ignores colliders the ray starts
            // inside.
            for (float d = 0f; d <= maxDistance; d += 0.05f)
            {
                Vector3 p = ray.GetPoint(d);
                foreach (Collider c in colliders)
                {
                    if (c.enabled && c.bounds.Contains(p))
                    {
                        hitInfo = new RaycastHit { transform = c.transform, collider = c, distance = d };
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public static class LayerMask
    {
        static readonly string[] _builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            int index = Array.IndexOf(_builtin, layerName);
            if (index >= 0) return index;
            // A name outside the built-in list gets a hash-derived layer from 8 to 31; Unity
            // returns -1 for an undefined layer name.
            return 8 + (Math.Abs(layerName.GetHashCode()) % 24);
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
