// Stand-in for DOTween (DG.Tweening), written from the scripts' calls: a tween and its playback over game time.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A value animated from a start (read when the tween starts, after its delay) to an end over a duration.
    /// </summary>
    public abstract class Tween
    {
        // Time sums of 1/60 s steps may miss the exact end by a rounding error; within this the tween is done.
        private const float Epsilon = 0.0001f;

        internal object target;
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onComplete;
        internal bool active = true;

        // Reads the start value(s).
        internal Action onStart;
        // Applies the progress: 0 puts the start value, 1 exactly the end value.
        internal Action<float> apply;

        private bool started;
        private float waited;
        private float elapsed;

        /// <summary>Moves the tween on by dt seconds; returns true when it has reached its end.</summary>
        internal bool Advance(float dt)
        {
            if (!started)
            {
                waited += dt;
                if (waited < delay - Epsilon)
                {
                    return false;
                }
                dt = Math.Max(0f, waited - delay);
                Start();
            }
            elapsed += dt;
            if (loops >= 0 && elapsed >= duration * loops - Epsilon)
            {
                apply(EndProgress());
                return true;
            }
            if (duration <= 0f)
            {
                apply(1f);
                return false;
            }
            int loop = (int)(elapsed / duration);
            float t = (elapsed - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            apply(EaseCurves.Evaluate(ease, t));
            return false;
        }

        /// <summary>Jumps to the end of the last loop (tweens without end stay where they are).</summary>
        internal void Finish()
        {
            if (loops < 0)
            {
                return;
            }
            if (!started)
            {
                Start();
            }
            apply(EndProgress());
        }

        /// <summary>Runs OnComplete; an exception there is logged and goes no further.</summary>
        internal void RunOnComplete()
        {
            if (onComplete == null)
            {
                return;
            }
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private void Start()
        {
            started = true;
            onStart();
        }

        // A yoyo with an even number of loops ends back at the start.
        private float EndProgress()
        {
            return loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f;
        }
    }

    /// <summary>A tween of one value.</summary>
    public sealed class Tweener : Tween
    {
    }

    /// <summary>A composed tween (DOJump makes one).</summary>
    public sealed class Sequence : Tween
    {
    }
}
