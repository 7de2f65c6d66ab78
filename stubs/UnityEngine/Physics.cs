// Stand-in for Unity's physics: rigidbodies with gravity and forces, box colliders that raise
// OnTriggerEnter / OnCollisionEnter when two boxes start to overlap (x and y), and the ignore rules.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static readonly List<Component> bodies = new List<Component>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add((layer1, layer2));
            ignoredLayers.Add((layer2, layer1));
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        internal static void Clear()
        {
            bodies.Clear();
            ignored.Clear();
            touching.Clear();
        }

        internal static void Simulate(float dt)
        {
            bodies.RemoveAll(b => !b);
            var live = bodies.Where(b => b.gameObject.activeInHierarchy).ToList();
            foreach (var rb in live.OfType<Rigidbody>())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }
            var boxes = live.OfType<BoxCollider>().ToList();
            touching.RemoveWhere(p => !boxes.Contains(p.Item1) || !boxes.Contains(p.Item2));
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (ignored.Contains((a, b)) || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if (!a.Overlaps(b)) touching.Remove((a, b));
                    else if (touching.Add((a, b))) Enter(a, b);
                }
        }

        /// <summary>
        /// Sends events for any two overlapping boxes, with or without a Rigidbody, while Unity
        /// needs a Rigidbody on at least one of them.
        /// </summary>
        static void Enter(Collider a, Collider b)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var c in self.gameObject.components.ToList())
                {
                    if (!self || !other) return;
                    if (trigger) Engine.Send(c, "OnTriggerEnter", other);
                    else Engine.Send(c, "OnCollisionEnter", new Collision { collider = other });
                }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1f;

        public Rigidbody() { Physics.bodies.Add(this); }

        /// <summary>A force over one physics step (Unity's default force mode).</summary>
        public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * (Time.deltaTime / mass);
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public BoxCollider() { Physics.bodies.Add(this); }

        /// <summary>
        /// Tests only x and y as axis-aligned extents, ignoring z and rotation. Unity's box
        /// colliders collide in three dimensions and take their rotation into account.
        /// </summary>
        internal bool Overlaps(BoxCollider o)
        {
            Vector3 p = transform.TransformPoint(center), q = o.transform.TransformPoint(o.center);
            Vector3 s = Vector3.Scale(size, transform.lossyScale), t = Vector3.Scale(o.size, o.transform.lossyScale);
            return System.Math.Abs(p.x - q.x) * 2 <= System.Math.Abs(s.x) + System.Math.Abs(t.x) &&
                   System.Math.Abs(p.y - q.y) * 2 <= System.Math.Abs(s.y) + System.Math.Abs(t.y);
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }
}
