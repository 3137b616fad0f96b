// Stand-in for DOTween's shortcut and settings extension methods that the game calls: DOMove,
// DOLocalMove, DOPath, DOLocalPath, DOColor, DOKill, DOPlay, SetEase, SetRelative, SetAutoKill,
// OnComplete and OnUpdate. Settings on a null or killed tween are ignored, as in DOTween.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        /// <summary>
        /// The pathType, pathMode and resolution arguments are ignored here, for DOLocalPath as
        /// well, so every path runs in straight lines. A CatmullRom path in DOTween instead curves
        /// smoothly through the waypoints.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return Path(target, () => target.position, v => target.position = v, path, duration);
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return Path(target, () => target.localPosition, v => target.localPosition = v, path, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, t =>
            {
                Color from = target.color;
                return p => target.color = new Color(from.r + (endValue.r - from.r) * p, from.g + (endValue.g - from.g) * p,
                    from.b + (endValue.b - from.b) * p, from.a + (endValue.a - from.a) * p);
            });
        }

        public static int DOKill(this Component target)
        {
            return TweenManager.Each(target, t => t.active = false);
        }

        public static int DOPlay(this Component target)
        {
            return TweenManager.Each(target, t => t.paused = false);
        }

        static Tweener Move(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, bool snapping)
        {
            return new Tweener(target, duration, t =>
            {
                Vector3 from = get();
                Vector3 to = t.relative ? from + endValue : endValue;
                return p =>
                {
                    Vector3 v = Vector3.LerpUnclamped(from, to, p);
                    set(snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v);
                };
            });
        }

        // The path runs in straight lines from the start through each waypoint, at even speed.
        static Tweener Path(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3[] path, float duration)
        {
            return new Tweener(target, duration, t =>
            {
                List<Vector3> points = new List<Vector3> { get() };
                points.AddRange(path);
                float total = 0f;
                for (int i = 1; i < points.Count; i++)
                    total += Vector3.Distance(points[i - 1], points[i]);
                return p =>
                {
                    float left = p * total;
                    for (int i = 1; i < points.Count; i++)
                    {
                        float length = Vector3.Distance(points[i - 1], points[i]);
                        if (left <= length && length > 0f)
                        {
                            set(Vector3.LerpUnclamped(points[i - 1], points[i], left / length));
                            return;
                        }
                        left -= length;
                    }
                    set(points[points.Count - 1]);
                };
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener t, Ease ease)
        {
            if (t != null && t.active)
                t.ease = ease;
            return t;
        }

        public static Tweener SetRelative(this Tweener t, bool isRelative = true)
        {
            if (t != null && t.active)
                t.relative = isRelative;
            return t;
        }

        public static Tweener SetAutoKill(this Tweener t, bool autoKillOnCompletion = true)
        {
            if (t != null && t.active)
                t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static Tweener OnComplete(this Tweener t, TweenCallback action)
        {
            if (t != null && t.active)
                t.onComplete = action;
            return t;
        }

        public static Tweener OnUpdate(this Tweener t, TweenCallback action)
        {
            if (t != null && t.active)
                t.onUpdate = action;
            return t;
        }
    }
}
