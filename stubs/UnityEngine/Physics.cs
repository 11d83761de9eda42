// Stand-in for Unity's physics, geometric only: colliders are spheres, queries are exact, and
// forces change velocities without a simulation. The host sends collision and trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;

        internal virtual float Radius { get { return 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Radius { get { return radius; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force)
        {
            // Adds the force straight to velocity with no mass or time step; Unity's default
            // ForceMode.Force divides by mass and applies it over the fixed time step.
            velocity += force;
        }

        public void AddTorque(Vector3 torque)
        {
            // Likewise adds straight to angularVelocity, with no inertia or time step, unlike
            // Unity.
            angularVelocity += torque;
        }

        // Pushes away from the centre, weaker with distance and lifted by upwardsModifier.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 d = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float falloff = 1f - Mathf.Min(Vector3.Distance(transform.position, explosionPosition) / explosionRadius, 1f);
            AddForce(d.normalized * explosionForce * falloff);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;

        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Host.world)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider && ((Collider)c).enabled)
                            list.Add((Collider)c);
                    }
                }
            }
            return list;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().FindAll(c => Vector3.Distance(c.transform.position, position) <= radius + c.Radius).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return SphereCast(origin, 0f, direction, out hit, maxDistance);
        }

        // The nearest collider the swept sphere meets; one that holds the origin is not hit.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            hitInfo.distance = float.MaxValue;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders())
            {
                Vector3 centre = c.transform.position;
                float r = c.Radius + radius;
                Vector3 oc = origin - centre;
                float b = Vector3.Dot(oc, dir), q = oc.sqrMagnitude - r * r;
                if (q <= 0f || b > 0f || b * b - q < 0f)
                    continue;
                float t = -b - Mathf.Sqrt(b * b - q);
                if (t <= maxDistance && t < hitInfo.distance)
                {
                    hitInfo.distance = t;
                    hitInfo.collider = c;
                    hitInfo.normal = (origin + dir * t - centre).normalized;
                    hitInfo.point = centre + hitInfo.normal * c.Radius;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
