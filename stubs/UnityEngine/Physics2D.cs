// Stand-in for the Unity engine: 2D physics hit tests (Collider2D, BoxCollider2D, Physics2D, RaycastHit2D).
namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        // The box (size scaled by lossyScale, centred on the position) holds the point.
        internal bool Contains(Vector2 p)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position;
            float hw = Mathf.Abs(size.x * s.x) / 2f, hh = Mathf.Abs(size.y * s.y) / 2f;
            return p.x >= c.x - hw && p.x <= c.x + hw && p.y >= c.y - hh && p.y <= c.y + hh;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        // Hits the active box collider that holds the origin; the last created wins.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            for (int i = Host.components.Count - 1; i >= 0 && (object)hit.collider == null; i--)
            {
                BoxCollider2D c = Host.components[i] as BoxCollider2D;
                if ((object)c != null && c.isActiveAndEnabled && c.Contains(origin)) hit.collider = c;
            }
            return hit;
        }
    }
}
