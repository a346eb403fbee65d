// Stand-in for Unity's 2D physics: box and capsule colliders as axis-aligned boxes, and the trigger
// messages (OnTriggerEnter2D, OnTriggerStay2D, OnTriggerExit2D) sent on each fixed step.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        internal virtual Vector2 Size => Vector2.zero;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 size = new Vector3(Mathf.Abs(Size.x * scale.x), Mathf.Abs(Size.y * scale.y), 0f);
                return new Bounds(transform.TransformPoint(offset), size);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Size => size;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Size => size;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear() => s_Touching.Clear();

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        internal static void Step()
        {
            var colliders = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled) colliders.Add(c);
            var boxes = colliders.ConvertAll(c => c.bounds);

            var touching = new HashSet<(Collider2D, Collider2D)>();
            var messages = new List<(string, Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].gameObject == colliders[j].gameObject || !Overlap(boxes[i], boxes[j])) continue;
                    var pair = (colliders[i], colliders[j]);
                    touching.Add(pair);
                    messages.Add((s_Touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair.Item1, pair.Item2));
                }
            }
            foreach (var pair in s_Touching)
                if (!touching.Contains(pair) && pair.Item1 && pair.Item2)
                    messages.Add(("OnTriggerExit2D", pair.Item1, pair.Item2));
            s_Touching = touching;

            foreach (var (message, a, b) in messages)
            {
                Tell(a, message, b);
                Tell(b, message, a);
            }
        }

        static void Tell(Collider2D target, string message, Collider2D other)
        {
            if (!target || !other) return;
            foreach (Component c in target.gameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled) Engine.Send(mb, message, other);
        }
    }
}
