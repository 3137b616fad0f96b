// Stand-in for DOTween's Tweener and its update loop: a tween advances on the stand-in player loop
// (Time.deltaTime), reads its start value when it starts, sets its end value when done, then calls
// OnComplete. A tween whose target object was destroyed is killed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad, OutCubic }

    public class Tweener
    {
        internal readonly object target;
        internal readonly float duration;
        internal float delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, autoKill = true, paused, active = true, complete;
        internal TweenCallback onComplete, onUpdate;
        readonly Func<Tweener, Action<float>> setup;
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Tweener, Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            TweenManager.Add(this);
        }

        internal void Step(float dt)
        {
            if (paused || complete)
                return;
            if (target is UnityEngine.Object o && !o)
            {
                active = false;
                return;
            }
            elapsed += dt;
            if (elapsed < delay)
                return;
            if (apply == null)
                apply = setup(this);
            float p = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
            apply(Evaluate(p));
            Call(onUpdate);
            if (p < 1f)
                return;
            complete = true;
            Call(onComplete);
            if (autoKill)
                active = false;
        }

        float Evaluate(float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.OutCubic:
                    return (p - 1f) * (p - 1f) * (p - 1f) + 1f;
                default:
                    return -p * (p - 2f);
            }
        }

        static void Call(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static int lastFrame;

        // Player.Reset clears the loop's hooks, so the hook is renewed with each new tween.
        internal static void Add(Tweener t)
        {
            if (Time.frameCount < lastFrame)
                tweens.Clear();
            lastFrame = Time.frameCount;
            Player.OnUpdate -= Tick;
            Player.OnUpdate += Tick;
            tweens.Add(t);
        }

        static void Tick()
        {
            lastFrame = Time.frameCount;
            foreach (Tweener t in tweens.ToArray())
                if (t.active)
                    t.Step(Time.deltaTime);
            tweens.RemoveAll(t => !t.active);
        }

        internal static int Each(object target, Action<Tweener> action)
        {
            int n = 0;
            foreach (Tweener t in tweens.ToArray())
                if (t.active && ReferenceEquals(t.target, target))
                {
                    action(t);
                    n++;
                }
            return n;
        }
    }
}
