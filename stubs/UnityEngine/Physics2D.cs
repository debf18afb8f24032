// Stand-in for the Unity engine: 2D physics hit tests (Collider2D, BoxCollider2D, Physics2D, RaycastHit2D).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual bool Contains(Vector2 p) { return false; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset = Vector2.zero;

        internal override bool Contains(Vector2 p)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position;
            float cx = c.x + offset.x * s.x, cy = c.y + offset.y * s.y;
            float hw = Mathf.Abs(size.x * s.x) / 2f, hh = Mathf.Abs(size.y * s.y) / 2f;
            return p.x >= cx - hw && p.x <= cx + hw && p.y >= cy - hh && p.y <= cy + hh;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return (object)collider == null ? null : collider.transform; } }
        public Vector2 point { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return (object)hit.collider != null; }
    }

    public static class Physics2D
    {
        // The active collider holding the point; the last created wins.
        public static Collider2D OverlapPoint(Vector2 point)
        {
            for (int i = Host.components.Count - 1; i >= 0; i--)
            {
                Collider2D c = Host.components[i] as Collider2D;
                if ((object)c != null && c.isActiveAndEnabled && c.Contains(point)) return c;
            }
            return null;
        }

        // Hits the collider that holds the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            hit.collider = OverlapPoint(origin);
            hit.point = origin;
            return hit;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction); }
    }
}
