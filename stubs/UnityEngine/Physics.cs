// Stand-in for the Unity engine: physics, plainly. Colliders are axis-aligned boxes; each frame overlapping
// colliders, one of them a trigger, give OnTriggerEnter / Stay / Exit on both objects; Rigidbody.velocity moves
// its object; CharacterController.Move moves without collision; NavMeshAgent walks in a straight line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each Step moves rigidbodies and agents before it compares collider boxes, so the trigger
    /// messages of a frame see positions already moved in that frame.
    /// </summary>
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 LocalCenter() { return Vector3.zero; }
        internal virtual Vector3 LocalSize() { return Vector3.one; }

        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 size = Vector3.Scale(LocalSize(), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 c = transform.TransformPoint(LocalCenter());
            min = c - size * 0.5f;
            max = c + size * 0.5f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter() { return center; }
        internal override Vector3 LocalSize() { return size; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter() { return center; }
        internal override Vector3 LocalSize() { return Vector3.one * radius * 2f; }
    }

    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// Always true in this stub, unlike Unity, which reports whether the last Move touched
        /// ground.
        /// </summary>
        public bool isGrounded { get { return true; } }
        internal override Vector3 LocalCenter() { return center; }
        internal override Vector3 LocalSize() { return new Vector3(radius * 2f, height, radius * 2f); }

        public CollisionFlags Move(Vector3 motion)
        {
            if (enabled) transform.position += motion;
            return CollisionFlags.None;
        }
        /// <summary>
        /// Moves by the whole vector, vertical part included, and always returns true; Unity's
        /// SimpleMove ignores the y speed, adds gravity and returns whether the controller is
        /// grounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed) { Move(speed * Time.deltaTime); return true; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public bool isKinematic;
        /// <summary>
        /// Never read: no gravity acts in this stub, unlike Unity.
        /// </summary>
        public bool useGravity = true;
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class LayerMask
    {
        static readonly List<string> _names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>Layer names are numbered as they are first asked for, after Unity's built-in ones.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name is added and given the next number here; Unity returns -1 for it.
            int i = _names.IndexOf(layerName);
            if (i >= 0) return i;
            _names.Add(layerName);
            return _names.Count - 1;
        }
    }

    public static class Physics
    {
        static HashSet<long> _ignoredLayers = new HashSet<long>();
        static Dictionary<long, Collider[]> _contacts = new Dictionary<long, Collider[]>();

        internal static void Reset()
        {
            _ignoredLayers = new HashSet<long>();
            _contacts = new Dictionary<long, Collider[]>();
        }

        static long LayerKey(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) _ignoredLayers.Add(LayerKey(layer1, layer2));
            else _ignoredLayers.Remove(LayerKey(layer1, layer2));
        }

        static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.enabled) list.Add(c);
            }
            return list;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.WorldBounds(out amin, out amax);
            b.WorldBounds(out bmin, out bmax);
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        static readonly Dictionary<Collider, long> _ids = new Dictionary<Collider, long>();
        static long Id(Collider c)
        {
            long id;
            if (!_ids.TryGetValue(c, out id)) { id = _ids.Count + 1; _ids[c] = id; }
            return id;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null && !rb.isKinematic) go.transform.position += rb.velocity * dt;
                AI.NavMeshAgent agent = go.GetComponent<AI.NavMeshAgent>();
                if (agent != null && agent.enabled) agent.Step(dt);
            }

            List<Collider> live = LiveColliders();
            Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // No Rigidbody is needed on either side, unlike Unity, which sends trigger
                    // messages only when at least one of the two has one; pairs with no trigger
                    // get no collision messages at all.
                    if (a.gameObject == b.gameObject || (!a.isTrigger && !b.isTrigger)) continue;
                    if (_ignoredLayers.Contains(LayerKey(a.gameObject.layer, b.gameObject.layer))) continue;
                    if (!Overlap(a, b)) continue;
                    long ia = Id(a), ib = Id(b);
                    long key = ia < ib ? (ia << 32) | ib : (ib << 32) | ia;
                    now[key] = new Collider[] { a, b };
                }
            }
            foreach (KeyValuePair<long, Collider[]> pair in now)
            {
                string message = _contacts.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter";
                Notify(pair.Value[0], pair.Value[1], message);
            }
            foreach (KeyValuePair<long, Collider[]> pair in _contacts)
            {
                if (now.ContainsKey(pair.Key)) continue;
                Collider a = pair.Value[0], b = pair.Value[1];
                if (a == null || b == null || !a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Notify(a, b, "OnTriggerExit");
            }
            _contacts = now;
        }

        static void Notify(Collider a, Collider b, string message)
        {
            if (a != null && b != null) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (a != null && b != null) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool any = false;
            foreach (Collider c in LiveColliders())
            {
                Vector3 min, max;
                c.WorldBounds(out min, out max);
                float t;
                // A ray starting inside a box hits it at distance 0 here, whereas Unity's raycast
                // does not report colliders the ray starts in; no layer is filtered, Ignore
                // Raycast included.
                if (RayBox(origin, d, min, max, out t) && t <= best)
                {
                    best = t;
                    any = true;
                    hitInfo.collider = c;
                    hitInfo.distance = t;
                    hitInfo.point = origin + d * t;
                }
            }
            return any;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance);
        }

        static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            float tmin = 0f, tmax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks its object in a straight line toward destination at speed, stopping stoppingDistance short.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float angularSpeed = 120f;
        public bool isStopped;
        bool _hasPath;
        Vector3 _destination;

        public Vector3 destination
        {
            get { return _destination; }
            set { _destination = value; _hasPath = true; }
        }
        public float remainingDistance { get { return _hasPath ? Vector3.Distance(transform.position, _destination) : 0f; } }
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        internal void Step(float dt)
        {
            if (isStopped || !_hasPath) return;
            Vector3 to = _destination - transform.position;
            to.y = 0f;
            float left = to.magnitude - stoppingDistance;
            if (left <= 0f) return;
            float step = Math.Min(left, speed * dt);
            transform.position += to.normalized * step;
            // Turns at once and angularSpeed is never read, unlike Unity's agent, which turns at
            // that rate.
            transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
