// Replacement for DOTween's extension methods (DG.Tweening: TweenSettingsExtensions, TweenExtensions,
// ShortcutExtensions, DOTweenModuleUI; DOTween is not available here): the settings and controls the
// scripts chain on a tween, and the shortcuts that create or kill tweens on a Transform or an Image.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : Math.Max(loops, -1); return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
    }

    public static class TweenExtensions
    {
        public static float Duration(this Tween t) => t.Total;
        public static bool IsComplete(this Tween t) => t.complete && !t.killed;
        public static void Kill(this Tween t, bool complete = false) => t.DoKill(complete);
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (!t.killed && !t.complete) t.playing = true; return t; }
        public static void PlayForward(this Tween t) => t.Play();
    }

    public static class ShortcutExtensions
    {
        internal static V4 V(Vector3 v) => new V4(v.x, v.y, v.z, 0);
        internal static Vector3 P(V4 v) => new Vector3(v.X, v.Y, v.Z);

        internal static TweenerCore<T1, T2, TO> Make<T1, T2, TO>(UnityEngine.Object target, float duration, Func<V4> get, Action<V4> set, V4 end, Func<V4, V4> endOf = null) where TO : struct
            => new TweenerCore<T1, T2, TO> { target = target, duration = duration, getter = get, setter = set, endValue = end, endOf = endOf };

        static TweenerCore<Vector3, Vector3, VectorOptions> Vec(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
            => Make<Vector3, Vector3, VectorOptions>(t, duration, () => V(get()), v => set(P(v)), V(end));

        // One axis (x or y) of a vector property; the other axes are left to whatever else moves them.
        static TweenerCore<Vector3, Vector3, VectorOptions> Axis(Transform t, float duration, bool scale, bool x, float end)
            => Make<Vector3, Vector3, VectorOptions>(t, duration, () =>
            {
                var p = scale ? t.localScale : t.localPosition;
                return new V4(x ? p.x : p.y, 0, 0, 0);
            }, v =>
            {
                var p = scale ? t.localScale : t.localPosition;
                if (x) p.x = v.X; else p.y = v.X;
                if (scale) t.localScale = p; else t.localPosition = p;
            }, new V4(end, 0, 0, 0));

        /// <summary>
        /// In this stub the snapping argument is ignored, here and in every shortcut below that
        /// takes it; in DOTween, snapping set to true rounds the tweened values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec(target, duration, () => target.position, v => target.position = v, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, duration, false, true, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, duration, false, false, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => Vec(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
            => Axis(target, duration, true, true, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
            => Axis(target, duration, true, false, endValue);

        // Blendable: adds only its own change each step, so several such tweens on one target add up.
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            var last = V4.Zero;
            return Make<Vector3, Vector3, VectorOptions>(target, duration, () => last = V4.Zero,
                v => { target.localPosition += P(v - last); last = v; }, V(byValue));
        }

        // Scale shakes around its start, dying out if fadeOut, and is back at its start when done.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            // In this stub randomness is ignored, and all three axes of the scale move by the same
            // amount along a sine wave; DOTween's shake instead moves each step in a random
            // direction, with randomness setting how far that direction may vary.
            var s0 = Vector3.one;
            return Make<Vector3, Vector3, VectorOptions>(target, duration, () => { s0 = target.localScale; return V4.Zero; }, v =>
            {
                float a = strength * (fadeOut ? 1 - v.X : 1) * (float)Math.Sin(v.X * vibrato * 2 * Math.PI);
                target.localScale = s0 + Vector3.one * a;
            }, new V4(1, 0, 0, 0));
        }

        // Kills the live tweens whose target is this component; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            var live = TweenManager.tweens.FindAll(t => ReferenceEquals(t.target, target) && !t.killed);
            foreach (var t in live) t.DoKill(complete);
            return live.Count;
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, endValue, duration, mode, false);
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, endValue, duration, mode, true);

        // Euler angles: Fast takes the shorter way on each axis, FastBeyond360 goes the whole way,
        // the AxisAdd modes turn by endValue from the start rotation.
        static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(Transform t, Vector3 end, float duration, RotateMode mode, bool local)
        {
            var q0 = Quaternion.identity;
            bool add = mode >= RotateMode.WorldAxisAdd;
            Func<float, float, float> near = (a, b) => { float d = (b - a) % 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; };
            return Make<Quaternion, Vector3, QuaternionOptions>(t, duration,
                () => { q0 = local ? t.localRotation : t.rotation; return add ? V4.Zero : V(q0.eulerAngles); },
                v =>
                {
                    var r = Quaternion.Euler(P(v));
                    if (add) r = mode == RotateMode.LocalAxisAdd ? q0 * r : r * q0;
                    if (local) t.localRotation = r; else t.rotation = r;
                },
                V(end), mode != RotateMode.Fast ? (Func<V4, V4>)null : s => s + new V4(near(s.X, end.x), near(s.Y, end.y), near(s.Z, end.z), 0));
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration) => Fade(target, endValue, duration);

        internal static TweenerCore<Color, Color, ColorOptions> Fade(Graphic g, float endValue, float duration)
            => ShortcutExtensions.Make<Color, Color, ColorOptions>(g, duration, () => new V4(g.color.a, 0, 0, 0),
                v => { var c = g.color; c.a = v.X; g.color = c; }, new V4(endValue, 0, 0, 0));
    }
}
