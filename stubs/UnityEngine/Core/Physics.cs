// Stand-in for the engine's physics (the Unity engine can't be had here), plain: Rigidbody moves by its velocity,
// sphere colliders that start to overlap get OnTriggerEnter/Stay or OnCollisionEnter, Raycast hits sphere colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds none of the friction or bounciness settings of Unity's PhysicMaterial, and Step below
    /// never reads a collider's material, so it has no effect on motion here.
    /// </summary>
    public class PhysicMaterial : Object { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        public float mass = 1f, drag, angularDrag = 0.05f;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        // A force over one physics step.
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal override bool Runs { get { return enabled && base.Runs; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        internal static void Reset() { touching.Clear(); gravity = new Vector3(0f, -9.81f, 0f); }

        /// <summary>
        /// Only SphereCollider takes part. Overlapping solid spheres are not pushed apart, so
        /// bodies pass through each other. No OnCollisionStay, OnCollisionExit or OnTriggerExit is
        /// ever sent, whereas Unity's physics resolves contacts and sends all of these.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.components.OfType<Rigidbody>().Where(r => r.Runs && !r.isKinematic).ToArray())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                if (rb.drag > 0f) rb.velocity *= 1f / (1f + rb.drag * dt);
                rb.transform.position += rb.velocity * dt;
            }
            SphereCollider[] all = Engine.components.OfType<SphereCollider>().Where(c => c.Runs).ToArray();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    SphereCollider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra == rb) continue;
                    float r = a.WorldRadius + b.WorldRadius;
                    if ((a.WorldCenter - b.WorldCenter).sqrMagnitude >= r * r) continue;
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    now.Add(pair);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!touching.Contains(pair))
                    {
                        if (trigger) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
                        else if (ra != null && !ra.isKinematic || rb != null && !rb.isKinematic)
                        {
                            Send(a, "OnCollisionEnter", new Collision { collider = b });
                            Send(b, "OnCollisionEnter", new Collision { collider = a });
                        }
                    }
                    else if (trigger) { Send(a, "OnTriggerStay", b); Send(b, "OnTriggerStay", a); }
                }
            touching = now;
        }

        // The message goes to the collider's object and, where it differs, to its rigidbody's object.
        static void Send(Collider to, string message, object arg)
        {
            if (!to.Runs) return;
            var targets = new List<GameObject> { to.gameObject };
            Rigidbody body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) if (!m.destroyed) m.Send(message, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (SphereCollider c in Engine.components.OfType<SphereCollider>())
            {
                if (!c.Runs || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 oc = origin - c.WorldCenter;
                float rad = c.WorldRadius, b = Vector3.Dot(oc, d), disc = b * b - (oc.sqrMagnitude - rad * rad);
                if (disc < 0f) continue;
                // When the origin lies inside a sphere, the near root is negative, so the far root
                // is used and the ray hits that sphere from within. Unity's Raycast does not
                // detect colliders that contain its origin.
                float t = -b - Mathf.Sqrt(disc);
                if (t < 0f) t = -b + Mathf.Sqrt(disc);
                if (t < 0f || t > best) continue;
                best = t;
                Vector3 p = origin + d * t;
                hitInfo = new RaycastHit { point = p, distance = t, normal = (p - c.WorldCenter).normalized, collider = c };
            }
            return hitInfo.collider != null;
        }
    }
}
