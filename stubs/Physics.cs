// Stand-in for Unity's engine API (not Unity): colliders, ray/line casts, Rigidbody (no simulation), NavMeshAgent (straight paths).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { var r = rigidbody; return r ? r.transform : collider ? collider.transform : null; } }
        public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public abstract class Collider : Component
    {
        bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
        }
        public abstract Bounds bounds { get; }
        internal abstract bool Contains(Vector3 p);
        internal abstract bool IntersectRay(Vector3 o, Vector3 d, out float dist, out Vector3 normal);
        internal abstract float Distance(Vector3 p);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;

        void Frame(out Vector3 c, out Quaternion r, out Vector3 half)
        {
            c = transform.TransformPoint(center);
            r = transform.rotation;
            Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }
        public override Bounds bounds
        {
            get
            {
                Frame(out var c, out var r, out var h);
                Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
                var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(c, e * 2);
            }
        }
        internal override bool Contains(Vector3 p)
        {
            Frame(out var c, out var r, out var h);
            Vector3 l = Quaternion.Inverse(r) * (p - c);
            return Math.Abs(l.x) <= h.x && Math.Abs(l.y) <= h.y && Math.Abs(l.z) <= h.z;
        }
        internal override float Distance(Vector3 p)
        {
            Frame(out var c, out var r, out var h);
            Vector3 l = Quaternion.Inverse(r) * (p - c);
            var q = new Vector3(Math.Max(Math.Abs(l.x) - h.x, 0), Math.Max(Math.Abs(l.y) - h.y, 0), Math.Max(Math.Abs(l.z) - h.z, 0));
            return q.magnitude;
        }
        internal override bool IntersectRay(Vector3 o, Vector3 d, out float dist, out Vector3 normal)
        {
            Frame(out var c, out var r, out var h);
            Quaternion inv = Quaternion.Inverse(r);
            Vector3 lo = inv * (o - c), ld = inv * d;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0;
            dist = 0; normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ld[i]) < 1e-9f)
                {
                    if (Math.Abs(lo[i]) > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i];
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tmin) { tmin = near; axis = i; sign = ld[i] > 0 ? -1 : 1; }
                if (far < tmax) tmax = far;
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < 0 || tmax < 0) return false;
            dist = tmin;
            Vector3 n = Vector3.zero; n[axis] = sign;
            normal = r * n;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (WorldRadius * 2));
        internal override bool Contains(Vector3 p) => (p - transform.TransformPoint(center)).magnitude <= WorldRadius;
        internal override float Distance(Vector3 p) => Math.Max(0f, (p - transform.TransformPoint(center)).magnitude - WorldRadius);
        internal override bool IntersectRay(Vector3 o, Vector3 d, out float dist, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center), m = o - c;
            float r = WorldRadius, b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
            dist = 0; normal = Vector3.zero;
            if (cc <= 0) return false;
            float disc = b * b - cc;
            if (b > 0 || disc < 0) return false;
            dist = -b - (float)Math.Sqrt(disc);
            normal = (o + d * dist - c).normalized;
            return true;
        }
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic, freezeRotation;
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += mode == ForceMode.Force || mode == ForceMode.Impulse ? force / (mass > 0 ? mass : 1f) : force;
        }
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force, ForceMode.Force);
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => AddForce(force, mode);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static IEnumerable<Collider> Colliders(int mask, bool triggers)
        {
            var all = Engine.components;
            for (int i = 0; i < all.Count; i++)
            {
                if (!(all[i] is Collider col) || col.destroyed || !col.enabled || (col.isTrigger && !triggers)) continue;
                var g = col.gameObject;
                if (g.destroyed || g.isAsset || !g.activeInHierarchy || ((1 << g.layer) & mask) == 0) continue;
                yield return col;
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude == 0) return false;
            bool found = false;
            foreach (var c in Colliders(layerMask, false))
            {
                if (!c.IntersectRay(origin, d, out float t, out Vector3 n) || t > maxDistance) continue;
                if (found && t >= hit.distance) continue;
                found = true;
                hit = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
            }
            return found;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, out _, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray.origin, ray.direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray) => Raycast(ray.origin, ray.direction, out _, Mathf.Infinity, DefaultRaycastLayers);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask) => Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) => Linecast(start, end, out hit, DefaultRaycastLayers);
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Linecast(start, end, out _, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end) => Linecast(start, end, out _, DefaultRaycastLayers);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var l = new List<Collider>();
            foreach (var c in Colliders(layerMask, true)) if (c.Distance(position) <= radius) l.Add(c);
            return l.ToArray();
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, AllLayers);
    }

    public sealed class NavMeshPath
    {
        internal NavMeshAgent agent;
        internal Vector3[] fixedCorners = new Vector3[0];
        public Vector3[] corners => agent != null ? agent.Corners() : (Vector3[])fixedCorners.Clone();
        public void ClearCorners() { agent = null; fixedCorners = new Vector3[0]; }
    }

    public class NavMeshAgent : Behaviour
    {
        public bool updatePosition = true, updateRotation = true;
        public float radius = 0.5f, height = 2f, baseOffset, speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance;
        public bool autoBraking = true, autoRepath = true;
        public int avoidancePriority = 50;
        [NonSerialized] bool _hasPath, _stopped;
        [NonSerialized] Vector3 _dest, _velocity;

        Vector3 Pos => transform.position;
        public bool hasPath => _hasPath;
        public bool pathPending => false;
        public bool isOnNavMesh => true;
        public Vector3 destination { get => _hasPath ? _dest : Pos; set => SetDestination(value); }
        public Vector3 pathEndPosition => _hasPath ? _dest : Pos;
        public float remainingDistance => _hasPath ? (_dest - Pos).magnitude : 0f;
        public Vector3 velocity { get => _velocity; set => _velocity = value; }
        public Vector3 nextPosition { get => Pos; set { if (updatePosition) transform.position = value; } }
        public Vector3 desiredVelocity =>
            !_hasPath || _stopped || remainingDistance <= Math.Max(stoppingDistance, 1e-4f) ? Vector3.zero : (_dest - Pos).normalized * speed;
        public NavMeshPath path => new NavMeshPath { agent = this };

        internal Vector3[] Corners() => _hasPath ? new[] { Pos, _dest } : new Vector3[0];

        public bool SetDestination(Vector3 target) { _dest = target; _hasPath = true; return true; }
        public void ResetPath() { _hasPath = false; _velocity = Vector3.zero; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }
        public void Stop() { _stopped = true; _velocity = Vector3.zero; }
        public void Stop(bool stopUpdates) => Stop();
        public void Resume() { _stopped = false; }
        public bool CalculatePath(Vector3 target, NavMeshPath p)
        {
            p.agent = null;
            p.fixedCorners = new[] { Pos, target };
            return true;
        }

        internal void Tick(float dt)
        {
            _velocity = Vector3.zero;
            if (!_hasPath || _stopped || !updatePosition || dt <= 0) return;
            Vector3 to = _dest - Pos;
            float left = to.magnitude - stoppingDistance;
            if (left <= 0) return;
            float step = Math.Min(speed * dt, left);
            Vector3 dir = to / to.magnitude;
            transform.position = Pos + dir * step;
            _velocity = dir * (step / dt);
            var flat = new Vector3(dir.x, 0, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
