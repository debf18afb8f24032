// Stand-in for DOTween (DG.Tweening): the tween types, callbacks and enums, written from the scripts' calls only.
// Tweens advance on UnityEngine.Host.Tick (see DOTween.cs); values are set every frame from the elapsed time.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { Linear, InSine, OutQuad, InOutBack }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear }
    public enum PathMode { Sidescroller2D }

    /// <summary>Base of every tween. Time runs from 0 (creation) through the delay, then loops of LoopDuration.</summary>
    public abstract class Tween
    {
        internal object target;
        internal object id;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;    // DOTween's default ease
        internal TweenCallback onComplete;
        internal bool paused, killed, started, completed;
        internal float elapsed;
        // Frame times are sums of 1/60 in float: a tween of N frames' length ends on frame N, not N+1.
        internal const float Epsilon = 1e-4f;

        internal abstract float LoopDuration { get; }
        internal float FullDuration { get { return delay + LoopDuration * loops; } }

        internal abstract bool TargetGone();
        /// <summary>Captures the start values; called when the tween first plays (after its delay).</summary>
        internal abstract void Begin();
        /// <summary>Sets the values for a time inside one loop (0..LoopDuration).</summary>
        internal abstract void RenderAt(float loopTime);

        /// <summary>Moves the tween to 'time' seconds since its start (delay included).</summary>
        internal void Goto(float time)
        {
            if (time < delay) return;
            if (!started) { started = true; Begin(); }
            float d = LoopDuration;
            float local = time - delay;
            int loop;
            float inLoop;
            if (d <= 0f) { loop = loops - 1; inLoop = 0f; }
            else if (local >= d * loops - Epsilon) { loop = loops - 1; inLoop = d; }
            else { loop = (int)(local / d); inLoop = local - loop * d; }
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            RenderAt(backwards ? d - inLoop : inLoop);
        }

        internal static bool Gone(object o)
        {
            UnityEngine.Object uo = o as UnityEngine.Object;
            return (object)uo != null && uo == null; // a destroyed engine object compares equal to null
        }
    }

    /// <summary>A tween of one value: start captured at Begin, the eased fraction applied each frame.</summary>
    public class Tweener : Tween
    {
        internal float duration;
        internal Action begin;
        internal Action<float> apply;

        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override float LoopDuration { get { return duration; } }
        internal override bool TargetGone() { return Gone(target); }
        internal override void Begin() { if (begin != null) begin(); }
        internal override void RenderAt(float loopTime)
        {
            float f = duration <= 0f ? 1f : Math.Min(1f, Math.Max(0f, loopTime / duration));
            apply(EaseCurve.Evaluate(ease, f));
        }
    }

    /// <summary>A timeline of nested tweens (Append puts one after the end, Insert at a position).</summary>
    public class Sequence : Tween
    {
        internal readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        internal Sequence() { }

        internal override float LoopDuration
        {
            get
            {
                float d = 0f;
                foreach (KeyValuePair<float, Tween> p in items) d = Math.Max(d, p.Key + p.Value.FullDuration);
                return d;
            }
        }

        internal override bool TargetGone()
        {
            foreach (KeyValuePair<float, Tween> p in items)
                if (p.Value.TargetGone()) return true;
            return false;
        }

        internal override void Begin() { }

        internal override void RenderAt(float loopTime)
        {
            foreach (KeyValuePair<float, Tween> p in items)
            {
                Tween t = p.Value;
                float ct = loopTime - p.Key;
                if (ct < 0f || t.killed) continue;
                if (t.TargetGone()) { t.killed = true; killed = true; continue; }
                t.Goto(ct);
                if (!t.completed && ct >= t.FullDuration - Epsilon)
                {
                    t.completed = true;
                    if (t.onComplete != null) t.onComplete();
                }
            }
        }

        internal void Add(float atPosition, Tween t)
        {
            DOTween.Detach(t);
            items.Add(new KeyValuePair<float, Tween>(atPosition, t));
        }
    }

    /// <summary>The ease curves the scripts name, and OutQuad, the default of a tween they don't ease.</summary>
    internal static class EaseCurve
    {
        const float Back = 1.70158f;

        internal static float Evaluate(Ease e, float x)
        {
            switch (e)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1f - (float)Math.Cos(x * Math.PI / 2);
                case Ease.InOutBack:
                    {
                        float s = Back * 1.525f;
                        return x < 0.5f
                            ? (2 * x) * (2 * x) * ((s + 1) * 2 * x - s) / 2
                            : ((2 * x - 2) * (2 * x - 2) * ((s + 1) * (x * 2 - 2) + s) + 2) / 2;
                    }
                default: return 1 - (1 - x) * (1 - x); // OutQuad
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Only imported by a script (PetPanelScroll); nothing in it is used.</summary>
    public struct VectorOptions { }
}
