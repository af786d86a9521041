// Stand-in for DOTween (DG.Tweening): path tweens on a Transform at constant speed, advanced each frame by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        TopDown2D
    }

    public enum Ease
    {
        Linear,
        OutQuad
    }

    public abstract class Tween
    {
        internal bool active = true;
        internal bool playing = true;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;

        internal abstract void Advance(float dt);
    }

    public class Tweener : Tween
    {
        private const int Subdivisions = 10;

        private readonly Transform target;
        private readonly Vector3[] waypoints;
        private readonly float duration;
        private readonly PathType pathType;
        internal bool closePath;
        internal float lookAhead = -1f;
        private List<Vector3> points;
        private List<float> lengths;
        private float elapsed;

        internal Tweener(Transform target, Vector3[] waypoints, float duration, PathType pathType)
        {
            this.target = target;
            this.waypoints = (Vector3[])waypoints.Clone();
            this.duration = duration;
            this.pathType = pathType;
        }

        internal override void Advance(float dt)
        {
            if (!target)
            {
                active = false;
                return;
            }
            if (points == null)
            {
                Build();
            }
            elapsed += dt;
            float f = 1f;
            if (loops >= 0 && elapsed >= duration * loops)
            {
                active = false;
            }
            else if (duration > 0f)
            {
                f = elapsed % duration / duration;
            }
            f = ease == Ease.Linear ? f : f * (2f - f);
            target.position = At(f);
            if (lookAhead >= 0f)
            {
                Vector3 d = At(closePath ? (f + lookAhead) % 1f : Math.Min(f + lookAhead, 1f)) - target.position;
                if (d.sqrMagnitude > 0f)
                {
                    target.eulerAngles = new Vector3(0f, 0f, MathF.Atan2(d.y, d.x) * 180f / MathF.PI);
                }
            }
        }

        private void Build()
        {
            var p = new List<Vector3> { target.position };
            p.AddRange(waypoints);
            if (closePath)
            {
                p.Add(p[0]);
            }
            points = new List<Vector3>();
            for (int i = 0; i < p.Count - 1; i++)
            {
                if (pathType == PathType.Linear)
                {
                    points.Add(p[i]);
                    continue;
                }
                Vector3 p0 = i > 0 ? p[i - 1] : closePath ? p[p.Count - 2] : p[0];
                Vector3 p3 = i + 2 < p.Count ? p[i + 2] : closePath ? p[1] : p[p.Count - 1];
                for (int s = 0; s < Subdivisions; s++)
                {
                    float t = (float)s / Subdivisions;
                    points.Add(0.5f * (2f * p[i] + (p[i + 1] - p0) * t + (2f * p0 - 5f * p[i] + 4f * p[i + 1] - p3) * (t * t)
                        + (3f * p[i] - p0 - 3f * p[i + 1] + p3) * (t * t * t)));
                }
            }
            points.Add(p[p.Count - 1]);
            lengths = new List<float> { 0f };
            for (int i = 1; i < points.Count; i++)
            {
                lengths.Add(lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]));
            }
        }

        private Vector3 At(float f)
        {
            float d = f * lengths[lengths.Count - 1];
            for (int i = 1; i < points.Count; i++)
            {
                if (d <= lengths[i] && lengths[i] > lengths[i - 1])
                {
                    return Vector3.Lerp(points[i - 1], points[i], (d - lengths[i - 1]) / (lengths[i] - lengths[i - 1]));
                }
            }
            return points[points.Count - 1];
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (!instance)
            {
                var go = new GameObject("[DOTween]");
                instance = go.AddComponent<TweenRunner>();
                DontDestroyOnLoad(go);
            }
            tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.playing)
                {
                    tween.Advance(Time.deltaTime);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    public static class DOTweenExtensions
    {
        /// <summary>
        /// The pathMode argument is ignored; in DOTween it sets how SetLookAt orients the target.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            var tween = new Tweener(target, path, duration, pathType);
            TweenRunner.Add(tween);
            return tween;
        }

        public static Tweener SetOptions(this Tweener t, bool closePath)
        {
            t.closePath = closePath;
            return t;
        }

        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            t.lookAhead = lookAhead;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        public static void Kill(this Tween t)
        {
            if (t != null)
            {
                t.active = false;
            }
        }
    }
}
