using System;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>Angle and launch helpers for 2D games.</summary>
    public static class Geom
    {
        /// <summary>The same angle in degrees, brought into [0, 360).</summary>
        public static float normalRotation(float angle)
        {
            float result = angle % 360f;
            if (result < 0)
            {
                result += 360f;
            }
            return result >= 360f ? 0f : result;
        }

        /// <summary>
        /// Sets the body's velocity so that, launched from `from` at `speed` under its gravity, it flies through `to`:
        /// the flatter of the two angles that reach, or 45 degrees toward the target when it is out of reach.
        /// </summary>
        public static void launchObj(Rigidbody2D body, Vector3 from, Vector3 to, float speed)
        {
            double dx = to.x - from.x;
            double dy = to.y - from.y;
            double distance = Math.Abs(dx);
            double g = -Physics2D.gravity.y * body.gravityScale;
            double angle;
            if (g <= 0 || distance < 1e-5)
            {
                // Without gravity pulling down, or with the target straight above or below, aim right at it.
                angle = Math.Atan2(dy, distance);
            }
            else
            {
                double v2 = (double)speed * speed;
                double root = v2 * v2 - g * (g * distance * distance + 2 * dy * v2);
                angle = root < 0 ? Math.PI / 4 : Math.Atan((v2 - Math.Sqrt(root)) / (g * distance));
            }
            double side = dx < 0 ? -1 : 1;
            body.velocity = new Vector2((float)(side * speed * Math.Cos(angle)), (float)(speed * Math.Sin(angle)));
        }
    }
}
