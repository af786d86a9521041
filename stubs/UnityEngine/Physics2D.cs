// Stand-in for Unity's 2D physics (UnityEngine.Rigidbody2D, Collider2D, Physics2D, ...); bodies are not simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    /// <summary>
    /// Nothing moves the body: velocity, gravityScale and drag are stored but never applied, unlike
    /// Unity's simulated bodies.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public bool simulated = true;

        public Vector2 position
        {
            get { return transform.position; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (simulated && !isKinematic)
            {
                velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
            }
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            // The position is ignored, so no torque or angular velocity results, unlike Unity.
            AddForce(force, mode);
        }

        public void MovePosition(Vector2 target)
        {
            // Sets the transform at once, whereas Unity moves the body during the next physics
            // step.
            transform.position = new Vector3(target.x, target.y, transform.position.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        [NonSerialized]
        internal List<Collider2D> contacts = new List<Collider2D>();

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>
        /// The enabled colliders of other objects that the host reported in contact, or whose world shapes touch or overlap this one.
        /// </summary>
        public int GetContacts(Collider2D[] results)
        {
            int n = 0;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (n < results.Length && c.enabled && c.gameObject != gameObject && (contacts.Contains(c) || Reaches(c) || c.Reaches(this)))
                {
                    results[n++] = c;
                }
            }
            return n;
        }

        /// <summary>
        /// Whether a corner of the other's outline lies in this shape or one of its edges meets this shape's outline.
        /// </summary>
        private bool Reaches(Collider2D other)
        {
            foreach (Vector2[] path in other.WorldPaths())
            {
                for (int i = 0; i < path.Length; i++)
                {
                    Vector2 e = path[(i + 1) % path.Length] - path[i];
                    if (Contains(path[i]) || Cast(path[i], e.normalized, out float t, out _) && t <= e.magnitude + 1e-4f)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal virtual List<Vector2[]> WorldPaths()
        {
            return new List<Vector2[]>();
        }

        internal virtual bool Contains(Vector2 p)
        {
            bool inside = false;
            foreach (Vector2[] path in WorldPaths())
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    if ((path[i].y > p.y) != (path[j].y > p.y)
                        && p.x < (path[j].x - path[i].x) * (p.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        internal virtual bool Cast(Vector2 o, Vector2 d, out float t, out Vector2 normal)
        {
            t = float.PositiveInfinity;
            normal = Vector2.zero;
            foreach (Vector2[] path in WorldPaths())
            {
                for (int i = 0; i < path.Length; i++)
                {
                    Vector2 a = path[i];
                    Vector2 e = path[(i + 1) % path.Length] - a;
                    float denom = Cross(d, e);
                    if (Math.Abs(denom) < 1e-9f)
                    {
                        continue;
                    }
                    Vector2 w = a - o;
                    float s = Cross(w, e) / denom;
                    float u = Cross(w, d) / denom;
                    if (s >= 0f && u >= 0f && u <= 1f && s < t)
                    {
                        t = s;
                        normal = new Vector2(e.y, -e.x).normalized;
                        if (Vector2.Dot(normal, d) > 0f)
                        {
                            normal = -normal;
                        }
                    }
                }
            }
            return t < float.PositiveInfinity;
        }

        private static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override List<Vector2[]> WorldPaths()
        {
            float hx = size.x / 2f;
            float hy = size.y / 2f;
            Vector2[] corners = { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) };
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = transform.TransformPoint(corners[i] + offset);
            }
            return new List<Vector2[]> { corners };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        private List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };

        public Vector2[] points
        {
            get { return GetPath(0); }
            set
            {
                paths.Clear();
                paths.Add((Vector2[])value.Clone());
            }
        }

        public int pathCount
        {
            get { return paths.Count; }
            set
            {
                while (paths.Count < value)
                {
                    paths.Add(new Vector2[0]);
                }
                paths.RemoveRange(value, paths.Count - value);
            }
        }

        public Vector2[] GetPath(int index)
        {
            return (Vector2[])paths[index].Clone();
        }

        public void SetPath(int index, Vector2[] path)
        {
            paths[index] = (Vector2[])path.Clone();
        }

        internal override List<Vector2[]> WorldPaths()
        {
            List<Vector2[]> world = new List<Vector2[]>();
            foreach (Vector2[] path in paths)
            {
                world.Add(Array.ConvertAll(path, p => (Vector2)transform.TransformPoint(p + offset)));
            }
            return world;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        private Vector2 Center
        {
            get { return transform.TransformPoint(offset); }
        }

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal override bool Contains(Vector2 p)
        {
            return (p - Center).sqrMagnitude < WorldRadius * WorldRadius;
        }

        internal override List<Vector2[]> WorldPaths()
        {
            Vector2[] outline = new Vector2[32];
            for (int i = 0; i < outline.Length; i++)
            {
                float a = 2f * (float)Math.PI * i / outline.Length;
                outline[i] = Center + WorldRadius * new Vector2((float)Math.Cos(a), (float)Math.Sin(a));
            }
            return new List<Vector2[]> { outline };
        }

        internal override bool Cast(Vector2 o, Vector2 d, out float t, out Vector2 normal)
        {
            Vector2 c = Center;
            float r = WorldRadius;
            Vector2 f = o - c;
            float b = Vector2.Dot(f, d);
            float disc = b * b - (f.sqrMagnitude - r * r);
            t = disc < 0f ? -1f : -b - (float)Math.Sqrt(disc);
            if (t < 0f && disc >= 0f)
            {
                t = -b + (float)Math.Sqrt(disc);
            }
            normal = t >= 0f ? (o + d * t - c).normalized : Vector2.zero;
            return t >= 0f;
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Vector2 relativeVelocity;
    }

    /// <summary>
    /// Applies no force and only holds the magnitude, whereas Unity pushes the bodies inside its
    /// area.
    /// </summary>
    public class PointEffector2D : Behaviour
    {
        public float forceMagnitude;
    }

    /// <summary>
    /// Only holds the body, and no joint constraint is applied, unlike Unity.
    /// </summary>
    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 2;
        public static bool queriesHitTriggers = true;
        // The game's rays start on or inside their own colliders (pipes, lasers), so its project setting is off.
        public static bool queriesStartInColliders = false;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                Rigidbody2D rb = c.attachedRigidbody;
                if (c.gameObject.layer == IgnoreRaycastLayer || !c.enabled || (c.isTrigger && !queriesHitTriggers) || (rb != null && !rb.simulated))
                {
                    continue;
                }
                float t;
                Vector2 n;
                if (c.Contains(origin))
                {
                    if (!queriesStartInColliders)
                    {
                        continue;
                    }
                    t = 0f;
                    n = -d;
                }
                else if (!c.Cast(origin, d, out t, out n))
                {
                    continue;
                }
                if (t <= distance && (best.collider == null || t < best.distance))
                {
                    best = new RaycastHit2D { collider = c, point = origin + d * t, normal = n, distance = t };
                }
            }
            return best;
        }
    }

    public static partial class Engine
    {
        public static void ReportContact(Collider2D a, Collider2D b, bool exit = false)
        {
            if (exit)
            {
                a.contacts.Remove(b);
                b.contacts.Remove(a);
            }
            else
            {
                if (!a.contacts.Contains(b))
                {
                    a.contacts.Add(b);
                }
                if (!b.contacts.Contains(a))
                {
                    b.contacts.Add(a);
                }
            }
            bool trigger = a.isTrigger || b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + (exit ? "Exit2D" : "Enter2D");
            SendContact(a, b, message, trigger);
            SendContact(b, a, message, trigger);
        }

        private static void SendContact(Collider2D self, Collider2D other, string message, bool trigger)
        {
            object arg = trigger ? other : new Collision2D { collider = other, relativeVelocity = VelocityOf(other) - VelocityOf(self) };
            self.gameObject.SendMessage(message, arg);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject)
            {
                rb.gameObject.SendMessage(message, arg);
            }
        }

        private static Vector2 VelocityOf(Collider2D c)
        {
            Rigidbody2D rb = c.attachedRigidbody;
            return rb != null ? rb.velocity : Vector2.zero;
        }
    }
}
