// A stand-in for the Unity engine: plain 2D physics of bodies and box colliders, without gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity; // degrees a second about z
        internal Vector2 force;

        public Vector2 position => transform.position;

        public void AddForce(Vector2 force) => this.force += force;

        public void MoveRotation(float angle) => transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    // a box of size around its object, a trigger or solid
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;
    }

    public class Collision2D
    {
        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear()
        {
            contacts.Clear();
            triggers.Clear();
        }

        // moves each body by its velocity (mass 1), puts it back where it would come to overlap a solid collider
        // (one already inside may move out), then tells the objects of each contact that starts or ends and of each trigger entered
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> colliders = Engine.Active<Collider2D>();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var inside = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>())
            {
                body.velocity += body.force * dt;
                body.force = Vector2.zero;
                Transform transform = body.transform;
                float angle = 2 * Mathf.Atan2(transform.rotation.z, transform.rotation.w) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0, 0, angle + body.angularVelocity * dt);
                Vector3 to = transform.position + (Vector3)(body.velocity * dt);
                to.z = transform.position.z;
                Collider2D own = body.GetComponent<Collider2D>();
                if (own == null)
                {
                    transform.position = to;
                    continue;
                }
                bool blocked = false;
                foreach (Collider2D other in colliders.Where(c => c != own && !c.isTrigger && Overlap(own, to, c)))
                {
                    if (!Holds(touching, own, other)) touching.Add((own, other));
                    blocked |= !Overlap(own, transform.position, other);
                }
                // A blocked body stays where it was with its velocity kept, rather than sliding
                // along the solid as Unity's solver would let it.
                if (!blocked) transform.position = to;
                foreach (Collider2D other in colliders.Where(c => c != own && c.isTrigger && Overlap(own, transform.position, c)))
                {
                    inside.Add((own, other));
                }
            }
            foreach (var (a, b) in touching.Where(pair => !Holds(contacts, pair.Item1, pair.Item2)))
            {
                Tell(a, b, "OnCollisionEnter2D", new Collision2D(b.gameObject), new Collision2D(a.gameObject));
            }
            foreach (var (a, b) in contacts.Where(pair => !Holds(touching, pair.Item1, pair.Item2)))
            {
                Tell(a, b, "OnCollisionExit2D", new Collision2D(b.gameObject), new Collision2D(a.gameObject));
            }
            // Only trigger entries are told here; no OnTriggerExit2D, OnTriggerStay2D or
            // OnCollisionStay2D is sent, though Unity sends them.
            foreach (var (a, b) in inside.Where(pair => !triggers.Contains(pair)))
            {
                Tell(a, b, "OnTriggerEnter2D", b, a);
            }
            contacts = touching;
            triggers = inside;
        }

        static bool Holds(HashSet<(Collider2D, Collider2D)> pairs, Collider2D a, Collider2D b) => pairs.Contains((a, b)) || pairs.Contains((b, a));

        static bool Overlap(Collider2D a, Vector3 at, Collider2D b)
        {
            Vector3 other = b.transform.position;
            // Boxes stay axis-aligned and unscaled: rotation and localScale are ignored, unlike
            // Unity's box colliders.
            return Math.Abs(at.x - other.x) * 2 < a.size.x + b.size.x && Math.Abs(at.y - other.y) * 2 < a.size.y + b.size.y;
        }

        static void Tell(Collider2D a, Collider2D b, string message, object toA, object toB)
        {
            foreach (MonoBehaviour script in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(script, message, toA);
            foreach (MonoBehaviour script in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(script, message, toB);
        }
    }
}
