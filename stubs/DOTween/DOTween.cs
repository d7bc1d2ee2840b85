// Replacement for DOTween: tweens advance on the engine's frame clock, end exactly on their
// target and then run OnComplete; delayed calls survive scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutBack, InBack, InCubic }
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Action begin;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool killed, started;

        static float Eval(Ease e, float t)
        {
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.InCubic: return t * t * t;
                default: return -t * (t - 2);
            }
        }
        internal void Step(float dt)
        {
            if (!started) { started = true; begin?.Invoke(); }
            elapsed += dt;
            while (true)
            {
                bool back = loopType == LoopType.Yoyo && loopsDone % 2 == 1;
                float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
                float v = t >= 1 ? 1 : Eval(ease, t);
                apply?.Invoke(back ? 1 - v : v);
                if (t < 1) return;
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops) { killed = true; onComplete?.Invoke(); return; }
                elapsed -= duration;
                if (duration <= 0) return;
            }
        }
    }
    public class Tweener : Tween { }
    public delegate void TweenCallback();

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType type) where T : Tween { t.loops = loops; t.loopType = type; return t; }
        /// <summary>
        /// Here the action is added to any earlier one, so both run; DOTween's own OnComplete
        /// replaces the callback set before.
        /// </summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete += action; return t; }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }
        /// <summary>Called by the engine once a frame.</summary>
        public static void Step(float dt)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (t.killed || (t.target is object && !t.target)) { tweens.Remove(t); continue; }
                t.Step(dt);
                if (t.killed) tweens.Remove(t);
            }
        }

        internal static Tweener To(UnityEngine.Object target, Func<Vector3> from, Action<Vector3> set, Vector3 to, float duration)
        {
            Vector3 start = Vector3.zero;
            var t = new Tweener { target = target, duration = duration };
            t.begin = () => start = from();
            t.apply = v => set(Vector3.LerpUnclamped(start, to, v));
            return Add(t);
        }
        internal static Tweener To(UnityEngine.Object target, Func<float> from, Action<float> set, float to, float duration)
        {
            float start = 0;
            var t = new Tweener { target = target, duration = duration };
            t.begin = () => start = from();
            t.apply = v => set(start + (to - start) * v);
            return Add(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 to, float duration) { return DOTween.To(t, () => t.localScale, v => t.localScale = v, to, duration); }
        public static Tweener DOScale(this Transform t, float to, float duration) { return t.DOScale(new Vector3(to, to, to), duration); }
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration) { return DOTween.To(t, () => t.localPosition, v => t.localPosition = v, to, duration); }
        public static Tweener DOLocalMoveX(this Transform t, float to, float duration) { return Axis(t, 0, true, to, duration); }
        public static Tweener DOLocalMoveY(this Transform t, float to, float duration) { return Axis(t, 1, true, to, duration); }
        public static Tweener DOMoveX(this Transform t, float to, float duration) { return Axis(t, 0, false, to, duration); }
        public static Tweener DOMoveY(this Transform t, float to, float duration) { return Axis(t, 1, false, to, duration); }

        /// <summary>Moves one axis only: the others keep their value at each step.</summary>
        static Tweener Axis(Transform t, int axis, bool local, float to, float duration)
        {
            return DOTween.To(t, () => { Vector3 p = local ? t.localPosition : t.position; return axis == 0 ? p.x : p.y; }, a =>
            {
                Vector3 p = local ? t.localPosition : t.position;
                if (axis == 0) p.x = a; else p.y = a;
                if (local) t.localPosition = p; else t.position = p;
            }, to, duration);
        }

        public static Tweener DOFade(this Image image, float to, float duration)
        {
            return DOTween.To(image, () => image.color.a, a => { Color c = image.color; c.a = a; image.color = c; }, to, duration);
        }
        public static Tweener DOFade(this CanvasGroup group, float to, float duration)
        {
            return DOTween.To(group, () => group.alpha, a => group.alpha = a, to, duration);
        }
    }

    public static class DOVirtual
    {
        /// <summary>Runs the callback after the delay; an OnComplete added to it runs right after.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            // ignoreTimeScale is ignored here, so the delay runs on whatever dt DOTween.Step
            // receives; DOTween's DelayedCall counts unscaled time when it is true.
            var t = new Tween { duration = delay, ease = Ease.Linear };
            t.onComplete = callback;
            return DOTween.Add(t);
        }
    }
}

namespace DG.Tweening.Core { public class TweenerCore<T1, T2, TPlugOptions> : Tweener { } }
namespace DG.Tweening.Plugins.Options { public struct VectorOptions { } }
namespace DG.Tweening.Plugins.Core.PathCore { public class Path { } }
