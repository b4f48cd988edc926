// Stand-in for DG.Tweening (DOTween): a tween sets its end value and completes on the next frame (nothing is
// animated here), then calls its OnComplete callback. Delay and ease are kept but don't change that.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        InQuart
    }

    public enum ScrambleMode
    {
        None
    }

    public abstract class Tween
    {
        internal float delay;
        internal Ease ease;
        internal TweenCallback onComplete;

        internal Tween(Action setEndValue)
        {
            EngineLoop.NextFrame(() =>
            {
                setEndValue();
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }
    }

    public sealed class Tweener : Tween
    {
        internal Tweener(Action setEndValue) : base(setEndValue)
        {
        }
    }

    public static class DOTweenExtensions
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new Tweener(() => target.color = Faded(target.color, endValue));
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return new Tweener(() => target.color = Faded(target.color, endValue));
        }

        /// <summary>
        /// The richText, scramble mode and scramble characters are ignored here, and the whole text
        /// appears at once; DOTween's DOText reveals the text over the duration and uses them.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return new Tweener(() => target.text = endValue);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        private static Color Faded(Color c, float alpha)
        {
            return new Color(c.r, c.g, c.b, alpha);
        }
    }

    public class DOTweenAnimation : MonoBehaviour
    {
    }
}
