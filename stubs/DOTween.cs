// Replacement for the DOTween tweening library (DG.Tweening), with the members that src/ calls.
// A tween moves its value from where it stands to the end value over its duration, linearly, one
// step each frame on scaled time; duration 0 sets the value at once. Several tweens may run on one
// value: the newest one's write wins in a frame. A tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public sealed class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) =>
            tweens.Capacity = Math.Max(tweens.Capacity, tweenersCapacity);

        internal static Tween To(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, apply = apply };
            if (duration <= 0)
                apply(1);
            else
                tweens.Add(tween);
            return tween;
        }

        // Run by the engine stand-in once a frame.
        internal static void Step()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                float done = Math.Min(1, tween.elapsed / tween.duration);
                tween.apply(done);
                if (done >= 1)
                    tweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tween ColorTo(UnityEngine.Object target, Color from, Color to, float duration, Action<Color> set) =>
            DOTween.To(target, duration, t => set(new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
                from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t)));

        static Color Alpha(Color color, float alpha) => new Color(color.r, color.g, color.b, alpha);

        public static Tween DOColor(this TMP_Text target, Color endValue, float duration) =>
            ColorTo(target, target.color, endValue, duration, c => target.color = c);

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration) =>
            ColorTo(target, target.color, Alpha(target.color, endValue), duration, c => target.color = Alpha(target.color, c.a));

        public static Tween DOFade(this Image target, float endValue, float duration) =>
            ColorTo(target, target.color, Alpha(target.color, endValue), duration, c => target.color = Alpha(target.color, c.a));

        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = target.fillAmount;
            return DOTween.To(target, duration, t => target.fillAmount = from + (endValue - from) * t);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            var from = target.localScale;
            return DOTween.To(target, duration, t => target.localScale = from + (new Vector3(endValue, endValue, endValue) - from) * t);
        }

        // Jitters the scale by up to strength on each axis (less and less with fadeOut), and ends
        // back at the scale it started from.
        public static Tween DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            var from = target.localScale;
            return DOTween.To(target, duration, t => target.localScale = t >= 1 ? from :
                from + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * strength * (fadeOut ? 1 - t : 1));
        }
    }
}
