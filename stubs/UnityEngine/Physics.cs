// Stand-in for the Unity engine: box colliders, raycasts, trigger messages, rigidbodies and a
// straight-line NavMesh. Written from the game scripts' calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An axis-aligned box of size around its transform (plus center).</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box ignores the transform's rotation and scale, so a turned or scaled object keeps
        /// an upright box of the given size, unlike Unity, whose collider bounds follow the rotated
        /// and scaled shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position + center, size); } }
        internal bool live { get { return enabled && !destroyed && gameObject.live; } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;

        /// <summary>Adds velocity away from the point, falling off to none at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (distance > explosionRadius) return;
            // The push is added straight to velocity with no mass involved, unlike Unity, which
            // applies a force that a heavier body answers with less speed.
            velocity += (distance > 0f ? away / distance : Vector3.up) * (explosionForce * (1f - distance / explosionRadius));
        }
    }

    public class CharacterJoint : Component { }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static HashSet<long> contacts = new HashSet<long>();

        static List<Collider> Colliders() { return Engine.Find<Collider>().FindAll(c => c.enabled); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }

        /// <summary>Nearest collider on the layers of the mask within maxDistance; a collider the ray
        /// starts inside is skipped.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            direction = direction.normalized;
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                float t;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || b.Contains(origin) || !Enter(origin, direction, b, out t) || t > best) continue;
                best = t;
                hitInfo = new RaycastHit { collider = c, point = origin + direction * t, distance = t };
            }
            return hitInfo.collider != null;
        }

        static bool Enter(Vector3 o, Vector3 d, Bounds b, out float t)
        {
            float near = 0f, far = float.MaxValue;
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(dir[i]) < 1e-9f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                near = System.Math.Max(near, t1);
                far = System.Math.Min(far, t2);
                if (near > far) return false;
            }
            t = near;
            return true;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 d = a.center - b.center, e = a.extents + b.extents;
            return System.Math.Abs(d.x) < e.x && System.Math.Abs(d.y) < e.y && System.Math.Abs(d.z) < e.z;
        }

        /// <summary>Sends OnTriggerEnter and OnTriggerExit to both objects' scripts for boxes that
        /// start or stop overlapping, where one of the two is a trigger.</summary>
        internal static void Step()
        {
            List<Collider> cols = Colliders();
            Dictionary<int, Collider> byId = new Dictionary<int, Collider>();
            HashSet<long> now = new HashSet<long>();
            // No Rigidbody is needed for a pair to count and no OnTriggerStay is ever sent, unlike
            // Unity, which sends trigger messages only when one of the two objects has a Rigidbody
            // and also sends OnTriggerStay while they overlap.
            for (int i = 0; i < cols.Count; i++)
            {
                byId[cols[i].id] = cols[i];
                for (int j = i + 1; j < cols.Count; j++)
                    if ((cols[i].isTrigger || cols[j].isTrigger) && cols[i].gameObject != cols[j].gameObject && Overlap(cols[i].bounds, cols[j].bounds))
                        now.Add(Key(cols[i], cols[j]));
            }
            foreach (long pair in now)
                if (!contacts.Contains(pair)) Notify(byId, pair, "OnTriggerEnter");
            foreach (long pair in contacts)
                if (!now.Contains(pair)) Notify(byId, pair, "OnTriggerExit");
            contacts = now;
        }

        static long Key(Collider a, Collider b) { return a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id; }

        static void Notify(Dictionary<int, Collider> byId, long pair, string message)
        {
            Collider a, b;
            if (!byId.TryGetValue((int)(pair >> 32), out a) || !byId.TryGetValue((int)(pair & 0xffffffff), out b)) return;
            Send(a, b, message);
            if (b.live && a.live) Send(b, a, message);
        }

        static void Send(Collider to, Collider other, string message)
        {
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Engine.Send(mb, message, other);
        }
    }

    /// <summary>Moves its transform straight toward the destination at speed, halting at
    /// stoppingDistance. Every enabled agent stands on the mesh.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public int areaMask = NavMesh.AllAreas;
        public bool updateRotation = true;
        public bool autoTraverseOffMeshLink = true;
        Vector3 goal;
        bool hasGoal;

        public bool isOnNavMesh { get { return enabled && gameObject.live; } }
        public Vector3 destination { get { return hasGoal ? goal : transform.position; } set { SetDestination(value); } }
        public float remainingDistance { get { return hasGoal ? Vector3.Distance(transform.position, goal) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            goal = target;
            hasGoal = true;
            return true;
        }

        /// <summary>Nothing in this stand-in stops an agent, so there is nothing to resume.</summary>
        public void Resume() { }

        internal void Move(float deltaTime)
        {
            if (!hasGoal) return;
            Vector3 d = goal - transform.position;
            float distance = d.magnitude;
            if (distance <= stoppingDistance || distance < 1e-4f) return;
            transform.position += d / distance * Mathf.Min(speed * deltaTime, distance - stoppingDistance);
            // The turn is instant and angularSpeed is never read, unlike Unity, where the agent
            // turns toward its path at most angularSpeed degrees a second.
            if (updateRotation && (d.x * d.x + d.z * d.z) > 1e-6f) transform.rotation = Quaternion.LookRotation(new Vector3(d.x, 0f, d.z));
        }
    }

    public class NavMeshObstacle : Behaviour { }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The mesh covers everything, so the path is the straight line.</summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // areaMask is ignored and no obstacle bends the path, unlike Unity, which searches the
            // baked mesh and can return false when no path joins the points.
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
