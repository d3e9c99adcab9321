// Stand-in for UnityEngine's physics: rigidbodies integrate their forces, torques and gravity
// each fixed step, colliders are their world bounds, a static collider holds up a body resting
// on it (the only collision response), and OnCollisionEnter reaches both sides when a moving
// body's bounds start to overlap another's.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds { get { return Mesh.ToWorld(new Bounds(center, size), transform); } }
    }

    [System.Flags]
    public enum MeshColliderCookingOptions { None = 0, CookForFasterSimulation = 2, EnableMeshCleaning = 4, WeldColocatedVertices = 8 }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public MeshColliderCookingOptions cookingOptions { get; set; }

        public override Bounds bounds
        {
            get { return sharedMesh == null ? base.bounds : Mesh.ToWorld(sharedMesh.bounds, transform); }
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public class Rigidbody : Component
    {
        internal Vector3 m_Force, m_Torque;

        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float maxAngularVelocity { get; set; } = 7;
        public bool useGravity { get; set; } = true;

        public void AddForce(Vector3 force) { m_Force += force; }
        public void AddTorque(Vector3 torque) { m_Torque += torque; }

        internal void Integrate(float dt)
        {
            Vector3 force = m_Force, torque = m_Torque;
            m_Force = m_Torque = Vector3.zero;
            if (isKinematic)
                return;
            velocity = (velocity + force / mass * dt) * Mathf.Clamp01(1 - drag * dt);
            Vector3 spin = (angularVelocity + torque * dt) * Mathf.Clamp01(1 - angularDrag * dt);
            angularVelocity = spin.magnitude > maxAngularVelocity ? spin.normalized * maxAngularVelocity : spin;
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>Enabled colliders on the mask's layers whose bounds, grown by the radius, hold the point.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            // The test is a box grown by the radius on every side, so a point near a box corner
            // can match beyond the radius. Unity tests the sphere against the collider's actual
            // shape.
            return Object.FindObjectsOfType<Collider>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Grow(c.bounds, radius).Contains(position))
                .ToArray();
        }

        private static Bounds Grow(Bounds b, float amount)
        {
            return new Bounds(b.center, b.size + Vector3.one * (amount * 2));
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 d = a.center - b.center, e = a.extents + b.extents;
            return Mathf.Abs(d.x) <= e.x && Mathf.Abs(d.y) <= e.y && Mathf.Abs(d.z) <= e.z;
        }

        internal static void Step(float dt)
        {
            Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
            Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            Bounds[] statics = colliders.Where(c => c.GetComponent<Rigidbody>() == null).Select(c => c.bounds).ToArray();
            foreach (Rigidbody body in bodies.Where(b => !b.isKinematic && b.useGravity))
            {
                // A body whose collider touches a static collider rests on it: its fall stops.
                // Otherwise gravity pulls it down.
                bool resting = body.GetComponents<Collider>().Any(mine => mine.enabled && statics.Any(s => Overlap(mine.bounds, s)));
                if (!resting)
                    body.m_Force += gravity * body.mass;
                else if (body.velocity.y < 0)
                    body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
            }
            foreach (Rigidbody body in bodies)
                body.Integrate(dt);

            var contacts = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in bodies.Where(b => !b.isKinematic))
                foreach (Collider mine in body.GetComponents<Collider>().Where(c => c.enabled))
                    foreach (Collider other in colliders.Where(c => c.gameObject != body.gameObject))
                        if (!contacts.Contains((other, mine)) && Overlap(mine.bounds, other.bounds))
                            contacts.Add((mine, other));
            foreach (var (mine, other) in contacts)
            {
                if (s_Contacts.Contains((mine, other)) || s_Contacts.Contains((other, mine)))
                    continue;
                // Only OnCollisionEnter is sent. Unity also sends OnCollisionStay and
                // OnCollisionExit, which never reach scripts here.
                Hit(mine, other);
                Hit(other, mine);
            }
            s_Contacts.Clear();
            s_Contacts.UnionWith(contacts);
        }

        private static void Hit(Collider receiver, Collider other)
        {
            var collision = new Collision { gameObject = other.gameObject, collider = other };
            // Disabled scripts get nothing here, unlike Unity, which sends collision messages to
            // disabled MonoBehaviours as well.
            foreach (MonoBehaviour mb in receiver.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled))
                Engine.Send(mb, "OnCollisionEnter", collision);
        }
    }
}
