// Stand-in for Unity's 2D physics (engine; not rebuilt): trigger entry between boxes, checked once a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Physics2D
    {
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Reset() => touching.Clear();

        // Boxes of active, enabled colliders, one at least on a body, that began to overlap since the last frame send OnTriggerEnter2D to both objects.
        internal static void Simulate()
        {
            var boxes = new List<BoxCollider2D>();
            foreach (GameObject go in PlayerLoop.LiveObjects)
                if (go.activeProcessed)
                    foreach (Component c in go.components)
                        if (c is BoxCollider2D box && box.enabled_ && !box.destroyed) boxes.Add(box);

            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var entered = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Rigidbody2D a = Body(boxes[i]), b = Body(boxes[j]);
                    // As in Unity: a trigger needs a body, and colliders of one body never meet.
                    if ((a == null && b == null) || a == b || !Overlap(boxes[i], boxes[j])) continue;
                    var pair = (boxes[i], boxes[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair)) entered.Add(pair);
                }
            touching = now;

            foreach (var (a, b) in entered)
            {
                Send(a, b);
                Send(b, a);
            }
        }

        private static Rigidbody2D Body(BoxCollider2D box)
        {
            for (Transform t = box.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
            return null;
        }

        private static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Bounds x = a.bounds, y = b.bounds;
            return Mathf.Abs(x.center.x - y.center.x) * 2f < x.size.x + y.size.x
                && Mathf.Abs(x.center.y - y.center.y) * 2f < x.size.y + y.size.y;
        }

        private static void Send(BoxCollider2D to, BoxCollider2D other)
        {
            if (to.destroyed || !to.gameObject_.activeProcessed) return;
            foreach (Component c in to.gameObject_.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) PlayerLoop.Call(mb, "OnTriggerEnter2D", typeof(Collider2D), other);
        }
    }
}
