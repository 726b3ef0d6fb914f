// Stand-in for the Unity engine's physics: rigid bodies that move under gravity and forces (nothing
// bounces), sphere and box colliders, and the trigger and collision messages of a new overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();

        internal static void Clear() => s_contacts.Clear();

        internal static void Forget(Collider c) => s_contacts.RemoveWhere(p => p.Item1 == c || p.Item2 == c);

        internal static void Simulate(float dt)
        {
            if (dt <= 0) return;
            var objects = Engine.Roots.ToArray().SelectMany(r => r.Walk()).Where(o => o.activeInHierarchy).ToList();
            foreach (var body in objects.SelectMany(o => o.m_components.OfType<Rigidbody>()).ToList())
            {
                if (body.m_destroyed) continue;
                // No drag, angular drag or angular speed cap is applied, so bodies keep their
                // velocity and spin indefinitely; a default Unity Rigidbody damps spin and caps
                // its angular speed.
                body.velocity += body.m_pending + (body.useGravity ? gravity * dt : Vector3.zero);
                body.m_pending = Vector3.zero;
                var t = body.transform;
                t.position += body.velocity * dt;
                t.rotation = Quaternion.Euler(body.angularVelocity * (dt * Mathf.Rad2Deg)) * t.rotation;
            }

            var shapes = objects.SelectMany(o => o.m_components.OfType<Collider>())
                                .Where(c => c.enabled && !c.m_destroyed).Select(c => new Shape(c)).ToList();
            s_contacts.RemoveWhere(p => !p.Item1.enabled || !p.Item2.enabled || p.Item1.m_destroyed || p.Item2.m_destroyed
                                        || !p.Item1.gameObject.activeInHierarchy || !p.Item2.gameObject.activeInHierarchy);
            for (var i = 0; i < shapes.Count; i++)
                for (var j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if (a.body == null && b.body == null || a.body == b.body || a.collider.gameObject == b.collider.gameObject) continue;
                    var key = (a.collider, b.collider);
                    if (!Overlap(a, b)) { s_contacts.Remove(key); continue; }
                    if (!s_contacts.Add(key)) continue;
                    if (!Alive(a.collider) || !Alive(b.collider)) continue;
                    if (a.collider.isTrigger || b.collider.isTrigger)
                    {
                        Send(a.collider, "OnTriggerEnter", b.collider);
                        Send(b.collider, "OnTriggerEnter", a.collider);
                    }
                    else
                    {
                        Send(a.collider, "OnCollisionEnter", new Collision(b.collider));
                        Send(b.collider, "OnCollisionEnter", new Collision(a.collider));
                    }
                }
        }

        static bool Alive(Collider c) => !c.m_destroyed && c.enabled && c.gameObject.activeInHierarchy;

        static void Send(Collider to, string message, object arg)
        {
            if (!Alive(to)) return;
            foreach (var mb in to.gameObject.m_components.OfType<MonoBehaviour>().ToList())
                if (!mb.m_destroyed) mb.Send(message, arg);
        }

        /// <summary>A collider in world space: a sphere, or a box with its axes.</summary>
        class Shape
        {
            public readonly Collider collider;
            public readonly Rigidbody body;
            public readonly Vector3 center;
            public readonly float radius;
            public readonly Vector3 half;
            public readonly Vector3[] axes;

            public Shape(Collider c)
            {
                collider = c;
                for (var t = c.transform; t != null && body == null; t = t.m_parent) body = t.gameObject.GetComponent<Rigidbody>();
                var s = c.transform.lossyScale;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                if (c is SphereCollider sphere)
                {
                    center = c.transform.TransformPoint(sphere.center);
                    radius = sphere.radius * Math.Max(s.x, Math.Max(s.y, s.z));
                }
                else if (c is BoxCollider box)
                {
                    center = c.transform.TransformPoint(box.center);
                    half = Vector3.Scale(box.size, s) * 0.5f;
                    var r = c.transform.rotation;
                    axes = new[] { r * new Vector3(1, 0, 0), r * Vector3.up, r * Vector3.forward };
                }
            }

            public Vector3 Local(Vector3 w)
            {
                var d = w - center;
                return new Vector3(Vector3.Dot(d, axes[0]), Vector3.Dot(d, axes[1]), Vector3.Dot(d, axes[2]));
            }

            public float Project(Vector3 axis) =>
                axes == null ? radius : Math.Abs(Vector3.Dot(axes[0], axis)) * half.x + Math.Abs(Vector3.Dot(axes[1], axis)) * half.y
                                        + Math.Abs(Vector3.Dot(axes[2], axis)) * half.z;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.axes == null && b.axes == null) return (a.center - b.center).magnitude < a.radius + b.radius;
            if (a.axes == null) return Overlap(b, a);
            if (b.axes == null)
            {
                var p = a.Local(b.center);
                var q = new Vector3(Mathf.Clamp(p.x, -a.half.x, a.half.x), Mathf.Clamp(p.y, -a.half.y, a.half.y), Mathf.Clamp(p.z, -a.half.z, a.half.z));
                return (p - q).magnitude < b.radius;
            }
            // Two boxes: separating axis test over the face normals and their cross products.
            var axes = new List<Vector3>(a.axes.Concat(b.axes));
            foreach (var u in a.axes) foreach (var v in b.axes) axes.Add(Vector3.Cross(u, v));
            var d = b.center - a.center;
            foreach (var axis in axes)
            {
                if (axis.magnitude < 1e-5f) continue;
                var n = axis.normalized;
                if (Math.Abs(Vector3.Dot(d, n)) > a.Project(n) + b.Project(n)) return false;
            }
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool useGravity = true;
        internal Vector3 m_pending;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: m_pending += force * (Time.deltaTime / mass); break;
                case ForceMode.Acceleration: m_pending += force * Time.deltaTime; break;
                case ForceMode.Impulse: m_pending += force / mass; break;
                default: m_pending += force; break;
            }
        }
    }

    public class Collider : Component
    {
        bool m_enabled = true;
        public bool isTrigger;
        public bool enabled
        {
            get => m_enabled;
            set { m_enabled = value; if (!value) Physics.Forget(this); }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }
}
