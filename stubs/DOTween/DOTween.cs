// Stand-in for DOTween (DG.Tweening): tweens and sequences advance in game time on the stand-in's
// frames (Host calls DOTween.Tick each frame), with their eases, delays, loops, callbacks and Kill.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Only five eases exist in this stub, while DOTween's Ease enum has many more (In, Out and
    /// InOut forms of Sine, Cubic, Expo, Elastic, Bounce and others), so game code built against it
    /// can use only these five.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutQuart, InBack, OutBack }
    public enum LoopType { Restart, Yoyo }

    /// <summary>A tween or a sequence. Positions are in seconds past the delay, over all loops.</summary>
    public abstract class Tween
    {
        const float Eps = 1e-5f;
        public TweenCallback onComplete;
        public object target;
        internal float duration, delay, delayLeft, elapsed, lastLocal = -1f;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, unscaled, autoKill = true, playing = true, active = true, started, completed;

        internal float Full => loops < 0 ? float.PositiveInfinity : duration * loops;
        /// <summary>The time a nested tween takes inside a sequence (infinite loops count as one).</summary>
        internal float Span => loops < 0 ? duration : Full;

        protected abstract void Startup();
        /// <summary>Shows the state at the given eased fraction of one loop.</summary>
        protected abstract void Render(float eased);

        /// <summary>Moves to a position; on reaching the end the first time it calls onComplete.</summary>
        internal void Goto(float position)
        {
            if (!started) { started = true; Startup(); }
            bool end = position >= Full - Eps;
            int to = end ? Math.Max(loops - 1, 0) : duration > 0f ? (int)(position / duration) : 0;
            float local = end ? duration : position - to * duration;
            if (to < loop) loop = to;
            while (loop < to)
            {
                RenderLoop(loop, duration);
                loop++;
                if (loopType == LoopType.Restart) RenderLoop(loop, 0f);
            }
            RenderLoop(loop, local);
            if (!end) { completed = false; return; }
            if (completed) return;
            completed = true;
            onComplete?.Invoke();
        }

        void RenderLoop(int index, float local)
        {
            float pos = loopType == LoopType.Yoyo && index % 2 == 1 ? duration - local : local;
            Render(Evaluate(ease, duration > 0f ? pos / duration : 1f));
        }

        internal void Advance(float dt)
        {
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            elapsed += dt;
            Goto(elapsed);
            if (completed && active) { if (autoKill) Kill(); else playing = false; }
        }

        /// <summary>Stops the tween for good; with complete it first goes to its end (and calls onComplete).</summary>
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && !completed && loops >= 0) Goto(Full);
            active = false;
            DOTween.tweens.Remove(this);
        }

        /// <summary>Goes back to the start (and its delay) and plays.</summary>
        public void Restart(bool includeDelay = true)
        {
            if (!active) return;
            elapsed = 0f;
            if (includeDelay) delayLeft = delay;
            if (started && duration > 0f) Goto(0f);
            completed = false;
            playing = true;
        }

        static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            const float s = 1.70158f;
            float u = t - 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuart: return 1f - u * u * u * u;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: return u * u * ((s + 1f) * u + s) + 1f;
                default: return 1f - u * u;
            }
        }
    }

    /// <summary>A tween of one value: it reads its start when it starts (after the delay) and writes each frame.</summary>
    public sealed class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> render;
        internal Tweener() { }
        protected override void Startup() { startup(); }
        protected override void Render(float eased) { render(eased); }
    }

    /// <summary>Tweens and callbacks placed on one timeline, played as one tween.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        readonly List<(float at, TweenCallback callback)> callbacks = new List<(float, TweenCallback)>();
        float last, lastStart;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Add(duration, t); }
        public Sequence Join(Tween t) { return Add(lastStart, t); }
        public Sequence AppendInterval(float interval) { lastStart = duration; duration += interval; return this; }
        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            callbacks.Add((atPosition, callback));
            duration = Math.Max(duration, atPosition);
            return this;
        }

        Sequence Add(float at, Tween t)
        {
            DOTween.tweens.Remove(t);
            lastStart = at;
            items.Add((at + t.delay, t));
            duration = Math.Max(duration, at + t.delay + t.Span);
            return this;
        }

        protected override void Startup() { last = 0f; }

        /// <summary>Moving forward, the nested tweens are set in order, so each starts from where the one before left; backward, in reverse.</summary>
        protected override void Render(float eased)
        {
            float time = eased * duration, from = last;
            bool forward = time >= from;
            last = time;
            for (int n = 0; n < items.Count; n++)
            {
                var (at, t) = items[forward ? n : items.Count - 1 - n];
                float local = Mathf.Clamp(time - at, 0f, t.Span);
                if (local == t.lastLocal || (!t.started && time - at <= 0f)) continue;
                t.lastLocal = local;
                t.Goto(local);
            }
            foreach (var (at, callback) in callbacks.ToArray())
                if (forward ? from < at && at <= time : time <= at && at < from) callback();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(() => getter(), v => setter(v), endValue, duration, null, (a, b, e) => a + (b - a) * e, (a, b) => a + b);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(() => getter(), v => setter(v), endValue, duration, null, (a, b, e) => (int)Math.Round(a + (b - a) * e), (a, b) => a + b);
        }

        /// <summary>Kills the tweens whose target is the given object; returns how many.</summary>
        public static int Kill(object target, bool complete = false)
        {
            var mine = tweens.FindAll(t => ReferenceEquals(t.target, target));
            foreach (var t in mine) t.Kill(complete);
            return mine.Count;
        }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToArray();
            foreach (var t in all) t.Kill(complete);
            return all.Length;
        }

        /// <summary>Called by the stand-in's Host once a frame: advances every playing tween.</summary>
        public static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                // A tween whose target object was destroyed is killed, as DOTween's safe mode does.
                if (t.target is UnityEngine.Object o && o == null) { t.Kill(); continue; }
                if (!t.playing || t.completed) continue;
                try { t.Advance(t.unscaled ? unscaledDeltaTime : deltaTime); }
                catch (Exception e)
                {
                    Host.Exceptions.Add(e);
                    Console.Error.WriteLine("Exception in tween: " + e);
                    t.Kill();
                }
            }
        }

        internal static Tweener Make<T>(Func<T> get, Action<T> set, T endValue, float duration, object target, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var t = new Tweener { duration = duration, target = target };
            T from = default, to = endValue;
            t.startup = () => { from = get(); to = t.relative ? add(from, endValue) : endValue; };
            t.render = e => set(e == 0f ? from : e == 1f ? to : lerp(from, to, e));
            return Add(t);
        }

        internal static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        /// <summary>Called by the stand-in's Host.Reset: tweens of the run before are forgotten.</summary>
        internal static void Reset() { tweens.Clear(); }
    }

    public static class DOVirtual
    {
        /// <summary>Tweens a value of its own from from to to, passing it to the callback each frame.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, v => { value = v; onVirtualUpdate(v); }, to, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = t.delayLeft = delay; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t.active) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t.active) t.playing = false; return t; }
        public static bool IsActive(this Tween t) { return t != null && t.active; }
    }

    public static class ShortcutExtensions
    {
        static Tweener V(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            return DOTween.Make(get, set, endValue, duration, target, (a, b, e) => a + (b - a) * e, (a, b) => a + b);
        }
        static Tweener F(Component target, Func<float> get, Action<float> set, float endValue, float duration)
        {
            return DOTween.Make(get, set, endValue, duration, target, (a, b, e) => a + (b - a) * e, (a, b) => a + b);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) { return V(t, () => t.position, v => t.position = v, endValue, duration); }
        public static Tweener DOMoveX(this Transform t, float endValue, float duration) { return F(t, () => t.position.x, x => { var p = t.position; p.x = x; t.position = p; }, endValue, duration); }
        public static Tweener DOMoveY(this Transform t, float endValue, float duration) { return F(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, endValue, duration); }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) { return V(t, () => t.localPosition, v => t.localPosition = v, endValue, duration); }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) { return F(t, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration); }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) { return F(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration); }
        /// <summary>
        /// This stub lerps Euler angles component by component, so a turn from 350 to 10 degrees
        /// goes 340 degrees backward. DOTween's default RotateMode.Fast takes the shortest route,
        /// which is 20 degrees here. DOLocalRotate below behaves the same way.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) { return V(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration); }
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration) { return V(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration); }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) { return V(t, () => t.localScale, v => t.localScale = v, endValue, duration); }
        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(Vector3.one * endValue, duration); }
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) { return F(t, () => t.localScale.y, y => { var s = t.localScale; s.y = y; t.localScale = s; }, endValue, duration); }

        /// <summary>Shakes localPosition around where it starts: vibrato moves a second to random offsets up to strength (shrinking with fadeOut), back to the start at the end.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // Randomness and snapping are ignored in this stub: each offset is uniform random per
            // axis within strength. In DOTween, randomness limits how far each shake's direction
            // may vary, and snapping rounds the values to whole numbers.
            int n = Math.Max(2, (int)(vibrato * duration));
            var offsets = new Vector3[n + 1];
            var origin = Vector3.zero;
            var tween = new Tweener { duration = duration, target = t, ease = Ease.Linear };
            tween.startup = () =>
            {
                origin = t.localPosition;
                for (int i = 1; i < n; i++)
                    offsets[i] = Vector3.Scale(strength, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (fadeOut ? 1f - (float)i / n : 1f);
            };
            tween.render = e =>
            {
                float p = e * n;
                int i = Math.Min((int)p, n - 1);
                t.localPosition = origin + offsets[i] + (offsets[i + 1] - offsets[i]) * (p - i);
            };
            return DOTween.Add(tween);
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) { return F(r, () => r.color.a, a => { var c = r.color; c.a = a; r.color = c; }, endValue, duration); }
        public static Tweener DOFade(this Image image, float endValue, float duration) { return F(image, () => image.color.a, a => { var c = image.color; c.a = a; image.color = c; }, endValue, duration); }
        public static Tweener DOColor(this Image image, Color endValue, float duration)
        {
            return DOTween.Make(() => image.color, c => image.color = c, endValue, duration, image,
                (a, b, e) => new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e), null);
        }

        /// <summary>Kills the tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        /// <summary>Pauses the playing tweens whose target is this component and plays the paused ones; returns how many.</summary>
        public static int DOTogglePause(this Component target)
        {
            var mine = DOTween.tweens.FindAll(t => ReferenceEquals(t.target, target));
            foreach (var t in mine) t.playing = !t.playing;
            return mine.Count;
        }
    }
}
