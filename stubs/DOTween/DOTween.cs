// Stand-in for the tween library, written for this project from the calls in src/ (only what they use).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only these six eases. The real DOTween Ease enum has many more, such as
    /// Linear, the sine, cubic and elastic eases, and code that uses them will not compile against
    /// this stub.
    /// </summary>
    public enum Ease { InQuad, OutQuad, InOutQuad, InQuart, OutBack, InBack }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    public class Tween
    {
        public object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal Func<Action<float>> begin; // reads the start value, returns apply(eased t)
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool killed;

        internal Tween(float duration, Func<Action<float>> begin) { this.duration = duration; this.begin = begin; }

        // Advances by dt; true when the tween has reached its end.
        internal bool Step(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return false;
            if (apply == null) apply = begin();
            float t = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
            apply(DOTween.Evaluate(ease, t));
            return t >= 1f;
        }
    }

    /// <summary>
    /// In this stub a Tweener supports only target, delay, ease and OnComplete through the
    /// extensions below. The real Tweener also offers loops, pausing, ChangeEndValue and other
    /// settings.
    /// </summary>
    public sealed class Tweener : Tween
    {
        internal Tweener(float duration, Func<Action<float>> begin) : base(duration, begin) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        const float BackS = 1.70158f;
        static readonly List<Tween> live = new List<Tween>();
        static DOTweenComponent runner;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new Tweener(duration, () => { float s = getter(); return e => setter(L(s, endValue, e)); }));
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new Tweener(duration, () => e => setter(L(startValue, endValue, e))));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new Tweener(duration, () =>
            {
                Vector2 s = getter();
                return e => setter(new Vector2(L(s.x, endValue.x, e), L(s.y, endValue.y, e)));
            }));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new Tweener(duration, () =>
            {
                Vector3 s = getter();
                return e => setter(new Vector3(L(s.x, endValue.x, e), L(s.y, endValue.y, e), L(s.z, endValue.z, e)));
            }));
        }

        // Kills every live tween whose target equals the given one (no callbacks); returns how many.
        public static int Kill(object target)
        {
            if (target == null) return 0;
            int count = 0;
            for (int i = live.Count - 1; i >= 0; i--)
            {
                Tween t = live[i];
                if (object.Equals(t.target, target))
                {
                    t.killed = true;
                    live.RemoveAt(i);
                    count++;
                }
            }
            return count;
        }

        // Unclamped, exact at both ends (so back easing overshoots and t = 1 lands on the end value).
        static float L(float a, float b, float e) { return a * (1f - e) + b * e; }

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutBack: t -= 1f; return t * t * ((BackS + 1f) * t + BackS) + 1f;
                case Ease.InBack: return t * t * ((BackS + 1f) * t - BackS);
                default: return t;
            }
        }

        static Tweener Add(Tweener t)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            live.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in live.ToArray())
            {
                if (t.killed) continue;
                try
                {
                    if (!t.Step(dt) || t.killed) continue;
                    t.killed = true;
                    live.Remove(t);
                    if (t.onComplete != null) t.onComplete();
                }
                catch (Exception e)
                {
                    t.killed = true;
                    live.Remove(t);
                    UnityEngine.Debug.LogException(e);
                }
            }
        }
    }

    // The hidden behaviour that advances the tweens once a frame.
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(UnityEngine.Time.deltaTime); }
    }
}
