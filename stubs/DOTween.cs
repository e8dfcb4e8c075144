// Stand-in for DOTween (DG.Tweening): tweens that the engine stand-in advances with game time each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutCubic }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal static readonly List<Tweener> all = new List<Tweener>();
        object target;
        float duration, elapsed;
        Action<float> apply;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete;

        internal static Tweener To(object target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            all.Add(t);
            return t;
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        internal static int Kill(object target) => all.RemoveAll(t => t.target == target);

        internal static void Step(float deltaTime)
        {
            foreach (Tweener t in all.ToList())
            {
                if (!all.Contains(t))
                    continue;
                t.elapsed += deltaTime;
                float p = t.elapsed >= t.duration - 1e-4f ? 1 : t.elapsed / t.duration;
                t.apply(t.ease == Ease.Linear ? p : 1 - (float)Math.Pow(1 - p, t.ease == Ease.OutQuad ? 2 : 3));
                if (p >= 1)
                {
                    all.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return Tweener.To(target, duration, p => target.position = from + (endValue - from) * p);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.position.x;
            return Tweener.To(target, duration, p =>
            {
                Vector3 pos = target.position;
                pos.x = from + (endValue - from) * p;
                target.position = pos;
            });
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float from = target.volume;
            return Tweener.To(target, duration, p => target.volume = from + (endValue - from) * p);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = target.color.a;
            return Tweener.To(target, duration, p => target.color = new Color(target.color.r, target.color.g, target.color.b, from + (endValue - from) * p));
        }

        // kills the tweens of that target
        public static int DOKill(this Component target, bool complete = false) => Tweener.Kill(target);
    }
}
