// Stand-in for the Unity engine (UnityEngine): 2D colliders and a plain trigger pass (no body simulation).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        // World box: position + offset, both offset and size scaled by |lossyScale|.
        public override Bounds bounds
        {
            get
            {
                Vector3 p = transform.position, s = transform.lossyScale;
                float sx = Mathf.Abs(s.x), sy = Mathf.Abs(s.y);
                return new Bounds(new Vector3(p.x + offset.x * sx, p.y + offset.y * sy, p.z), new Vector3(size.x * sx, size.y * sy, 0f));
            }
        }
    }

    public class Rigidbody2D : Component { }

    public static class Physics2D
    {
        static HashSet<(int, int)> _ignored = new HashSet<(int, int)>();
        static HashSet<(int, int)> _touching = new HashSet<(int, int)>();

        static (int, int) Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
                _ignored.Add(Key(collider1, collider2));
            else
                _ignored.Remove(Key(collider1, collider2));
        }

        internal static void ResetForHost()
        {
            _ignored.Clear();
            _touching.Clear();
        }

        // After each fixed step: enabled boxes on active scene objects, one of the two objects with a
        // Rigidbody2D, not ignored; a pair that begins to overlap sends OnTriggerEnter2D(other) to both.
        internal static void TriggerPass()
        {
            List<BoxCollider2D> boxes = new List<BoxCollider2D>();
            foreach (BoxCollider2D c in UnityHost.ActiveComponents<BoxCollider2D>())
                if (c.enabled)
                    boxes.Add(c);
            // A collider that was disabled or deactivated loses its IgnoreCollision state, as in Unity.
            HashSet<int> present = new HashSet<int>();
            foreach (BoxCollider2D c in boxes)
                present.Add(c.GetInstanceID());
            _ignored.RemoveWhere(k => !present.Contains(k.Item1) || !present.Contains(k.Item2));

            HashSet<(int, int)> touching = new HashSet<(int, int)>();
            List<BoxCollider2D[]> entered = new List<BoxCollider2D[]>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.gameObject == b.gameObject)
                        continue;
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)
                        continue;
                    (int, int) key = Key(a, b);
                    if (_ignored.Contains(key))
                        continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    if (Mathf.Abs(ba.center.x - bb.center.x) >= ba.extents.x + bb.extents.x
                        || Mathf.Abs(ba.center.y - bb.center.y) >= ba.extents.y + bb.extents.y)
                        continue;
                    // Every overlapping pair is treated as a trigger, with no isTrigger check, and
                    // only the start of an overlap is reported. Unity sends trigger messages only
                    // when one collider is a trigger, sends OnCollisionEnter2D otherwise, and also
                    // sends Stay and Exit messages.
                    touching.Add(key);
                    if (!_touching.Contains(key))
                        entered.Add(new BoxCollider2D[] { a, b });
                }
            }
            _touching = touching;

            foreach (BoxCollider2D[] pair in entered)
            {
                pair[0].gameObject.SendMessage("OnTriggerEnter2D", pair[1]);
                pair[1].gameObject.SendMessage("OnTriggerEnter2D", pair[0]);
            }
        }
    }
}
