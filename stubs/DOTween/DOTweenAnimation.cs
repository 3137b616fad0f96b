// Stand-in for DOTween's DOTweenAnimation component. Its animation is set up in the editor, which does
// not exist here, so it plays a plain tween on itself: the delay, then its duration, then it completes.
// Its onStart and onComplete events call what the editor wired to them.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float duration = 1f;
        public float delay;
        public UnityEvent onStart = new UnityEvent();
        public UnityEvent onComplete = new UnityEvent();
        [NonSerialized] Tweener tween;
        [NonSerialized] int playCount = -1;

        public void DOPlay()
        {
            if (tween == null || !tween.active)
                DORestart();
            else
                tween.paused = false;
        }

        public void DORestart()
        {
            if (tween != null)
                tween.active = false;
            tween = new Tweener(this, duration, t => p => { });
            tween.delay = delay;
            tween.onComplete = onComplete.Invoke;
            onStart.Invoke();
        }

        public void DOPause()
        {
            if (tween != null)
                tween.paused = true;
        }

        public void DORestartById(string animationId)
        {
            foreach (DOTweenAnimation anim in GetComponents<DOTweenAnimation>())
                if (anim.id == animationId)
                    anim.DORestart();
        }

        public void DORestartAllById(string animationId)
        {
            foreach (DOTweenAnimation anim in FindObjectsOfType<DOTweenAnimation>())
                if (anim.id == animationId)
                    anim.DORestart();
        }

        // Plays the next animation of this object that has not played yet.
        public void DOPlayNext()
        {
            DOTweenAnimation[] anims = GetComponents<DOTweenAnimation>();
            while (playCount < anims.Length - 1)
            {
                DOTweenAnimation anim = anims[++playCount];
                if (anim.tween == null)
                {
                    anim.DOPlay();
                    return;
                }
            }
        }
    }
}
