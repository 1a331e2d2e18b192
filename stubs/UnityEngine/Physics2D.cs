// Stand-in for Unity's UnityEngine.Physics2D and Collider2D (the engine is not here): no physics; OverlapPoint finds a live Collider2D whose box (1x1 world units times the object's scale, around its position) holds the point.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        private static List<Collider2D> colliders = new List<Collider2D>();

        internal override void OnAttached()
        {
            colliders.Add(this);
        }

        internal static void Reset()
        {
            colliders = new List<Collider2D>();
        }

        internal static Collider2D At(Vector2 point)
        {
            colliders.RemoveAll(c => c.destroyed);
            for (int i = colliders.Count - 1; i >= 0; i--)
            {
                Collider2D c = colliders[i];
                if (!c.enabled || c.owner == null || !c.owner.activeInHierarchy)
                {
                    continue;
                }
                Vector3 p = c.transform.position;
                Vector3 s = c.transform.lossyScale;
                if (Math.Abs(point.x - p.x) <= Math.Abs(s.x) / 2f && Math.Abs(point.y - p.y) <= Math.Abs(s.y) / 2f)
                {
                    return c;
                }
            }
            return null;
        }
    }

    public class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Collider2D.At(point);
        }
    }
}
