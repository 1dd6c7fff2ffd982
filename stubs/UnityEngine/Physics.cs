// Stands in for Unity's engine: the 2D physics members the game's scripts call
// (colliders, rigidbodies, joints, Physics2D raycasts and the trigger/collision messages).
// Boxes are axis-aligned (rotation ignored); there is no solid collision resolution.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        [NonSerialized] private int id;

        internal int Id
        {
            get
            {
                if (id == 0) id = ++Physics2D.lastColliderId;
                return id;
            }
        }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        // The world centre of the shape: the transform's position plus the offset scaled by the transform.
        internal Vector2 WorldCenter()
        {
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
        }

        internal abstract Physics2D.Shape WorldShape();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Physics2D.Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            Physics2D.Shape shape = new Physics2D.Shape();
            shape.center = WorldCenter();
            shape.halfX = MathF.Abs(size.x * s.x) * 0.5f;
            shape.halfY = MathF.Abs(size.y * s.y) * 0.5f;
            return shape;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Physics2D.Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            Physics2D.Shape shape = new Physics2D.Shape();
            shape.isCircle = true;
            shape.center = WorldCenter();
            shape.radius = MathF.Abs(radius) * MathF.Max(MathF.Abs(s.x), MathF.Abs(s.y));
            shape.halfX = shape.radius;
            shape.halfY = shape.radius;
            return shape;
        }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public bool isKinematic;

        [field: NonSerialized] public Vector2 velocity { get; set; }
        [field: NonSerialized] public float angularVelocity { get; set; }

        [NonSerialized] private bool hasPendingMove;
        [NonSerialized] private Vector2 pendingMove;
        [NonSerialized] private Vector2 pendingForce;
        [NonSerialized] private float pendingTorque;

        public Vector2 position
        {
            get { return transform.position; }
            set
            {
                hasPendingMove = false;
                transform.position = new Vector3(value.x, value.y, transform.position.z);
            }
        }

        // Moves the body to the position at the next physics step.
        public void MovePosition(Vector2 position)
        {
            pendingMove = position;
            hasPendingMove = true;
        }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse)
                velocity = velocity + force;
            else
                pendingForce = pendingForce + force;
        }

        public void AddTorque(float torque)
        {
            if (isKinematic) return;
            pendingTorque += torque;
        }

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity = velocity + (Physics2D.gravity * gravityScale + pendingForce) * dt;
                // A unit mass and inertia (nothing sets another); angular velocity is in degrees a second.
                angularVelocity += pendingTorque * dt * (180f / MathF.PI);
            }
            pendingForce = Vector2.zero;
            pendingTorque = 0f;

            if (hasPendingMove)
            {
                hasPendingMove = false;
                Vector2 target = pendingMove;
                transform.position = new Vector3(target.x, target.y, transform.position.z);
            }
            else if (velocity != Vector2.zero)
            {
                Vector3 p = transform.position;
                Vector2 v = velocity;
                transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
            }

            if (angularVelocity != 0f)
                transform.Rotate(new Vector3(0f, 0f, angularVelocity * dt));
        }
    }

    public class DistanceJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public float distance = 1f;

        [NonSerialized] private bool configured;

        // Keeps the body at most/exactly `distance` from the connected body (anchors at the centres).
        internal void Constrain(Rigidbody2D body)
        {
            if (!connectedBody) return;
            Vector2 anchor = connectedBody.position;
            Vector2 delta = body.position - anchor;
            float length = delta.magnitude;
            if (!configured)
            {
                distance = length;
                configured = true;
            }
            if (length < 0.0001f) return;
            Vector2 dir = delta * (1f / length);
            if (MathF.Abs(length - distance) > 0.00001f)
            {
                Vector2 target = anchor + dir * distance;
                Transform t = body.transform;
                t.position = new Vector3(target.x, target.y, t.position.z);
            }
            Vector2 v = body.velocity;
            float radial = v.x * dir.x + v.y * dir.y;
            body.velocity = v - dir * radial;
        }
    }

    /// <summary>
    /// Only these four values are kept, and a miss leaves collider null. Unity's RaycastHit2D also
    /// has rigidbody, transform and fraction, and converts to bool (true on a hit); this stub has
    /// none of those.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        // gameObject is the other body's object when it has one, as in Unity.
        public GameObject gameObject { get; internal set; }
        /// <summary>
        /// Unity's Collision2D also gives collider, otherCollider, rigidbody, otherRigidbody and
        /// relativeVelocity. This stub fills only gameObject and a single contact that carries just
        /// a normal.
        /// </summary>
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// This is a fixed internal value. In Unity, Physics2D.gravity is a public property that
        /// scripts can read and set; its default there is the same (0, -9.81).
        /// </summary>
        internal static readonly Vector2 gravity = new Vector2(0f, -9.81f);

        internal static int lastColliderId;

        private static readonly bool[,] ignoredLayers = new bool[32, 32];

        private struct Pair
        {
            public Collider2D a;
            public Collider2D b;
        }

        private static Dictionary<long, Pair> triggerPairs = new Dictionary<long, Pair>();
        private static Dictionary<long, Pair> solidPairs = new Dictionary<long, Pair>();

        internal struct Shape
        {
            public bool isCircle;
            public Vector2 center;
            public float halfX;
            public float halfY;
            public float radius;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            ignoredLayers[layer1 & 31, layer2 & 31] = ignore;
            ignoredLayers[layer2 & 31, layer1 & 31] = ignore;
        }

        private static bool Usable(Collider2D c)
        {
            return c && c.enabled && c.gameObject.activeInHierarchy;
        }

        // The nearest solid collider on a layer in the mask along the ray. A ray that starts inside
        // a collider hits it at distance 0 with the normal against the ray (Unity's default).
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float dirLength = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (dirLength < 1e-12f) return best;
            Vector2 d = new Vector2(direction.x / dirLength, direction.y / dirLength);
            if (distance < 0f) distance = 0f;

            float bestT = float.PositiveInfinity;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                // Trigger colliders are always skipped here. In Unity,
                // Physics2D.queriesHitTriggers is true by default, so a raycast there can also
                // return a trigger.
                if (!Usable(c) || c.isTrigger) continue;
                if ((layerMask & (1 << (c.gameObject.layer & 31))) == 0) continue;
                Shape s = c.WorldShape();
                float t;
                Vector2 n;
                if (!RayShape(origin, d, s, out t, out n)) continue;
                if (t > distance || t >= bestT) continue;
                bestT = t;
                best.collider = c;
                best.distance = t;
                best.point = new Vector2(origin.x + d.x * t, origin.y + d.y * t);
                best.normal = n;
            }
            return best;
        }

        private static bool RayShape(Vector2 o, Vector2 d, Shape s, out float t, out Vector2 n)
        {
            t = 0f;
            n = new Vector2(-d.x, -d.y);
            if (s.isCircle)
            {
                float mx = o.x - s.center.x, my = o.y - s.center.y;
                float c = mx * mx + my * my - s.radius * s.radius;
                if (c < 0f) return true;
                float b = mx * d.x + my * d.y;
                float disc = b * b - c;
                if (disc < 0f) return false;
                t = -b - MathF.Sqrt(disc);
                if (t < 0f) return false;
                float px = o.x + d.x * t - s.center.x, py = o.y + d.y * t - s.center.y;
                float len = MathF.Sqrt(px * px + py * py);
                n = len > 0f ? new Vector2(px / len, py / len) : new Vector2(-d.x, -d.y);
                return true;
            }

            float minX = s.center.x - s.halfX, maxX = s.center.x + s.halfX;
            float minY = s.center.y - s.halfY, maxY = s.center.y + s.halfY;
            if (o.x > minX && o.x < maxX && o.y > minY && o.y < maxY) return true;

            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int axis = -1;
            // x slab
            if (MathF.Abs(d.x) < 1e-12f)
            {
                if (o.x < minX || o.x > maxX) return false;
            }
            else
            {
                float t1 = (minX - o.x) / d.x, t2 = (maxX - o.x) / d.x;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tNear) { tNear = t1; axis = 0; }
                if (t2 < tFar) tFar = t2;
            }
            // y slab
            if (MathF.Abs(d.y) < 1e-12f)
            {
                if (o.y < minY || o.y > maxY) return false;
            }
            else
            {
                float t1 = (minY - o.y) / d.y, t2 = (maxY - o.y) / d.y;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tNear) { tNear = t1; axis = 1; }
                if (t2 < tFar) tFar = t2;
            }
            if (tNear > tFar || tFar < 0f || tNear < 0f) return false;
            t = tNear;
            n = axis == 0 ? new Vector2(d.x > 0f ? -1f : 1f, 0f) : new Vector2(0f, d.y > 0f ? -1f : 1f);
            return true;
        }

        // Whether two shapes overlap; the normal points from b towards a.
        private static bool Overlap(Shape a, Shape b, out Vector2 normal)
        {
            normal = new Vector2(0f, 1f);
            float dx = a.center.x - b.center.x, dy = a.center.y - b.center.y;
            if (MathF.Abs(dx) >= a.halfX + b.halfX || MathF.Abs(dy) >= a.halfY + b.halfY) return false;

            if (!a.isCircle && !b.isCircle)
            {
                float px = a.halfX + b.halfX - MathF.Abs(dx);
                float py = a.halfY + b.halfY - MathF.Abs(dy);
                if (px < py) normal = new Vector2(dx < 0f ? -1f : 1f, 0f);
                else normal = new Vector2(0f, dy < 0f ? -1f : 1f);
                return true;
            }

            if (a.isCircle && b.isCircle)
            {
                float r = a.radius + b.radius;
                float dist2 = dx * dx + dy * dy;
                if (dist2 >= r * r) return false;
                float dist = MathF.Sqrt(dist2);
                if (dist > 0f) normal = new Vector2(dx / dist, dy / dist);
                return true;
            }

            // One box, one circle.
            bool circleIsA = a.isCircle;
            Shape circle = circleIsA ? a : b;
            Shape box = circleIsA ? b : a;
            float qx = MathF.Min(MathF.Max(circle.center.x, box.center.x - box.halfX), box.center.x + box.halfX);
            float qy = MathF.Min(MathF.Max(circle.center.y, box.center.y - box.halfY), box.center.y + box.halfY);
            float ex = circle.center.x - qx, ey = circle.center.y - qy;
            float e2 = ex * ex + ey * ey;
            if (e2 >= circle.radius * circle.radius) return false;
            Vector2 boxToCircle;
            if (e2 > 0f)
            {
                float e = MathF.Sqrt(e2);
                boxToCircle = new Vector2(ex / e, ey / e);
            }
            else
            {
                float cx = circle.center.x - box.center.x, cy = circle.center.y - box.center.y;
                if (box.halfX - MathF.Abs(cx) < box.halfY - MathF.Abs(cy)) boxToCircle = new Vector2(cx < 0f ? -1f : 1f, 0f);
                else boxToCircle = new Vector2(0f, cy < 0f ? -1f : 1f);
            }
            normal = circleIsA ? boxToCircle : new Vector2(-boxToCircle.x, -boxToCircle.y);
            return true;
        }

        private class Entry
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Shape shape;
            public int layer;
        }

        private static long Key(Collider2D a, Collider2D b)
        {
            int ia = a.Id, ib = b.Id;
            return ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
        }

        // One fixed step: move the bodies, then send the trigger and collision messages.
        internal static void EngineStep(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!body || !body.gameObject.activeInHierarchy) continue;
                body.Step(dt);
                DistanceJoint2D joint = body.GetComponent<DistanceJoint2D>();
                if (joint && joint.enabled) joint.Constrain(body);
            }

            List<Entry> withBody = new List<Entry>();
            List<Entry> withoutBody = new List<Entry>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!Usable(c)) continue;
                Entry e = new Entry();
                e.collider = c;
                e.body = c.attachedRigidbody;
                e.shape = c.WorldShape();
                e.layer = c.gameObject.layer & 31;
                (e.body ? withBody : withoutBody).Add(e);
            }
            List<Entry> all = new List<Entry>(withBody);
            all.AddRange(withoutBody);

            Dictionary<long, Pair> newTriggers = new Dictionary<long, Pair>();
            Dictionary<long, Pair> newSolids = new Dictionary<long, Pair>();
            List<Action> messages = new List<Action>();

            for (int i = 0; i < withBody.Count; i++)
            {
                Entry a = all[i];
                for (int j = i + 1; j < all.Count; j++)
                {
                    Entry b = all[j];
                    if (b.body && ReferenceEquals(a.body, b.body)) continue;
                    if (ignoredLayers[a.layer, b.layer]) continue;
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    if (!trigger && a.body.isKinematic && (!b.body || b.body.isKinematic)) continue;
                    Vector2 normal;
                    if (!Overlap(a.shape, b.shape, out normal)) continue;

                    long key = Key(a.collider, b.collider);
                    Pair pair = new Pair { a = a.collider, b = b.collider };
                    if (trigger)
                    {
                        newTriggers[key] = pair;
                        string name = triggerPairs.ContainsKey(key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                        AddTriggerMessages(messages, name, a.collider, b.collider);
                    }
                    else
                    {
                        newSolids[key] = pair;
                        // Only OnCollisionEnter2D is ever sent, on the first step that a solid
                        // pair overlaps. Unity also sends OnCollisionStay2D while contact lasts
                        // and OnCollisionExit2D when it ends; this stub sends neither.
                        if (!solidPairs.ContainsKey(key))
                        {
                            Collider2D ca = a.collider, cb = b.collider;
                            Rigidbody2D ba = a.body, bb = b.body;
                            Vector2 n = normal;
                            messages.Add(() => SendCollision(ca, cb, bb, n));
                            messages.Add(() => SendCollision(cb, ca, ba, new Vector2(-n.x, -n.y)));
                        }
                    }
                }
            }

            foreach (KeyValuePair<long, Pair> old in triggerPairs)
            {
                if (newTriggers.ContainsKey(old.Key)) continue;
                if (old.Value.a && old.Value.b)
                    AddTriggerMessages(messages, "OnTriggerExit2D", old.Value.a, old.Value.b);
            }
            triggerPairs = newTriggers;
            solidPairs = newSolids;

            foreach (Action message in messages) message();
        }

        private static void AddTriggerMessages(List<Action> messages, string name, Collider2D a, Collider2D b)
        {
            messages.Add(() => SendTo(a, name, b));
            messages.Add(() => SendTo(b, name, a));
        }

        // To the collider's object and, when different, to its body's object (as Unity does).
        private static void SendTo(Collider2D self, string name, object argument)
        {
            if (!self) return;
            GameObject own = self.gameObject;
            Rigidbody2D body = self.attachedRigidbody;
            if (own) own.SendMessage(name, argument, SendMessageOptions.DontRequireReceiver);
            if (body && body.gameObject && body.gameObject != own)
                body.gameObject.SendMessage(name, argument, SendMessageOptions.DontRequireReceiver);
        }

        private static void SendCollision(Collider2D self, Collider2D other, Rigidbody2D otherBody, Vector2 normal)
        {
            if (!self || !other) return;
            Collision2D collision = new Collision2D();
            collision.gameObject = otherBody ? otherBody.gameObject : other.gameObject;
            ContactPoint2D contact = new ContactPoint2D();
            contact.normal = normal;
            collision.contacts = new ContactPoint2D[] { contact };
            SendTo(self, "OnCollisionEnter2D", collision);
        }
    }
}
