// Stand-in for DOTween's shortcut extensions (DG.Tweening: DOMove, DOScale, DOPunch*, DOPath; DOTween46: DOAnchorPos, DOFade),
// written from the scripts' calls only. Start values are read when the tween starts playing (after its delay).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }

        static Tweener Make(object target, float duration, Action begin, Action<float> apply)
        {
            return DOTween.Add(new Tweener(target, duration, begin, apply));
        }

        /// <summary>Moves the world position.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.position, e => target.position = Lerp(from, endValue, e));
        }

        /// <summary>Scales localScale.</summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localScale, e => target.localScale = Lerp(from, endValue, e));
        }

        // Punch shape over the (eased) time e in 0..1: 'vibrato' half swings whose size falls to 0 at the end;
        // swings past the start are scaled by 'elasticity'.
        static float Punch(float e, int vibrato, float elasticity)
        {
            float w = (float)Math.Sin(e * vibrato * Math.PI);
            if (w < 0) w *= elasticity;
            return w * (1f - e);
        }

        /// <summary>Shakes localPosition by 'punch' and comes back to the start.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity = 1)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localPosition,
                e => target.localPosition = from + punch * Punch(e, vibrato, elasticity));
        }

        /// <summary>Shakes localScale by 'punch' and comes back to the start.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localScale,
                e => target.localScale = from + punch * Punch(e, vibrato, elasticity));
        }

        /// <summary>Shakes the local rotation by 'punch' (Euler degrees) and comes back to the start.</summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Quaternion from = Quaternion.identity;
            return Make(target, duration, () => from = target.localRotation, e =>
            {
                Vector3 r = punch * Punch(e, vibrato, elasticity);
                target.localRotation = from * Quaternion.Euler(r.x, r.y, r.z);
            });
        }

        /// <summary>Moves the world position along the waypoints (from the current position) in straight segments,
        /// at an even speed.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            Vector3[] pts = null;
            float[] lengths = null;
            float total = 0f;
            return Make(target, duration, () =>
            {
                pts = new Vector3[path.Length + 1];
                pts[0] = target.position;
                Array.Copy(path, 0, pts, 1, path.Length);
                lengths = new float[pts.Length - 1];
                total = 0f;
                for (int i = 0; i < lengths.Length; i++) { lengths[i] = (pts[i + 1] - pts[i]).magnitude; total += lengths[i]; }
            }, e =>
            {
                float d = e * total;
                for (int i = 0; i < lengths.Length; i++)
                {
                    if (d <= lengths[i] || i == lengths.Length - 1)
                    {
                        target.position = lengths[i] <= 0f ? pts[i + 1] : Lerp(pts[i], pts[i + 1], Math.Min(1f, d / lengths[i]));
                        return;
                    }
                    d -= lengths[i];
                }
            });
        }

        /// <summary>Moves anchoredPosition.</summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = Vector2.zero;
            return Make(target, duration, () => from = target.anchoredPosition, e => target.anchoredPosition = from + (endValue - from) * e);
        }

        /// <summary>Fades the image colour's alpha.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.color.a, e =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * e;
                target.color = c;
            });
        }
    }
}
