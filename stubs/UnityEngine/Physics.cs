// Stand-in for UnityEngine's physics: plain Rigidbody integration, colliders overlapping as axis-aligned boxes, collision and trigger messages, no response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has Force and Acceleration; AddForce here ignores the mode.
    /// </summary>
    public enum ForceMode { Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        [NonSerialized] internal Vector3? target;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector3 p) => target = p;
        // Every body has a mass of 1, so an impulse and a velocity change are the same.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        // World centre and half size.
        internal abstract (Vector3 c, Vector3 h) Box();
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
        /// <summary>
        /// The box is scaled but not rotated, so it stays axis-aligned, while Unity's BoxCollider
        /// turns with its transform.
        /// </summary>
        internal override (Vector3, Vector3) Box() => (transform.TransformPoint(center), Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override (Vector3, Vector3) Box()
        {
            var s = Abs(transform.lossyScale);
            // The sphere is tested as the cube around it, so gaps near its corners count as
            // touching; Unity tests the true sphere.
            float r = Math.Abs(radius) * Math.Max(s.x, Math.Max(s.y, s.z));
            return (transform.TransformPoint(center), new Vector3(r, r, r));
        }
    }

    // What one side is told about the other.
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void HostReset() { touching.Clear(); gravity = new Vector3(0f, -9.81f, 0f); }

        static bool Live(Collider c) => c.Alive && c.enabled && c.gameObject.activeInHierarchy;

        static bool Overlap(Collider a, Collider b)
        {
            var (ca, ha) = a.Box();
            var (cb, hb) = b.Box();
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
        }

        // One fixed step: move the bodies, then tell the pairs that touch.
        internal static void Step(float dt)
        {
            var bodies = Engine.comps.OfType<Rigidbody>().Where(b => b.Alive && b.gameObject.activeInHierarchy).ToArray();
            foreach (var b in bodies)
            {
                if (b.useGravity) b.velocity += gravity * dt;
                var p = b.target ?? b.transform.position;
                b.target = null;
                b.transform.position = p + b.velocity * dt;
            }

            var all = Engine.comps.OfType<Collider>().Where(Live).ToArray();
            var now = new List<(Collider, Collider)>();
            foreach (var b in bodies)
                foreach (var a in all.Where(a => ReferenceEquals(a.attachedRigidbody, b)))
                    foreach (var o in all)
                    {
                        if (ReferenceEquals(o.attachedRigidbody, b) || !Overlap(a, o)) continue;
                        var key = a.id < o.id ? (a, o) : (o, a);
                        if (!now.Contains(key)) now.Add(key);
                    }

            touching.RemoveWhere(k => !now.Contains(k));
            foreach (var (a, o) in now)
            {
                bool fresh = touching.Add((a, o));
                bool trigger = a.isTrigger || o.isTrigger;
                // Triggers get only OnTriggerEnter, and no pair ever gets an exit message, while
                // Unity also sends OnTriggerStay, OnTriggerExit and OnCollisionExit.
                if (trigger && !fresh) continue;
                string msg = trigger ? "OnTriggerEnter" : fresh ? "OnCollisionEnter" : "OnCollisionStay";
                Tell(a, msg, trigger ? o : Hit(o));
                if (Live(a) && Live(o)) Tell(o, msg, trigger ? a : Hit(a));
            }
        }

        static Collision Hit(Collider other) => new Collision { collider = other, rigidbody = other.attachedRigidbody };

        // To the behaviours on the collider's object and on its rigidbody's object (disabled ones too, as in Unity).
        static void Tell(Collider c, string msg, object arg)
        {
            if (!c.Alive) return;
            var targets = c.gameObject.comps.OfType<MonoBehaviour>().ToList();
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) targets.AddRange(rb.gameObject.comps.OfType<MonoBehaviour>());
            foreach (var b in targets) if (b.Alive && b.awoken) Engine.Send(b, msg, arg);
        }
    }
}
