// Replacement for DOTween's core (DG.Tweening: Tween, Tweener, TweenerCore, TweenCallback, Ease,
// LoopType, RotateMode, the plugin option types; DOTween is not available here). A tween moves its
// target's values from where they are when it starts (after its delay) to its end value over simulated
// time, with an ease, loops (Restart, Yoyo, Incremental) and callbacks. All tweens step once a frame on
// Engine.Updated with Time.deltaTime times their timeScale; a tween whose target was destroyed is killed
// silently; a finished tween is killed unless autoKill is off (as DOTween's defaults: autoPlay, autoKill,
// Ease.OutQuad).
using System;
using System.Collections.Generic;
using UnityEngine;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public abstract class Tween
    {
        public float timeScale = 1;
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, playing = true, started, complete, killed;
        internal TweenCallback onComplete, onUpdate, onKill;
        // The animated values as up to four floats: read at start, written each step.
        internal Func<V4> getter;
        internal Action<V4> setter;
        internal Func<V4, V4> endOf;   // end from start, for shortcuts whose end depends on it
        internal V4 endValue, start, end;

        internal Tween() { TweenManager.tweens.Add(this); }

        internal float Total => loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1);

        internal void Startup()
        {
            started = true;
            start = getter();
            end = endOf != null ? endOf(start) : endValue;
        }

        internal void Step(float dt)
        {
            if (killed || !playing) return;
            if (target == null) { killed = true; return; }
            elapsed += dt * timeScale;
            if (!started) Startup();
            bool done = elapsed >= Total;
            Goto(done ? Total : elapsed);
            Call(onUpdate);
            if (!done) return;
            complete = true;
            playing = false;
            Call(onComplete);
            if (autoKill) DoKill(false);
        }

        internal void Goto(float t)
        {
            int loop = Math.Max(loops, 1) - 1;
            float p = 1;
            if (duration > 0)
            {
                int l = (int)Math.Floor(t / duration);
                if (loops < 0 || l < loops) { loop = l; p = t / duration - l; }
            }
            float e = Eases.Eval(ease, loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
            if (loopType == LoopType.Incremental) e += loop;
            setter(start + (end - start) * e);
        }

        internal void DoKill(bool complete)
        {
            if (killed) return;
            if (complete && loops >= 0 && !this.complete)
            {
                if (!started) Startup();
                Goto(Total);
                this.complete = true;
                Call(onComplete);
            }
            killed = true;
            playing = false;
            Call(onKill);
        }

        internal void DoRestart()
        {
            if (killed) return;
            elapsed = 0;
            complete = false;
            playing = true;
            if (started) Goto(0);
        }

        static void Call(TweenCallback c)
        {
            try { c?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class Tweener : Tween { internal Tweener() { } }

    static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static TweenManager() { Engine.Updated += Update; }
        static void Update()
        {
            foreach (var t in tweens.ToArray()) t.Step(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }

    static class Eases
    {
        // Each family's ease-in curve; ease-out and in-out are made from it.
        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
                case 7: return t <= 0 || t >= 1 ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                case 8: return t * t * (2.70158f * t - 1.70158f);
                default: return 1 - OutBounce(1 - t);
            }
        }
        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
        internal static float Eval(Ease e, float t)
        {
            if (e == Ease.Unset) e = Ease.OutQuad;
            if (e == Ease.Linear) return t;
            int k = e - Ease.InSine, f = k / 3;
            switch (k % 3)
            {
                case 0: return In(f, t);
                case 1: return 1 - In(f, 1 - t);
                default: return t < 0.5f ? In(f, 2 * t) / 2 : 1 - In(f, 2 - 2 * t) / 2;
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { internal TweenerCore() { } }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
}
