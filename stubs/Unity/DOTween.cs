// Stand-in for DOTween (DG.Tweening): moves on a transform that the frame loop of the UnityEngine
// stand-in advances over their duration. Every tween of the game is linear, so the ease is kept
// only as the call.
using System;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public class Tween
    {
        internal UnityEngine.Transform target;
        internal float duration;
        internal double startTime;
        /// <summary>Sets the target for a progress from 0 to 1; 1 lands exactly on the end value.</summary>
        internal Action<float> apply;

        public Tween SetEase(Ease ease) => this;
    }

    public static class ShortcutExtensions
    {
        static Tween Start(UnityEngine.Transform target, float duration, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, startTime = UnityEngine.PlayerLoop.now, apply = apply };
            UnityEngine.PlayerLoop.tweens.Add(tween);
            return tween;
        }

        public static Tween DOLocalMoveX(this UnityEngine.Transform target, float endValue, float duration)
        {
            float from = target.localPosition.x;
            return Start(target, duration, progress => target.localPosition.x = from + (endValue - from) * progress);
        }

        public static Tween DOLocalMoveY(this UnityEngine.Transform target, float endValue, float duration)
        {
            float from = target.localPosition.y;
            return Start(target, duration, progress => target.localPosition.y = from + (endValue - from) * progress);
        }

        public static Tween DOLocalMove(this UnityEngine.Transform target, UnityEngine.Vector3 endValue, float duration)
        {
            UnityEngine.Vector3 from = target.localPosition;
            return Start(target, duration, progress => target.localPosition = from + (endValue - from) * progress);
        }

        /// <summary>Shakes by up to strength, less as it ends, and returns to where it started.</summary>
        public static Tween DOShakePosition(this UnityEngine.Transform target, float duration, float strength)
        {
            UnityEngine.Vector3 from = target.localPosition;
            Random random = UnityEngine.Random.generator;
            return Start(target, duration, progress =>
            {
                float reach = strength * (1 - progress);
                target.localPosition = from + new UnityEngine.Vector3((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1, 0) * reach;
            });
        }
    }
}
