// Stand-in for DOTween (DG.Tweening): float tweens that move their value frame by frame (linear, or
// along a curve), loop back and forth, call back at each loop's end, rewind and stop when killed. A
// hidden object of the player loop updates them, in unscaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Yoyo }

    public class Tween
    {
        readonly Func<float> getter;
        readonly Action<float> setter;
        readonly float duration;
        readonly bool snapping;
        float from, to, elapsed;
        bool relative, started;
        int loops = 1, completedLoops;
        TweenCallback onStepComplete;
        AnimationCurve ease;
        internal bool killed;

        internal Tween(Func<float> getter, Action<float> setter, float endValue, float duration, bool snapping)
        {
            this.getter = getter;
            this.setter = setter;
            to = endValue;
            this.duration = duration;
            this.snapping = snapping;
            TweenRunner.Add(this);
        }

        public void Kill() => killed = true;

        /// <summary>
        /// Puts the value back where the tween started, as at its first loop.
        /// </summary>
        public void Rewind()
        {
            // Unlike DOTween's Rewind, this does not pause: a rewound tween that has not been
            // killed plays on at the next frame.
            if (started)
                setter(from);
            elapsed = 0;
            completedLoops = 0;
        }

        public Tween SetRelative()
        {
            relative = true;
            return this;
        }

        /// <summary>
        /// -1 loops forever.
        /// </summary>
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        public Tween OnStepComplete(TweenCallback action)
        {
            onStepComplete = action;
            return this;
        }

        public Tween SetEase(AnimationCurve curve)
        {
            ease = curve;
            return this;
        }

        internal void Update(float deltaTime)
        {
            if (!started)
            {
                started = true;
                from = getter();
                if (relative)
                    to += from;
            }
            elapsed = Math.Min(elapsed + deltaTime, duration);
            // Without a curve the ease is linear here, while DOTween's default ease is OutQuad.
            float t = ease == null ? elapsed / duration : ease.Evaluate(elapsed / duration);
            // Every second loop of a yoyo runs back.
            if (completedLoops % 2 == 1)
                t = 1 - t;
            float value = from + (to - from) * t;
            setter(snapping ? (float)Math.Round(value) : value);
            if (elapsed < duration)
                return;
            elapsed = 0;
            completedLoops++;
            onStepComplete?.Invoke();
            if (completedLoops == loops)
                killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            new Tween(() => target.localScale.x, v => target.localScale = new Vector3(v, v, v), endValue, duration, false);

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            new Tween(() => target.localPosition.x,
                v => target.localPosition = new Vector3(v, target.localPosition.y, target.localPosition.z), endValue, duration, snapping);

        public static Tween DOFillAmount(this Image target, float endValue, float duration) =>
            new Tween(() => target.fillAmount, v => target.fillAmount = v, endValue, duration, false);
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (!runner)
            {
                GameObject host = new GameObject("[DOTween]");
                host.hidden = true;
                runner = host.AddComponent<TweenRunner>();
            }
            runner.tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tween tween in tweens.Where(t => !t.killed).ToList())
                tween.Update(Time.unscaledDeltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }
}
