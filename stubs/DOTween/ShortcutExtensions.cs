// Stand-in for DOTween (DG.Tweening), written from the scripts' calls: the DO* shortcuts on Transform and DOKill.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Make(target, duration, () => start = target.position, e => target.position = Lerp(start, endValue, e));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, 0, endValue, duration, () => target.position, v => target.position = v);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, 1, endValue, duration, () => target.position, v => target.position = v);
        }

        /// <summary>With snapping, every value put is rounded to whole numbers.</summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return Make(target, duration, () => start = target.localPosition, e =>
            {
                Vector3 p = Lerp(start, endValue, e);
                if (snapping)
                {
                    p = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), (float)Math.Round(p.z));
                }
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, 0, endValue, duration, () => target.localPosition, v => target.localPosition = v);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, 1, endValue, duration, () => target.localPosition, v => target.localPosition = v);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Make(target, duration, () => start = target.localScale, e => target.localScale = Lerp(start, endValue, e));
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, 1, endValue, duration, () => target.localScale, v => target.localScale = v);
        }

        /// <summary>
        /// Fast: to the end angles the short way. LocalAxisAdd: endValue is a turn added in full.
        /// The games turn about z only, where a turn about the local axis adds to the euler angles.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero;
            Vector3 end = Vector3.zero;
            return Make(target, duration, () =>
            {
                start = target.eulerAngles;
                if (mode == RotateMode.LocalAxisAdd)
                {
                    end = start + endValue;
                }
                else
                {
                    end = new Vector3(start.x + ShortTurn(start.x, endValue.x), start.y + ShortTurn(start.y, endValue.y),
                        start.z + ShortTurn(start.z, endValue.z));
                }
            }, e => target.eulerAngles = e == 1f && mode == RotateMode.Fast ? endValue : Lerp(start, end, e));
        }

        /// <summary>
        /// Moves to endValue while hopping numJumps times, each hop rising jumpPower above the straight path.
        /// </summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 start = Vector3.zero;
            int hops = Math.Max(1, numJumps);
            return TweenManager.Add(new Sequence(), target, duration, () => start = target.position, e =>
            {
                Vector3 p = Lerp(start, endValue, e);
                float hop = e * hops;
                float f = hop - (float)Math.Floor(hop);
                if (e < 1f)
                {
                    // Each hop is a parabola: 0 at its ends, jumpPower in its middle.
                    p.y += jumpPower * 4f * f * (1f - f);
                }
                target.position = p;
            });
        }

        /// <summary>Adds byValue to the position bit by bit, so blendable tweens on one target add up.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return Blend(target, byValue, duration, () => target.position, v => target.position = v);
        }

        /// <summary>Adds byValue to the euler angles bit by bit (turns about z in the games).</summary>
        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration)
        {
            return Blend(target, byValue, duration, () => target.eulerAngles, v => target.eulerAngles = v);
        }

        /// <summary>Adds byValue to the local scale bit by bit.</summary>
        public static Tweener DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
        {
            return Blend(target, byValue, duration, () => target.localScale, v => target.localScale = v);
        }

        /// <summary>Kills every tween of target; with complete, each first jumps to its end. Returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        private static Tweener Make(Transform target, float duration, Action onStart, Action<float> apply)
        {
            return TweenManager.Add(new Tweener(), target, duration, onStart, apply);
        }

        // Tweens one component (0 x, 1 y) of a vector to endValue, leaving the others as they are.
        private static Tweener Axis(Transform target, int axis, float endValue, float duration, Func<Vector3> get, Action<Vector3> set)
        {
            float start = 0f;
            return Make(target, duration, () => start = get()[axis], e =>
            {
                Vector3 v = get();
                v[axis] = Lerp(start, endValue, e);
                set(v);
            });
        }

        // Each step adds only what the last step has not added yet.
        private static Tweener Blend(Transform target, Vector3 byValue, float duration, Func<Vector3> get, Action<Vector3> set)
        {
            Vector3 added = Vector3.zero;
            return Make(target, duration, () => added = Vector3.zero, e =>
            {
                Vector3 now = e == 1f ? byValue : byValue * e;
                set(get() + (now - added));
                added = now;
            });
        }

        // Progress 1 gives exactly b.
        private static float Lerp(float a, float b, float e)
        {
            return e == 1f ? b : a + (b - a) * e;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e), Lerp(a.z, b.z, e));
        }

        // The signed turn from one angle to another, in (-180, 180].
        private static float ShortTurn(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d <= -180f)
            {
                d += 360f;
            }
            return d;
        }
    }
}
