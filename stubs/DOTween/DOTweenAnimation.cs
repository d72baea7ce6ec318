// Replacement for DOTween Pro's DOTweenAnimation component (DG.Tweening; not available here): the tween
// set up in the inspector, its values taken from the view's public fields. As in DOTween Pro the tween is
// made in Awake and plays at once if autoPlay; if autoKill it is gone when it completes, and DORestart or
// DOPlay then do nothing (views whose tween is restarted set autoKill false). Move on a RectTransform
// moves its anchored (local) position; Color and Fade act on the object's Graphic (Image or Text).
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade }
}

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public float delay;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool isRelative, isFrom, autoPlay = true, autoKill = true;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Color endValueColor = Color.white;

        Tween tween;

        void Awake()
        {
            var t = transform;
            var g = GetComponent<Graphic>();
            switch (animationType)
            {
                case DOTweenAnimationType.Move: tween = t is RectTransform ? t.DOLocalMove(endValueV3, duration) : t.DOMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalMove: tween = t.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.Rotate: tween = t.DORotate(endValueV3, duration); break;
                case DOTweenAnimationType.LocalRotate: tween = t.DOLocalRotate(endValueV3, duration); break;
                case DOTweenAnimationType.Scale: tween = t.DOScale(endValueV3, duration); break;
                case DOTweenAnimationType.Color: if (g != null) tween = DOTweenModuleUI.ColorTo(g, endValueColor, duration); break;
                case DOTweenAnimationType.Fade: if (g != null) tween = DOTweenModuleUI.Fade(g, endValueFloat, duration); break;
            }
            if (tween == null) return;
            var tw = tween;
            tw.SetEase(easeType).SetLoops(loops, loopType);
            tw.delay = delay;
            tw.autoKill = autoKill;
            tw.isRelative = isRelative;
            tw.onKill = () => { if (tween == tw) tween = null; };
            if (isFrom) tw.From();
            tw.playing = autoPlay;
        }

        public void DOPlay() => tween?.Play();
        public void DORestart() => DORestart(false);
        public void DORestart(bool fromHere) => tween?.DoRestart(fromHere && isRelative);
    }
}
