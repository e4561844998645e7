// Engine stand-in (UnityEngine): colliders, rigidbodies and a plain overlap stand-in for the physics engine.
// Each fixed step: non-kinematic bodies move by their velocities; overlapping world boxes raise trigger and
// collision messages. No gravity, no contact response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true, freezeRotation;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// The transform moves at once in this stub, whereas Unity moves the body to the position
        /// during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;

        // An impulse changes the angular velocity at once (unit mass).
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (!isKinematic) angularVelocity += torque;
        }
        /// <summary>
        /// Always false in this stub, unlike Unity, where bodies at rest can fall asleep; WakeUp
        /// below does nothing.
        /// </summary>
        public bool IsSleeping() => false;
        public void WakeUp() { }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            transform.position += velocity * dt;
            Vector3 w = angularVelocity;
            if (freezeRotation) return;
            float speed = w.magnitude;
            if (speed > 0f) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        // World bounds: the local box moved by the world position and scaled by the lossy scale (axis-aligned).
        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            LocalBox(out Vector3 c, out Vector3 s);
            Vector3 scale = transform.lossyScale;
            Vector3 wc = transform.TransformPoint(c);
            // The size is not rotated with the transform, so a turned collider keeps its unturned
            // extents here; Unity tests the real rotated shape.
            Vector3 half = Vector3.Scale(s, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z))) * 0.5f;
            min = wc - half;
            max = wc + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is tested as its enclosing cube here, so its corners overlap where a Unity
        /// sphere would not.
        /// </summary>
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (2 * radius); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            float h = Math.Max(height, 2 * radius);
            s = new Vector3(direction == 0 ? h : 2 * radius, direction == 1 ? h : 2 * radius, direction == 2 ? h : 2 * radius);
        }
    }

    /// <summary>
    /// Empty in this stub: Unity's Collision carries contacts, the other collider, relative
    /// velocity and more.
    /// </summary>
    public class Collision { }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        internal static void Clear() { ignored.Clear(); touching.Clear(); }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.Live())
                if (go.activeInHierarchy)
                    foreach (Rigidbody r in go.GetComponents<Rigidbody>()) r.Step(dt);

            var boxes = new List<(Collider c, Vector3 min, Vector3 max, Rigidbody body)>();
            foreach (GameObject go in Engine.Live())
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.enabled)
                        {
                            c.WorldBox(out Vector3 min, out Vector3 max);
                            boxes.Add((c, min, max, c.attachedRigidbody));
                        }
            boxes.Sort((a, b) => a.min.x.CompareTo(b.min.x));

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count && boxes[j].min.x <= boxes[i].max.x; j++)
                {
                    var a = boxes[i];
                    var b = boxes[j];
                    if (a.body == null && b.body == null) continue;
                    if (a.body != null && a.body == b.body) continue;
                    if (a.max.y < b.min.y || b.max.y < a.min.y || a.max.z < b.min.z || b.max.z < a.min.z) continue;
                    if (ignored.Contains((a.c, b.c))) continue;
                    var key = a.c.GetInstanceID() < b.c.GetInstanceID() ? (a.c, b.c) : (b.c, a.c);
                    now.Add(key);
                }

            foreach (var pair in now.OrderBy(p => p.Item1.GetInstanceID()).ThenBy(p => p.Item2.GetInstanceID()))
            {
                // Collision messages go out here whenever either side has a rigidbody, kinematic
                // ones included; Unity raises collision messages only when at least one body is
                // non-kinematic.
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                bool isNew = !touching.Contains(pair);
                if (trigger) Raise(pair, isNew ? "OnTriggerEnter" : "OnTriggerStay", true);
                else if (isNew) Raise(pair, "OnCollisionEnter", false);
                else Raise(pair, "OnCollisionStay", false);
            }
            foreach (var pair in touching.OrderBy(p => p.Item1.GetInstanceID()).ThenBy(p => p.Item2.GetInstanceID()))
                if (!now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed)
                {
                    bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                    Raise(pair, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger);
                }
            touching = now;
        }

        // Messages go to the collider's object and, when different, to its rigidbody's object.
        static void Raise((Collider a, Collider b) pair, string message, bool trigger)
        {
            Deliver(pair.a, pair.b, message, trigger);
            Deliver(pair.b, pair.a, message, trigger);
        }

        static void Deliver(Collider self, Collider other, string message, bool trigger)
        {
            if (self.destroyed || other.destroyed) return;
            object arg = trigger ? (object)other : new Collision();
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Engine.Send(mb, message, arg);
        }
    }
}
