// Stand-in for the Unity engine, not Unity's code: plain 2D physics of boxes that do not turn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float gravityScale = 1f;
        public bool simulated = true;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    // A box centred on its transform.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal bool Overlaps(BoxCollider2D other, float margin)
        {
            Vector3 gap = transform.position - other.transform.position;
            return Mathf.Abs(gap.x) < (size.x + other.size.x) / 2f + margin
                && Mathf.Abs(gap.y) < (size.y + other.size.y) / 2f + margin;
        }
    }

    /// <summary>
    /// Only gameObject is filled here; Unity's also gives the colliders, bodies and contact points.
    /// </summary>
    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f;

        // Pairs closer than this count as touching.
        const float Contact = 0.01f;

        internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Boxes(layerMask).FirstOrDefault(box =>
            {
                Vector2 centre = box.transform.position;
                float dx = Math.Max(Mathf.Abs(point.x - centre.x) - box.size.x / 2f, 0f);
                float dy = Math.Max(Mathf.Abs(point.y - centre.y) - box.size.y / 2f, 0f);
                return dx * dx + dy * dy <= radius * radius;
            });
        }

        // The nearest box on the ray within distance, found by clipping the ray to each box.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // The direction is not normalized here, so the ray reaches distance times its length,
            // and only collider is set; Unity's ray reaches distance, and its hit also holds point
            // and distance.
            RaycastHit2D hit = new RaycastHit2D();
            foreach (BoxCollider2D box in Boxes(layerMask))
            {
                Vector2 centre = box.transform.position;
                float[] from = { origin.x, origin.y }, along = { direction.x, direction.y };
                float[] low = { centre.x - box.size.x / 2f, centre.y - box.size.y / 2f };
                float[] high = { centre.x + box.size.x / 2f, centre.y + box.size.y / 2f };
                float enter = 0f, exit = distance;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (along[axis] == 0f)
                    {
                        if (from[axis] < low[axis] || from[axis] > high[axis])
                            exit = -1f;
                        continue;
                    }
                    float a = (low[axis] - from[axis]) / along[axis], b = (high[axis] - from[axis]) / along[axis];
                    enter = Math.Max(enter, Math.Min(a, b));
                    exit = Math.Min(exit, Math.Max(a, b));
                }
                if (enter <= exit)
                {
                    hit.collider = box;
                    distance = enter;
                }
            }
            return hit;
        }

        // Gravity and movement of the bodies, then the messages of contacts that begin.
        internal static void Simulate(float deltaTime)
        {
            List<BoxCollider2D> boxes = Boxes(~0);
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.simulated))
            {
                body.linearVelocity.y += Gravity * body.gravityScale * deltaTime;
                Move(body, boxes, 0, body.linearVelocity.x * deltaTime);
                Move(body, boxes, 1, body.linearVelocity.y * deltaTime);
            }

            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (boxes[i].gameObject != boxes[j].gameObject && boxes[i].Overlaps(boxes[j], Contact))
                        now.Add((boxes[i], boxes[j]));
            List<(BoxCollider2D, BoxCollider2D)> begun = now.Except(touching).ToList();
            touching = now;
            // Only Enter messages are sent, for any two boxes that begin touching; Unity also
            // sends Stay and Exit messages, and only when one of the pair has a Rigidbody2D.
            foreach ((BoxCollider2D a, BoxCollider2D b) in begun)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.Send("OnTriggerEnter2D", b);
                    b.gameObject.Send("OnTriggerEnter2D", a);
                }
                else
                {
                    a.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    b.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
        }

        // Moves the body on one axis and pushes it out of the solid boxes it then overlaps.
        static void Move(Rigidbody2D body, List<BoxCollider2D> boxes, int axis, float delta)
        {
            Vector3 position = body.transform.position;
            if (axis == 0)
                position.x += delta;
            else
                position.y += delta;
            body.transform.position = position;

            BoxCollider2D self = body.GetComponent<BoxCollider2D>();
            if (!self || !self.enabled || self.isTrigger)
                return;
            foreach (BoxCollider2D other in boxes.Where(o => !o.isTrigger && o.gameObject != body.gameObject))
            {
                if (!self.Overlaps(other, -0.001f))
                    continue;
                Vector3 centre = other.transform.position;
                Vector2 reach = (self.size + other.size) * 0.5f;
                if (axis == 0)
                {
                    position.x = position.x < centre.x ? centre.x - reach.x : centre.x + reach.x;
                    body.linearVelocity.x = 0f;
                }
                else
                {
                    position.y = position.y < centre.y ? centre.y - reach.y : centre.y + reach.y;
                    body.linearVelocity.y = 0f;
                }
                body.transform.position = position;
            }
        }

        static List<BoxCollider2D> Boxes(int layerMask)
        {
            return Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.enabled && (layerMask & 1 << b.gameObject.layer) != 0).ToList();
        }
    }
}
