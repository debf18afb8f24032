// Stand-in for DOTween (DG.Tweening): DOTween, DOVirtual and the settings extensions, written from the scripts' calls only.
// Running tweens advance on UnityEngine.Host.Tick(dt); all are dropped on UnityEngine.Host.Resetting.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        // Root tweens (not nested in a sequence), in creation order.
        static readonly List<Tween> running = new List<Tween>();

        static DOTween()
        {
            Host.Tick += Update;
            Host.Resetting += () => running.Clear();
        }

        internal static T Add<T>(T t) where T : Tween
        {
            running.Add(t);
            return t;
        }

        internal static void Detach(Tween t)
        {
            running.Remove(t);
        }

        static void Update(float dt)
        {
            Tween[] now = running.ToArray(); // tweens made during this update start next frame
            foreach (Tween t in now)
            {
                if (t.killed || t.paused || !running.Contains(t)) continue;
                if (t.TargetGone()) { t.killed = true; running.Remove(t); continue; }
                t.elapsed += dt;
                t.Goto(t.elapsed);
                if (t.killed) { running.Remove(t); continue; }
                if (t.elapsed >= t.FullDuration - Tween.Epsilon)
                {
                    running.Remove(t);
                    t.completed = true;
                    if (t.onComplete != null) t.onComplete();
                }
            }
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        static bool Matches(Tween t, object targetOrId)
        {
            return (t.id != null && t.id.Equals(targetOrId)) || (t.target != null && ReferenceEquals(t.target, targetOrId));
        }

        /// <summary>Pauses the running tweens with that id or target.</summary>
        public static void Pause(object targetOrId)
        {
            foreach (Tween t in running)
                if (Matches(t, targetOrId)) t.paused = true;
        }

        public static void PauseAll()
        {
            foreach (Tween t in running) t.paused = true;
        }

        // Every live tween (roots and the unfinished tweens nested in them), paused ones too.
        static void Collect(Tween t, List<Tween> into)
        {
            if (t.killed || t.completed) return;
            into.Add(t);
            Sequence s = t as Sequence;
            if (s != null)
                foreach (KeyValuePair<float, Tween> p in s.items) Collect(p.Value, into);
        }

        static List<Tween> Live()
        {
            List<Tween> all = new List<Tween>();
            foreach (Tween t in running) Collect(t, all);
            return all;
        }

        public static bool IsTweening(object targetOrId)
        {
            foreach (Tween t in Live())
                if (Matches(t, targetOrId)) return true;
            return false;
        }

        public static List<Tween> TweensByTarget(object target)
        {
            List<Tween> list = new List<Tween>();
            foreach (Tween t in Live())
                if (t.target != null && ReferenceEquals(t.target, target)) list.Add(t);
            return list;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls onVirtualUpdate each frame with the value eased from 'from' to 'to' (a 0-second tween calls it once with 'to').</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return DOTween.Add(new Tweener(null, duration, null, e => onVirtualUpdate(from + (to - from) * e)));
        }
    }

    /// <summary>Fluent settings; each returns the same tween with its own type (null-safe, as DOTween is).</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null) t.delay = delay;
            return t;
        }

        // The scripts pass a positive count (no infinite loops).
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null) t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null) { t.loops = loops; t.loopType = loopType; }
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null) t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && t != null) s.Add(s.LoopDuration, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null && t != null) s.Add(atPosition, t);
            return s;
        }
    }
}
