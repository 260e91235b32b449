// Stand-in for Unity's 2D physics (UnityEngine): box colliders, linecasts by layer mask, trigger
// messages between overlapping colliders, and a rigidbody that moves its transform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>
        /// This stub sets the position at once, where Unity's MovePosition moves the body during
        /// the next physics step.
        /// </summary>
        public void MovePosition(Vector2 target) => position = target;
    }

    public struct RaycastHit2D
    {
        public Transform transform;
        public float fraction;
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>
        /// Only box colliders are gathered, so an EdgeCollider2D is never hit by Linecast and never
        /// sets off a trigger here, unlike in Unity.
        /// </summary>
        static List<BoxCollider2D> Boxes() => Engine.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(b => b.enabled).ToList();

        /// <summary>The nearest collider in the mask that the line passes through, one holding the start
        /// point included; a line that only touches a box's edge misses it.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var hit = new RaycastHit2D { fraction = float.MaxValue };
            Vector2 d = end - start;
            foreach (BoxCollider2D box in Boxes())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0)
                    continue;
                Vector2 centre = box.transform.position;
                float enter = float.MinValue, exit = float.MaxValue;
                if (Slab(start.x, d.x, centre.x - box.size.x / 2, centre.x + box.size.x / 2, ref enter, ref exit)
                    && Slab(start.y, d.y, centre.y - box.size.y / 2, centre.y + box.size.y / 2, ref enter, ref exit)
                    && enter < exit - 1e-6f && exit > 0 && enter < 1 && Math.Max(enter, 0) < hit.fraction)
                    hit = new RaycastHit2D { transform = box.transform, fraction = Math.Max(enter, 0) };
            }
            if (hit.transform == null)
                hit.fraction = 0;
            return hit;
        }

        static bool Slab(float from, float delta, float low, float high, ref float enter, ref float exit)
        {
            if (Math.Abs(delta) < 1e-9f)
                return from > low && from < high;
            float t1 = (low - from) / delta, t2 = (high - from) / delta;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return true;
        }

        /// <summary>A trigger overlapping another enabled collider sends OnTriggerEnter2D on the first
        /// step and OnTriggerStay2D on every step to the scripts of both objects.</summary>
        internal static void Step()
        {
            // Neither object needs a Rigidbody2D here, where Unity sends trigger messages only if
            // one of the two has one; OnTriggerExit2D is never sent.
            List<BoxCollider2D> boxes = Boxes();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (BoxCollider2D a in boxes.Where(b => b.isTrigger))
                foreach (BoxCollider2D b in boxes)
                {
                    if (b.gameObject == a.gameObject || now.Contains((b, a)) || !Overlap(a, b)
                        || !a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                        continue;
                    now.Add((a, b));
                    bool enter = !touching.Contains((a, b)) && !touching.Contains((b, a));
                    foreach (var (self, other) in new[] { (a, b), (b, a) })
                    {
                        if (enter)
                            Engine.Send(self.gameObject, "OnTriggerEnter2D", other);
                        Engine.Send(self.gameObject, "OnTriggerStay2D", other);
                    }
                }
            touching = now;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 pa = a.transform.position, pb = b.transform.position;
            return Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 - 1e-4f && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2 - 1e-4f;
        }
    }
}
