// Stand-in for the DOTween library (DG.Tweening): the shortcuts, settings and sequences the scripts use.
// The engine stand-in's frame loop runs the tweens: values move from their start to their end over the
// duration, and callbacks fire at the end. A tween whose target is destroyed is killed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuint,
        OutQuint,
        InOutSine,
        OutBounce,
        OutElastic
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal object Target;
        internal float Duration;
        internal float Delay;
        internal int Loops = 1;
        internal LoopType LoopType;
        internal Ease Ease = Ease.OutQuad;
        internal TweenCallback OnCompleteCallback;
        internal bool Killed;
        internal bool Complete;
        internal float Elapsed;
        private bool _started;
        private int _loop;

        internal float Span => Loops < 0 ? float.PositiveInfinity : Delay + Duration * Loops;

        internal bool TargetDestroyed => Target is UnityEngine.Object o && o == null;

        // Moves the tween to the given time from its start, its delay included.
        internal void Goto(float time)
        {
            Elapsed = time;
            if (Killed || Complete || time < Delay) return;
            if (!_started)
            {
                _started = true;
                Startup();
            }
            float local = time - Delay;
            bool done = Loops >= 0 && local >= Duration * Loops;
            int loop = done || Duration <= 0 ? Math.Max(Loops - 1, 0) : (int)(local / Duration);
            if (loop != _loop) Restart();
            _loop = loop;
            float loopTime = done ? Duration : local - loop * Duration;
            if (LoopType == LoopType.Yoyo && loop % 2 == 1) loopTime = Duration - loopTime;
            Render(loopTime);
            if (!done) return;
            Complete = true;
            OnCompleteCallback?.Invoke();
        }

        internal virtual void Startup()
        {
        }

        internal virtual void Restart()
        {
        }

        internal abstract void Render(float loopTime);
    }

    public sealed class Tweener : Tween
    {
        internal Action StartupAction;
        internal Action<float> Apply;

        internal override void Startup() => StartupAction();

        internal override void Render(float loopTime) => Apply(EaseValue(Ease, Duration > 0 ? loopTime / Duration : 1));

        private static float EaseValue(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - MathF.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * MathF.Pow(1 - t, 3);
                case Ease.InQuint: return MathF.Pow(t, 5);
                case Ease.OutQuint: return 1 - MathF.Pow(1 - t, 5);
                case Ease.InOutSine: return (1 - MathF.Cos(MathF.PI * t)) / 2;
                // These two are rough curves; DOTween's OutBounce and OutElastic follow the Penner
                // equations, so their in-between values differ.
                case Ease.OutBounce: return 1 - MathF.Abs(MathF.Cos(t * MathF.PI * 1.5f)) * (1 - t) * (1 - t);
                case Ease.OutElastic: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t) * MathF.Cos(t * MathF.PI * 6);
                default: return t * (2 - t);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float Start, Tween Tween)> _items = new List<(float, Tween)>();
        private float _lastStart;

        internal bool HasDestroyedTarget => _items.Exists(item => item.Tween.TargetDestroyed || item.Tween is Sequence s && s.HasDestroyedTarget);

        public Sequence Append(Tween tween) => Insert(Duration, tween);

        public Sequence Join(Tween tween) => Insert(_lastStart, tween);

        private Sequence Insert(float start, Tween tween)
        {
            DOTween.Active.Remove(tween);
            _items.Add((start, tween));
            _lastStart = start;
            Duration = Math.Max(Duration, start + tween.Span);
            return this;
        }

        internal override void Restart()
        {
            foreach (var item in _items) item.Tween.Complete = false;
        }

        internal override void Render(float loopTime)
        {
            foreach (var item in _items) item.Tween.Goto(loopTime - item.Start);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Active = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence { Ease = Ease.Linear });

        internal static T Add<T>(T tween) where T : Tween
        {
            Active.Add(tween);
            return tween;
        }

        internal static void Kill(object target)
        {
            foreach (var tween in Active)
            {
                if (ReferenceEquals(tween.Target, target)) tween.Killed = true;
            }
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in Active.ToArray())
            {
                if (tween.TargetDestroyed || tween is Sequence s && s.HasDestroyedTarget) tween.Killed = true;
                if (!tween.Killed) tween.Goto(tween.Elapsed + deltaTime);
                if (tween.Killed || tween.Complete) Active.Remove(tween);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.Ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.Delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.Loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.Loops = loops;
            t.LoopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnCompleteCallback = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Safe on null, as DOTween's own extension is.
        public static void Kill(this Tween t, bool complete = false)
        {
            // The complete argument is ignored; in DOTween, Kill(true) first completes the tween,
            // setting its end values and firing OnComplete.
            if (t != null) t.Killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener To<T>(object target, Func<T> getter, Action<T> setter, Func<T, float, T> at, float duration)
        {
            T from = default;
            return DOTween.Add(new Tweener
            {
                Target = target,
                Duration = duration,
                StartupAction = () => from = getter(),
                Apply = p => setter(at(from, p))
            });
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;

        private static float Lerp(float a, float b, float p) => a + (b - a) * p;

        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            To(t, () => t.position, v => t.position = v, (a, p) => Lerp(a, end, p), duration);

        public static Tweener DOMoveX(this Transform t, float end, float duration) =>
            To(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), (a, p) => Lerp(a, end, p), duration);

        public static Tweener DOMoveY(this Transform t, float end, float duration) =>
            To(t, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), (a, p) => Lerp(a, end, p), duration);

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) =>
            To(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), (a, p) => Lerp(a, end, p), duration);

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            To(t, () => t.localScale, v => t.localScale = v, (a, p) => Lerp(a, end, p), duration);

        /// <summary>
        /// The mode is ignored and Euler angles are lerped, so 350 to 10 turns the long way;
        /// DOTween's Fast mode takes the shortest turn.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            To(t, () => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v), (a, p) => Lerp(a, end, p), duration);

        // Shakes jitter around the start value with a falling strength and end on it.
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            To(t, () => t.localScale, v => t.localScale = v, (a, p) => p >= 1 ? a : a + Vector3.one * (UnityEngine.Random.Range(-strength, strength) * (1 - p)), duration);

        /// <summary>
        /// Here and in DOShakeScale, vibrato, randomness and fadeOut are ignored, while DOTween
        /// uses them for frequency, spread and fading; this one moves only the z angle, where
        /// DOTween's float strength shakes every axis.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            To(t, () => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v),
                (a, p) => p >= 1 ? a : a + new Vector3(0, 0, UnityEngine.Random.Range(-strength, strength) * (1 - p)), duration);

        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            To(g, () => g.color.a, alpha => g.color = new Color(g.color.r, g.color.g, g.color.b, alpha), (a, p) => Lerp(a, end, p), duration);

        public static Tweener DOColor(this Graphic g, Color end, float duration) =>
            To(g, () => g.color, c => g.color = c,
                (a, p) => new Color(Lerp(a.r, end.r, p), Lerp(a.g, end.g, p), Lerp(a.b, end.b, p), Lerp(a.a, end.a, p)), duration);

        public static int DOKill(this Component target, bool complete = false)
        {
            // complete is ignored and 0 is always returned, while DOTween returns the number of
            // tweens killed.
            DOTween.Kill(target);
            return 0;
        }
    }
}
