// Stand-in of DOTween: the tweens that the game's scripts start, run on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, OutQuad }
    public enum LoopType { Restart, Yoyo, Incremental }

    public class Tweener
    {
        internal Component target;
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool started;

        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener SetLoops(int count, LoopType type) { loops = count; loopType = type; return this; }

        /// <summary>Moves on by dt; false once every loop has run.</summary>
        internal bool Step(float dt)
        {
            if (!started) { started = true; from = get(); }
            elapsed += dt;
            var t = Math.Min(1f, elapsed / duration);
            set(Vector3.Lerp(from, to, ease == Ease.Linear ? t : t * (2 - t)));
            if (t < 1) return true;
            if (loops > 0 && --loops == 0) return false;
            elapsed -= duration;
            // LoopType.Yoyo takes the same path as Restart in this stub, unlike DOTween, where
            // each Yoyo loop plays backwards.
            if (loopType == LoopType.Incremental) { var d = to - from; from = to; to = to + d; }
            return true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> running = new List<Tweener>();

        internal static Tweener Start(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration)
        {
            var t = new Tweener { target = target, get = get, set = set, to = to, duration = duration };
            running.Add(t);
            return t;
        }

        internal static void Tick(float dt)
        {
            foreach (var t in running.ToList())
                if (t.target == null || !t.Step(dt)) running.Remove(t);
        }

        internal static void Kill(Component target) => running.RemoveAll(t => ReferenceEquals(t.target, target));
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Start(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

        /// <summary>
        /// Lerps the Euler angles directly in this stub, unlike DOTween's default RotateMode.Fast,
        /// which takes the shortest rotation.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Start(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
    }
}
