// Stand-in for DOTween (DG.Tweening), written from the scripts' calls: the ease curves (Penner's formulas).
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        /// <summary>Eased progress for t in [0, 1]; 0 maps to 0 and 1 to 1.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2.0);
                case Ease.InExpo:
                    return t == 0f ? 0f : (float)Math.Pow(2.0, 10.0 * (t - 1.0));
                case Ease.OutExpo:
                    return t == 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
                case Ease.OutBounce:
                    return OutBounce(t);
                default:
                    return t;
            }
        }

        // Four parabolic hops of falling height, the last one ending at 1.
        private static float OutBounce(float t)
        {
            const float k = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return k * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return k * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return k * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return k * t * t + 0.984375f;
        }
    }
}
