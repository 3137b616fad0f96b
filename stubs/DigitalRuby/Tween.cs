// Stand-in for DigitalRuby.Tween (Tween for Unity): TweenFactory.Tween moves a Vector3 from start to end
// over its duration on the stand-in player loop, calling progress each frame and completion at the end.
// A new tween with the key of a running one stops that one where it is.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace DigitalRuby.Tween
{
    public interface ITween<T>
    {
        T CurrentValue { get; }
    }

    public static class TweenScaleFunctions
    {
        public static readonly Func<float, float> QuadraticEaseIn = p => p * p;
    }

    public class Vector3Tween : ITween<Vector3>
    {
        internal object key;
        internal Vector3 start, end;
        internal float duration, elapsed;
        internal Func<float, float> scale;
        internal Action<ITween<Vector3>> progress, completion;

        public Vector3 CurrentValue { get; internal set; }

        internal bool Step(float dt)
        {
            elapsed += dt;
            float p = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            CurrentValue = p >= 1f ? end : Vector3.LerpUnclamped(start, end, scale(p));
            progress?.Invoke(this);
            if (p < 1f)
                return false;
            completion?.Invoke(this);
            return true;
        }
    }

    public static class TweenFactory
    {
        static readonly List<Vector3Tween> tweens = new List<Vector3Tween>();
        static int lastFrame;

        public static Vector3Tween Tween(object key, Vector3 start, Vector3 end, float duration, Func<float, float> scaleFunc,
            Action<ITween<Vector3>> progress, Action<ITween<Vector3>> completion = null)
        {
            if (Time.frameCount < lastFrame)
                tweens.Clear();
            lastFrame = Time.frameCount;
            if (key != null)
                tweens.RemoveAll(t => key.Equals(t.key));
            Vector3Tween tween = new Vector3Tween { key = key, start = start, end = end, duration = duration, scale = scaleFunc,
                progress = progress, completion = completion, CurrentValue = start };
            tweens.Add(tween);
            // Player.Reset clears the loop's hooks, so the hook is renewed with each new tween.
            Player.OnUpdate -= Tick;
            Player.OnUpdate += Tick;
            return tween;
        }

        static void Tick()
        {
            lastFrame = Time.frameCount;
            foreach (Vector3Tween t in tweens.ToArray())
                if (tweens.Contains(t) && t.Step(Time.deltaTime))
                    tweens.Remove(t);
        }
    }
}
