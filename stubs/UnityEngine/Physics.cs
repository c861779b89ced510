// Stand-in for the game engine's physics. There is no simulation: a rigidbody keeps its forces, velocity and flags;
// a contact that the start reports calls the trigger or collision messages of both objects; Raycast and OverlapSphere
// answer from where the colliders are, each an axis-aligned box of its size around its object.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        /// <summary>The forces added, for the start to show.</summary>
        public List<Vector3> forces = new List<Vector3>();
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            forces.Add(force);
            if (mode == ForceMode.VelocityChange) velocity += force;
        }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
            => AddForce((transform.position - explosionPosition).normalized * explosionForce);
    }

    public class HingeJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>Full size of the box around the object's position.</summary>
        public Vector3 size = Vector3.one;
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
        internal bool Hit(Vector3 origin, Vector3 dir, out float distance)
        {
            Vector3 c = transform.position, h = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { c.x - Mathf.Abs(h.x), c.y - Mathf.Abs(h.y), c.z - Mathf.Abs(h.z) }, hi = { c.x + Mathf.Abs(h.x), c.y + Mathf.Abs(h.y), c.z + Mathf.Abs(h.z) };
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; } continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2)); tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
            }
            distance = tmin < 0 ? 0 : tmin;
            return tmax >= tmin && tmax >= 0;
        }
    }
    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider.transform;
    }

    public enum ContactPhase { Enter, Stay, Exit }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static IEnumerable<Collider> Colliders() => Engine.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default;
            float best = float.MaxValue;
            direction = direction.normalized;
            foreach (var c in Colliders())
                if (c.Hit(origin, direction, out var d) && d <= distance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = origin + direction * d };
                }
            return best < float.MaxValue;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.size.magnitude / 2).ToArray();

        /// <summary>Reports a contact between two objects: OnTrigger* when either collider is a trigger, else OnCollision*, on both.
        /// Scripts whose Start is still to come have it first, as no physics message reaches a script before its Start.</summary>
        public static void ReportContact(GameObject a, GameObject b, ContactPhase phase)
        {
            Engine.StartPending();
            Collider ca = a.GetComponent<Collider>() ?? a.AddComponent<Collider>(), cb = b.GetComponent<Collider>() ?? b.AddComponent<Collider>();
            bool trigger = ca.isTrigger || cb.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Engine.Deliver(a, message, trigger ? cb : (object)new Collision { collider = cb });
            Engine.Deliver(b, message, trigger ? ca : (object)new Collision { collider = ca });
        }
    }
}
