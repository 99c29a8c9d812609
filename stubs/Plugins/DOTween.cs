// Stand-in for the DOTween tween library: the tweens the game calls, run over game time by the host loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Families of three (In, Out, InOut) after Linear; Unset means the default, OutQuad.
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public class Tween
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool started, active = true;
        internal Action begin;           // reads the start value
        internal Action<float> apply;    // applies eased progress; 1 means the exact end value

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (!complete) { active = false; return; }
            Step(float.MaxValue / 2);
        }

        // Advances by dt; false once the tween is over.
        internal bool Step(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return true;
            if (!started) { started = true; begin(); }
            float p = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
            apply(p >= 1 ? 1 : DOTween.Evaluate(ease, p));
            if (p < 1) return true;
            active = false;
            try { onComplete?.Invoke(); }
            catch (Exception e) { Debug.LogError("DOTween onComplete: " + e); }
            return false;
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        /// <summary>
        /// Never read in this stub. The host's delta time drives every tween either way, unlike
        /// DOTween, where setting this makes tweens step by Time.smoothDeltaTime.
        /// </summary>
        public static bool useSmoothDeltaTime;
        static readonly List<Tween> tweens = new List<Tween>();


        // Called by the host once per frame with scaled game time. Tweens made during this call start next frame.
        internal static void HostUpdate(float deltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target == null) { t.active = false; continue; }
                t.Step(deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void HostReset() => tweens.Clear();

        internal static int Kill(UnityEngine.Object target, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }

        internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var tw = new Tweener { target = target, duration = duration };
            tw.begin = () => { T start = get(); tw.apply = p => set(p >= 1 ? end : lerp(start, end, p)); };
            return Add(tw);
        }
        internal static Tweener Add(Tweener tw) { tweens.Add(tw); return tw; }
        internal static Tweener To(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d) =>
            To(target, get, set, end, d, (a, b, p) => a + (b - a) * p);
        internal static Tweener To(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float d) =>
            To(target, get, set, end, d, (a, b, p) => a + (b - a) * p);
        internal static Tweener To(UnityEngine.Object target, Func<Color> get, Action<Color> set, Color end, float d) =>
            To(target, get, set, end, d, (a, b, p) => a + (b - a) * p);

        // Standard easing curves: each family is defined by its "In" curve.
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease <= Ease.Linear) return ease == Ease.Linear ? t : Evaluate(Ease.OutQuad, t);
            int family = ((int)ease - 2) / 3, kind = ((int)ease - 2) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1 - In(family, 1 - t);
            return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
        }
        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0 ? 0 : MathF.Pow(2, 10 * t - 10);
                case 6: return 1 - Mathf.Sqrt(Mathf.Max(0, 1 - t * t));
                case 7: return t <= 0 || t >= 1 ? t : -MathF.Pow(2, 10 * t - 10) * Mathf.Sin((10 * t - 10.75f) * 2 * Mathf.PI / 3);
                case 8: return 2.70158f * t * t * t - 1.70158f * t * t;
                default: return 1 - OutBounce(1 - t);
            }
        }
        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }
    }

    // The shortcuts the game calls, on transforms, UI graphics and materials.
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            DOTween.To(t, () => t.localScale, v => t.localScale = v, end, duration);
        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            DOTween.To(t, () => t.position, v => t.position = v, end, duration);
        public static Tweener DOMoveX(this Transform t, float end, float duration) =>
            DOTween.To(t, () => t.position.x, x => { var p = t.position; p.x = x; t.position = p; }, end, duration);
        public static Tweener DOMoveY(this Transform t, float end, float duration) =>
            DOTween.To(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, end, duration);
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration) =>
            DOTween.To(t, () => (Vector3)t.anchoredPosition, v => t.anchoredPosition = v, end, duration);
        public static Tweener DOColor(this Graphic g, Color end, float duration) =>
            DOTween.To(g, () => g.color, c => g.color = c, end, duration);
        public static Tweener DOColor(this Material m, Color end, float duration) =>
            DOTween.To(m, () => m.color, c => m.color = c, end, duration);

        // Takes the shortest way to the end rotation.
        public static Tweener DOLocalRotate(this Transform t, Vector3 endEuler, float duration)
        {
            Quaternion end = Quaternion.Euler(endEuler);
            return DOTween.To(t, () => t.localRotation, q => t.localRotation = q, end, duration, (a, b, p) =>
            {
                float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
                return new Quaternion(a.x + (s * b.x - a.x) * p, a.y + (s * b.y - a.y) * p, a.z + (s * b.z - a.z) * p, a.w + (s * b.w - a.w) * p).normalized;
            });
        }

        // Random offsets within strength around the start position, vibrato per second, ending back at the start.
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // The randomness argument is not used in this stub. Each offset is an independent
            // random value per axis, scaled by strength. DOTween instead uses randomness to limit
            // how far the shake direction varies between steps.
            int n = Math.Max(2, (int)(vibrato * duration));
            var pts = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                float k = fadeOut ? 1 - (float)i / n : 1;
                pts[i] = Vector3.Scale(new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)), strength) * k;
            }
            var tw = new Tweener { target = t, duration = duration, ease = Ease.Linear };
            tw.begin = () =>
            {
                Vector3 a = t.localPosition;
                tw.apply = p =>
                {
                    float f = p * n; int i = Math.Min((int)f, n - 1);
                    Vector3 v = p >= 1 ? a : a + Vector3.Lerp(pts[i], pts[i + 1], f - i);
                    t.localPosition = p >= 1 || !snapping ? v : new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
                };
            };
            return DOTween.Add(tw);
        }

        // Stops the target's tweens; complete jumps them to their end (and fires onComplete) first.
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
