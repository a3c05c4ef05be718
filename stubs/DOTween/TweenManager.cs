// Stand-in for DOTween (DG.Tweening), written from the scripts' calls: the list of live tweens, run in the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        // Finished and killed tweens stay in the list (inactive) until the end of the next update,
        // so callbacks may add and kill tweens while it is walked.
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;

        internal static T Add<T>(T tween, object target, float duration, Action onStart, Action<float> apply) where T : Tween
        {
            if (!hooked)
            {
                Engine.FrameUpdate += Update;
                hooked = true;
            }
            tween.target = target;
            tween.duration = duration;
            tween.onStart = onStart;
            tween.apply = apply;
            tweens.Add(tween);
            return tween;
        }

        /// <summary>Kills every live tween of target; with complete, each first jumps to its end and runs OnComplete.</summary>
        internal static int Kill(object target, bool complete)
        {
            int killed = 0;
            for (int i = 0; i < tweens.Count; i++)
            {
                Tween t = tweens[i];
                if (!t.active || t.target != target)
                {
                    continue;
                }
                t.active = false;
                killed++;
                if (complete)
                {
                    try
                    {
                        t.Finish();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    t.RunOnComplete();
                }
            }
            return killed;
        }

        // Once a frame: tweens made during this update start in the next one.
        private static void Update()
        {
            float dt = Time.deltaTime;
            int count = tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween t = tweens[i];
                if (!t.active)
                {
                    continue;
                }
                if ((t.target as UnityEngine.Object) == null)
                {
                    t.active = false;
                    continue;
                }
                bool done;
                try
                {
                    done = t.Advance(dt);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.active = false;
                    continue;
                }
                if (done)
                {
                    t.active = false;
                    t.RunOnComplete();
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }
}
