// Stand-in for DOTween (DG.Tweening): tweens advance with the engine's frames and call OnComplete when
// done. As with DOTween's default auto-play, a lone tween or a Sequence starts at once unless Pause is
// called, and Play starts it again. Start values are taken when a tween starts, and a lone tween whose
// target is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InQuint, OutQuint, InOutQuint }

    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Duration, m_Elapsed;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal TweenCallback m_OnComplete;
        internal bool m_Started, m_Killed;

        internal abstract void Startup();
        internal abstract void Goto(float time);

        internal bool TargetDead => m_Target is UnityEngine.Object o && !o;

        public void Kill() { m_Killed = true; DOTween.s_Playing.Remove(this); }

        /// <summary>Advances; true once the last loop has ended.</summary>
        internal bool Advance(float dt)
        {
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            m_Elapsed += dt;
            bool done = m_Loops >= 0 && m_Elapsed >= m_Duration * m_Loops;
            float t = done ? m_Duration * m_Loops : m_Elapsed;
            int loop = m_Duration <= 0f ? 0 : (int)(t / m_Duration);
            float local = m_Duration <= 0f ? 0f : t - loop * m_Duration;
            if (done && loop > 0) { loop--; local = m_Duration; }
            // LoopType.Incremental plays here like Restart. In DOTween each Incremental loop
            // continues from where the previous one ended.
            Goto(m_LoopType == LoopType.Yoyo && loop % 2 == 1 ? m_Duration - local : local);
            return done;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> m_Startup;
        Action<float> m_Apply;
        internal Ease m_Ease = Ease.OutQuad;

        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            m_Target = target;
            m_Duration = duration;
            m_Startup = startup;
            DOTween.s_Playing.Add(this);
        }

        internal override void Startup() { m_Apply = m_Startup(); }

        internal override void Goto(float time)
        {
            if (TargetDead) return;
            float t = m_Duration <= 0f ? 1f : Mathf.Clamp(time / m_Duration, 0f, 1f);
            m_Apply(Evaluate(m_Ease, t));
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InQuint: return Mathf.Pow(t, 5);
                case Ease.OutQuint: return 1f - Mathf.Pow(1f - t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        static float InOut(float t, int power) => t < 0.5f ? Mathf.Pow(2f * t, power) / 2f : 1f - Mathf.Pow(2f - 2f * t, power) / 2f;
    }

    public class Sequence : Tween
    {
        readonly List<(float start, Tween tween)> m_Items = new List<(float, Tween)>();
        float m_LastStart;

        internal Sequence Add(Tween tween, bool join)
        {
            DOTween.s_Playing.Remove(tween);
            m_LastStart = join ? m_LastStart : m_Duration;
            m_Items.Add((m_LastStart, tween));
            m_Duration = Mathf.Max(m_Duration, m_LastStart + tween.m_Duration * Math.Max(tween.m_Loops, 1));
            return this;
        }

        internal override void Startup() { }

        internal override void Goto(float time)
        {
            foreach (var (start, tween) in m_Items)
            {
                if (time < start || tween.m_Killed) continue;
                if (!tween.m_Started)
                {
                    tween.m_Started = true;
                    tween.Startup();
                }
                // A nested tween's OnComplete is never invoked here, whereas DOTween calls the
                // callbacks of tweens nested in a Sequence.
                tween.Goto(Mathf.Min(time - start, tween.m_Duration));
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Playing = new List<Tween>();

        public static Sequence Sequence() => new Sequence().Play();

        /// <summary>
        /// Only tweens in the playing list are found, so a paused tween with this target is left
        /// alive here, while DOTween's Kill also kills paused tweens.
        /// </summary>
        public static int Kill(object target)
        {
            int count = 0;
            foreach (Tween tween in s_Playing.ToArray())
            {
                if (!Equals(tween.m_Target, target)) continue;
                tween.Kill();
                count++;
            }
            return count;
        }

        internal static void KillAll() { s_Playing.Clear(); }

        internal static void Step(float dt)
        {
            foreach (Tween tween in s_Playing.ToArray())
            {
                if (tween.m_Killed) continue;
                if (tween.TargetDead)
                {
                    tween.Kill();
                    continue;
                }
                if (!tween.Advance(dt)) continue;
                s_Playing.Remove(tween);
                try
                {
                    tween.m_OnComplete?.Invoke();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener { t.m_Ease = ease; return t; }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.m_Loops = loops; t.m_LoopType = loopType; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) => s.Add(t, false);

        public static Sequence Join(this Sequence s, Tween t) => s.Add(t, true);

        public static T Play<T>(this T t) where T : Tween
        {
            if (!DOTween.s_Playing.Contains(t)) DOTween.s_Playing.Add(t);
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween { DOTween.s_Playing.Remove(t); return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(object target, float duration, Func<float> from, float to, Action<float> set) =>
            new Tweener(target, duration, () =>
            {
                float start = from();
                return p => set(Mathf.Lerp(start, to, p));
            });

        static Vector3 With(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
            return v;
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            To(target, duration, () => target.color.a, endValue, a => { Color c = target.color; c.a = a; target.color = c; });

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            To(target, duration, () => target.alpha, endValue, a => target.alpha = a);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            To(target, duration, () => target.localScale.x, endValue, v => target.localScale = With(target.localScale, 0, v));

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            To(target, duration, () => target.localScale.y, endValue, v => target.localScale = With(target.localScale, 1, v));

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p => target.localScale = Vector3.Lerp(start, endValue, p);
            });

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            To(target, duration, () => target.position.y, endValue, v => target.position = With(target.position, 1, v));

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            To(target, duration, () => target.anchoredPosition.x, endValue, v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y));

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            To(target, duration, () => target.anchoredPosition.y, endValue, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v));

        /// <summary>
        /// The complete argument is ignored and the tweens are only killed, whereas DOTween with
        /// complete set to true first sends them to their end values.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
    }
}
