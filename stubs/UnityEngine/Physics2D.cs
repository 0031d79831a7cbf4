// Stand-in for the Unity engine's 2D physics (no solver): bodies integrated under gravity, joined
// bodies moving together, bounding-circle contacts that send the collision and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        public float mass = 1;
        public float drag = 0;
        public float gravityScale = 1;
        [NonSerialized] public Vector2 velocity;
        [NonSerialized] public float angularVelocity;
        [NonSerialized] internal Vector2 force;
        [NonSerialized] internal float torque;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        public float rotation { get => transform.worldAngle; set => transform.worldAngle = value; }

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }
        public void AddTorque(float t) => torque += t;
        public void AddForceAtPosition(Vector2 f, Vector2 point)
        {
            force += f;
            Vector2 r = point - position;
            torque += r.x * f.y - r.y * f.x;
        }
        /// <summary>
        /// Unlike Unity, which derives a body's inertia from its colliders' shapes and mass, this
        /// stub uses mass times 0.125 for every body, so torque turns all bodies of one mass alike.
        /// </summary>
        internal float inertia => mass * 0.125f;
        internal bool moves => simulated && bodyType != RigidbodyType2D.Static;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }
    public class HingeJoint2D : Joint2D { }
    public class DistanceJoint2D : Joint2D { }
    public class FixedJoint2D : Joint2D { }
    public class RelativeJoint2D : Joint2D { }
    public class TargetJoint2D : Joint2D
    {
        public Vector2 target;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual float boundRadius => 0.5f;
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float boundRadius => radius;
    }
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);
        internal override float boundRadius => Mathf.Max(size.x, size.y) / 2;
    }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        internal override float boundRadius
        {
            get
            {
                float r = 0;
                foreach (Vector2 p in points) r = Mathf.Max(r, p.magnitude);
                return r;
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    /// <summary>
    /// Unlike Unity's Collision2D, this one carries only the other object and its contacts, with no
    /// collider, rigidbody or relative velocity.
    /// </summary>
    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void step(float dt)
        {
            var bodies = new List<Rigidbody2D>();
            var joints = new List<Joint2D>();
            var colliders = new List<Collider2D>();
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody2D rb && rb.simulated) bodies.Add(rb);
                    else if (c is Joint2D j && j.enabled) joints.Add(j);
                    else if (c is Collider2D col && col.enabled) colliders.Add(col);
                }
            }

            foreach (Rigidbody2D rb in bodies)
            {
                if (rb.bodyType == RigidbodyType2D.Static) { rb.velocity = Vector2.zero; rb.angularVelocity = 0; }
                else if (rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                    rb.velocity *= 1 / (1 + rb.drag * dt);
                    rb.angularVelocity += rb.torque / rb.inertia * dt * Mathf.Rad2Deg;
                }
                rb.force = Vector2.zero;
                rb.torque = 0;
            }

            // Joined bodies move together with their mass-weighted mean velocity; a group that holds a
            // static body stays where it is. A TargetJoint2D body is carried to its target.
            var group = new Dictionary<Rigidbody2D, Rigidbody2D>();
            foreach (Rigidbody2D rb in bodies) group[rb] = rb;
            Rigidbody2D find(Rigidbody2D rb) { while (group[rb] != rb) rb = group[rb]; return rb; }
            var targets = new Dictionary<Rigidbody2D, Vector2>();
            foreach (Joint2D j in joints)
            {
                Rigidbody2D a = j.GetComponent<Rigidbody2D>();
                if (a == null || !group.ContainsKey(a)) continue;
                if (j is TargetJoint2D tj) targets[a] = tj.target;
                else if (j.connectedBody != null && group.ContainsKey(j.connectedBody)) group[find(a)] = find(j.connectedBody);
            }
            var members = new Dictionary<Rigidbody2D, List<Rigidbody2D>>();
            foreach (Rigidbody2D rb in bodies)
            {
                Rigidbody2D root = find(rb);
                if (!members.TryGetValue(root, out List<Rigidbody2D> list)) members[root] = list = new List<Rigidbody2D>();
                list.Add(rb);
            }
            var moves = new List<(Rigidbody2D, Vector3, float)>();
            foreach (List<Rigidbody2D> list in members.Values)
            {
                bool fixedGroup = list.Exists(rb => rb.bodyType == RigidbodyType2D.Static);
                if (list.Count > 1 && !fixedGroup)
                {
                    Vector2 p = Vector2.zero;
                    float m = 0;
                    foreach (Rigidbody2D rb in list) { p += rb.velocity * rb.mass; m += rb.mass; }
                    foreach (Rigidbody2D rb in list) rb.velocity = p / m;
                }
                foreach (Rigidbody2D rb in list)
                {
                    if (fixedGroup) { rb.velocity = Vector2.zero; continue; }
                    Vector3 pos = rb.transform.position;
                    if (targets.TryGetValue(rb, out Vector2 target)) { rb.velocity = Vector2.zero; pos = new Vector3(target.x, target.y, pos.z); }
                    else pos += (Vector3)(rb.velocity * dt);
                    moves.Add((rb, pos, rb.rotation + rb.angularVelocity * dt));
                }
            }
            // Parents are moved before their children, so a child body is not carried twice.
            moves.Sort((a, b) => depth(a.Item1.transform).CompareTo(depth(b.Item1.transform)));
            foreach ((Rigidbody2D rb, Vector3 pos, float rot) in moves) { rb.transform.position = pos; rb.rotation = rot; }

            touch(colliders, rb => find(rb));
        }

        static int depth(Transform t) => t.parent == null ? 0 : 1 + depth(t.parent);

        // Colliders touch when their bounding circles overlap; each side gets the message when a touch
        // begins. A collision needs a dynamic body, a trigger a body that is not static, and joined
        // bodies don't touch each other, as in the engine.
        static void touch(List<Collider2D> colliders, Func<Rigidbody2D, Rigidbody2D> groupOf)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            var begun = new List<(Collider2D, Collider2D)>();
            int n = colliders.Count;
            var centers = new Vector3[n];
            var radii = new float[n];
            var bodies = new Rigidbody2D[n];
            for (int i = 0; i < n; i++)
            {
                Transform t = colliders[i].transform;
                centers[i] = t.position;
                Vector3 s = t.lossyScale;
                radii[i] = colliders[i].boundRadius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                bodies[i] = colliders[i].attachedRigidbody;
            }
            for (int i = 0; i < n; i++)
                for (int k = i + 1; k < n; k++)
                {
                    Rigidbody2D a = bodies[i], b = bodies[k];
                    if (a != null && !a.simulated || b != null && !b.simulated) continue;
                    if (a != null && b != null && groupOf(a) == groupOf(b)) continue;
                    bool trigger = colliders[i].isTrigger || colliders[k].isTrigger;
                    bool aMoves = a != null && a.moves, bMoves = b != null && b.moves;
                    bool dynamic = a != null && a.bodyType == RigidbodyType2D.Dynamic || b != null && b.bodyType == RigidbodyType2D.Dynamic;
                    if (trigger ? !(aMoves || bMoves) : !dynamic) continue;
                    Vector2 d = centers[k] - centers[i];
                    if (d.magnitude > radii[i] + radii[k]) continue;
                    var pair = colliders[i].seq < colliders[k].seq ? (colliders[i], colliders[k]) : (colliders[k], colliders[i]);
                    now.Add(pair);
                    if (!contacts.Contains(pair)) begun.Add(pair);
                }
            contacts.Clear();
            contacts.UnionWith(now);
            // Only the Enter messages are sent: unlike Unity, no Stay message follows while a
            // touch lasts and no Exit message comes when it ends, though the contacts set still
            // drops the pairs that ended.
            foreach ((Collider2D a, Collider2D b) in begun)
            {
                if (!a || !b) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    PlayerLoop.sendAll(a.gameObject, "OnTriggerEnter2D", b);
                    PlayerLoop.sendAll(b.gameObject, "OnTriggerEnter2D", a);
                    continue;
                }
                Vector2 pa = a.transform.position, pb = b.transform.position;
                // The contact point is the midpoint of the two transforms, not a point on the
                // shapes' surfaces as Unity reports, and each Collision2D holds just this one
                // contact.
                Vector2 point = (pa + pb) / 2;
                PlayerLoop.sendAll(a.gameObject, "OnCollisionEnter2D", collision(b, point));
                PlayerLoop.sendAll(b.gameObject, "OnCollisionEnter2D", collision(a, point));
            }
        }

        static Collision2D collision(Collider2D other, Vector2 point) => new Collision2D
        {
            gameObject = other.gameObject,
            contacts = new[] { new ContactPoint2D { point = point } }
        };
    }
}
