// Replacement for DOTween Pro's DOTweenAnimation component (DG.Tweening; DOTween Pro is not available
// here): the scale animation that the views set up, played on Awake unless autoPlay is off.
using DG.Tweening.Core;
using UnityEngine;
namespace DG.Tweening.Core { public enum DOTweenAnimationType { None, Scale } }
namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public float duration = 1;
        public bool autoPlay = true, autoKill = true;
        public Vector3 endValueV3;
        Tween tween;
        void Awake()
        {
            if (animationType != DOTweenAnimationType.Scale) return;
            var tw = tween = transform.DOScale(endValueV3, duration);
            tw.autoKill = autoKill;
            tw.onKill = () => { if (tween == tw) tween = null; };
            tw.playing = autoPlay;
        }
        public void DOPlay() => tween?.Play();
        public void DORestart() => DORestart(false);
        public void DORestart(bool fromHere) => tween?.DoRestart();
    }
}
