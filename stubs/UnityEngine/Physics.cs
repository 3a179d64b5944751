// Stand-in for the Unity engine's physics, plain: rigidbodies with mass, forces in the engine's
// force modes and gravity of -9.81, stepped every 0.02 s of scaled time; sphere and box colliders
// (boxes turn with their transform), triggers, a simple bounce, and ray and line casts.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        /// <summary>
        /// Stored but never applied, so Step turns no body, unlike Unity, where the angular
        /// velocity rotates the body each physics step.
        /// </summary>
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;
        /// <summary>
        /// Set only by Sleep and cleared only by AddForce and WakeUp, so bodies never fall asleep
        /// on their own here, unlike Unity, which puts them to sleep once they come to rest.
        /// </summary>
        internal bool sleeping;
        internal Vector3 pendingVelocity;
        internal readonly HashSet<Collider> touching = new HashSet<Collider>();
        internal readonly HashSet<Collider> inside = new HashSet<Collider>();

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            sleeping = false;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: pendingVelocity += force * (dt / mass); break;
                case ForceMode.Acceleration: pendingVelocity += force * dt; break;
                case ForceMode.Impulse: pendingVelocity += force / mass; break;
                default: pendingVelocity += force; break;
            }
        }
        public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; pendingVelocity = Vector3.zero; }
        public void WakeUp() { sleeping = false; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>How much of the speed into a surface comes back out of it (the stand-in's plain
        /// bounce; the higher of the two colliders counts).</summary>
        public float bounciness = 0.6f;

        internal virtual Vector3 ClosestPoint(Vector3 p) { return transform.position; }
        /// <summary>A sphere around the collider, for skipping it cheaply.</summary>
        internal virtual Vector3 Centre { get { return transform.position; } }
        internal virtual float Reach { get { return 0; } }
        internal virtual bool Raycast(Vector3 origin, Vector3 dir, float max, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.up; return false;
        }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override Vector3 Centre { get { return WorldCenter; } }
        internal override float Reach { get { return WorldRadius; } }
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = WorldCenter, d = p - c;
            return d.magnitude <= WorldRadius ? p : c + d.normalized * WorldRadius;
        }
        internal override bool Raycast(Vector3 origin, Vector3 dir, float max, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter, oc = origin - c;
            float r = WorldRadius, b = Vector3.Dot(oc, dir), q = oc.sqrMagnitude - r * r;
            distance = 0; normal = Vector3.up;
            float disc = b * b - q;
            if (disc < 0) return false;
            float t = -b - (float)Math.Sqrt(disc);
            // A ray that starts inside the sphere hits it at distance 0 here, whereas Unity's
            // raycasts do not report a collider that the ray starts inside.
            if (t < 0) t = q <= 0 ? 0 : -b + (float)Math.Sqrt(disc);
            if (t < 0 || t > max) return false;
            distance = t;
            normal = (origin + dir * t - c).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        Vector3 Half { get { return Vector3.Scale(size, transform.lossyScale) * 0.5f; } }
        internal override Vector3 Centre { get { return transform.TransformPoint(center); } }
        internal override float Reach { get { return Half.magnitude; } }
        Vector3 ToLocal(Vector3 p) { return Quaternion.Inverse(transform.rotation) * (p - transform.TransformPoint(center)); }
        Vector3 ToWorld(Vector3 p) { return transform.TransformPoint(center) + transform.rotation * p; }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 l = ToLocal(p), h = Half;
            return ToWorld(new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z)));
        }

        /// <summary>For a point inside the box: the nearest face's outward normal and the depth.</summary>
        internal Vector3 Exit(Vector3 p, out float depth)
        {
            Vector3 l = ToLocal(p), h = Half, n = Vector3.zero;
            depth = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float up = h[i] - l[i], down = h[i] + l[i];
                if (up < depth) { depth = up; n = Vector3.zero; n[i] = 1; }
                if (down < depth) { depth = down; n = Vector3.zero; n[i] = -1; }
            }
            return transform.rotation * n;
        }

        internal override bool Raycast(Vector3 origin, Vector3 dir, float max, out float distance, out Vector3 normal)
        {
            Vector3 o = ToLocal(origin), d = Quaternion.Inverse(transform.rotation) * dir, h = Half;
            float tMin = 0, tMax = max;
            int axis = -1; float sign = 0;
            distance = 0; normal = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < -h[i] || o[i] > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                float s = -1;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1; }
                if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            // A ray that starts inside the box likewise hits at distance 0 here, and since no face
            // was crossed the axis stays -1 and the normal is zero, unlike Unity, which reports no
            // hit.
            distance = tMin;
            Vector3 n = Vector3.zero;
            if (axis >= 0) n[axis] = sign;
            normal = transform.rotation * n;
            return true;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float RestingSpeed = 0.5f;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, distance, layerMask, out hitInfo);
        }
        /// <summary>
        /// Here and in Linecast, a mask of -1 lets rays hit every layer, the Ignore Raycast layer
        /// included, whereas Unity's default mask leaves that layer out.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, -1); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Cast(origin, direction.normalized, distance, layerMask, out hitInfo);
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            Vector3 d = end - start;
            return Cast(start, d.normalized, d.magnitude, -1, out hitInfo);
        }

        static bool Cast(Vector3 origin, Vector3 dir, float max, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in AllColliders())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 toCentre = c.Centre - origin;
                float along = Mathf.Clamp(Vector3.Dot(toCentre, dir), 0, max);
                if ((toCentre - dir * along).sqrMagnitude > c.Reach * c.Reach) continue;
                float t; Vector3 n;
                if (c.Raycast(origin, dir, max, out t, out n) && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = origin + dir * t, normal = n, distance = t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static List<Collider> all;
        static int allVersion = -1;

        static List<Collider> AllColliders()
        {
            if (allVersion != Engine.Version)
            {
                all = new List<Collider>(Array.ConvertAll(Object.FindObjectsOfType(typeof(Collider)), o => (Collider)o));
                allVersion = Engine.Version;
            }
            return all;
        }

        static List<Collider> Colliders() { return AllColliders().FindAll(c => c.Live); }

        internal static void Step(float dt)
        {
            List<Collider> colliders = null;
            foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
            {
                Rigidbody rb = (Rigidbody)o;
                if (rb.isKinematic || rb.destroyed) continue;
                if (rb.sleeping) { rb.velocity = Vector3.zero; continue; }
                rb.velocity += rb.pendingVelocity;
                rb.pendingVelocity = Vector3.zero;
                if (rb.useGravity) rb.velocity += gravity * dt;
                SphereCollider ball = rb.GetComponent<SphereCollider>();
                // A body without a live sphere collider just moves along its velocity and never
                // collides, unlike Unity, where box and other colliders on a rigidbody take part
                // in contacts.
                if (ball == null || !ball.Live) { rb.transform.position += rb.velocity * dt; continue; }
                colliders = colliders ?? Colliders();
                Move(rb, ball, colliders, dt);
            }
        }

        /// <summary>Moves a ball in steps no longer than half its radius (at most 16), pushing it out of solid
        /// colliders, bouncing it, and sending the collision and trigger messages.</summary>
        static void Move(Rigidbody rb, SphereCollider ball, List<Collider> colliders, float dt)
        {
            float r = ball.WorldRadius;
            Vector3 shift = rb.velocity * dt;
            int steps = Math.Min(16, Math.Max(1, (int)Math.Ceiling(shift.magnitude / (r * 0.5f))));
            HashSet<Collider> touching = new HashSet<Collider>(), inside = new HashSet<Collider>();
            Dictionary<Collider, Vector3> impact = new Dictionary<Collider, Vector3>();
            for (int s = 0; s < steps; s++)
            {
                rb.transform.position += rb.velocity * (dt / steps);
                foreach (Collider c in colliders)
                {
                    if (c.gameObject == rb.gameObject) continue;
                    Vector3 centre = ball.WorldCenter;
                    float apart = r + c.Reach;
                    if ((c.Centre - centre).sqrMagnitude > apart * apart) continue;
                    Vector3 closest = c.ClosestPoint(centre), normal;
                    float distance = (centre - closest).magnitude, depth;
                    if (distance >= r) continue;
                    if (c.isTrigger) { inside.Add(c); continue; }
                    if (distance > 1e-5f) { normal = (centre - closest) / distance; depth = r - distance; }
                    else if (c is BoxCollider) { normal = ((BoxCollider)c).Exit(centre, out depth); depth += r; }
                    else { normal = Vector3.up; depth = r; }
                    rb.transform.position += normal * depth;
                    float into = Vector3.Dot(rb.velocity, normal);
                    if (!impact.ContainsKey(c)) impact[c] = rb.velocity;
                    if (into < 0)
                    {
                        float bounce = -into < RestingSpeed ? 0 : Math.Max(c.bounciness, ball.bounciness);
                        Vector3 along = rb.velocity - normal * into;
                        rb.velocity = along * (1 - Math.Min(1, 2 * dt / steps)) - normal * (into * bounce);
                    }
                    touching.Add(c);
                }
            }
            if (touching.Count > 0 && rb.velocity.magnitude < 0.02f) rb.velocity = Vector3.zero;

            foreach (Collider c in touching)
            {
                // Contact normals are left at zero and the collision sent to the other object has
                // no contacts, unlike Unity, which fills in both.
                Collision hit = new Collision { collider = c, relativeVelocity = impact[c], contacts = new[] { new ContactPoint { point = c.ClosestPoint(ball.WorldCenter) } } };
                Collision back = new Collision { collider = ball, rigidbody = rb, relativeVelocity = impact[c] };
                string message = rb.touching.Contains(c) ? "OnCollisionStay" : "OnCollisionEnter";
                c.gameObject.SendMessage(message, back, SendMessageOptions.DontRequireReceiver);
                rb.gameObject.SendMessage(message, hit, SendMessageOptions.DontRequireReceiver);
            }
            // OnCollisionExit goes only to the moving body's object and not to the collider it
            // left, unlike Unity, which tells both.
            foreach (Collider c in rb.touching)
                if (!touching.Contains(c) && !c.destroyed)
                    rb.gameObject.SendMessage("OnCollisionExit", new Collision { collider = c }, SendMessageOptions.DontRequireReceiver);
            rb.touching.Clear();
            rb.touching.UnionWith(touching);

            // Only OnTriggerEnter is sent, whereas Unity also sends OnTriggerStay for each step
            // inside and OnTriggerExit on leaving, and neither of those ever comes here.
            foreach (Collider c in inside)
            {
                if (rb.inside.Contains(c)) continue;
                c.gameObject.SendMessage("OnTriggerEnter", ball, SendMessageOptions.DontRequireReceiver);
                rb.gameObject.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
            }
            rb.inside.Clear();
            rb.inside.UnionWith(inside);
        }
    }
}
