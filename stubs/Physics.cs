// Stand-in for Unity's engine API (not Unity): colliders, ray/line casts, Rigidbody (no simulation), NavMeshAgent (straight paths).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;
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

    public abstract class Collider : Component
    {
        bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
        }
        internal abstract bool IntersectRay(Vector3 o, Vector3 d, out float dist, out Vector3 normal);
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

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        /// <summary>
        /// Velocity grows by the force divided by mass at once, and the position is ignored, so no
        /// torque is applied, unlike Unity, which scales the default force mode by the physics step
        /// and turns the body when the force is off-center.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => velocity += force / (mass > 0 ? mass : 1f);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static IEnumerable<Collider> Colliders(int mask)
        {
            var all = Engine.components;
            for (int i = 0; i < all.Count; i++)
            {
                if (!(all[i] is Collider col) || col.destroyed || !col.enabled) continue;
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
            foreach (var c in Colliders(layerMask))
            {
                if (!c.IntersectRay(origin, d, out float t, out Vector3 n) || t > maxDistance) continue;
                if (found && t >= hit.distance) continue;
                found = true;
                hit = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
            }
            return found;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance, DefaultRaycastLayers);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask) => Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) => Linecast(start, end, out hit, DefaultRaycastLayers);
    }

    public sealed class NavMeshPath
    {
        internal NavMeshAgent agent;
        internal Vector3[] fixedCorners = new Vector3[0];
        public Vector3[] corners => agent != null ? agent.Corners() : (Vector3[])fixedCorners.Clone();
    }

    public class NavMeshAgent : Behaviour
    {
        public bool updatePosition = true, updateRotation = true;
        public float radius = 0.5f, height = 2f, speed = 3.5f, angularSpeed = 120f, stoppingDistance;
        [NonSerialized] bool _hasPath;
        [NonSerialized] Vector3 _dest, _velocity;

        Vector3 Pos => transform.position;
        public bool hasPath => _hasPath;
        /// <summary>
        /// Paths here are never pending and run as one straight segment from the agent to the
        /// destination, unlike Unity, which plans the path around the baked NavMesh, sometimes over
        /// several frames.
        /// </summary>
        public bool pathPending => false;
        public Vector3 destination { get => _hasPath ? _dest : Pos; set => SetDestination(value); }
        public Vector3 pathEndPosition => _hasPath ? _dest : Pos;
        public float remainingDistance => _hasPath ? (_dest - Pos).magnitude : 0f;
        public Vector3 desiredVelocity =>
            !_hasPath || remainingDistance <= Math.Max(stoppingDistance, 1e-4f) ? Vector3.zero : (_dest - Pos).normalized * speed;
        public NavMeshPath path => new NavMeshPath { agent = this };

        internal Vector3[] Corners() => _hasPath ? new[] { Pos, _dest } : new Vector3[0];

        /// <summary>
        /// This accepts any target and always returns true, unlike Unity, which returns false when
        /// the destination request fails, for instance when the agent is not on a NavMesh.
        /// </summary>
        public bool SetDestination(Vector3 target) { _dest = target; _hasPath = true; return true; }
        public void ResetPath() { _hasPath = false; _velocity = Vector3.zero; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }

        internal void Tick(float dt)
        {
            _velocity = Vector3.zero;
            if (!_hasPath || !updatePosition || dt <= 0) return;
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
