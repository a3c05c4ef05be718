/*
 * Turns a transform about z, keeping its x and y euler angles, so that its right axis faces a
 * point or another transform's position.
 */
using System;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>Turns a transform about z so that its right axis points at a target.</summary>
    public static class LookAt2DExtension
    {
        public static void LookAt2D(this Transform t, Transform target)
        {
            t.LookAt2D(target.position);
        }

        public static void LookAt2D(this Transform t, Vector3 target)
        {
            float dx = target.x - t.position.x;
            float dy = target.y - t.position.y;
            // A target at the same x and y gives no direction, so the rotation is left unchanged.
            if (dx == 0 && dy == 0)
            {
                return;
            }
            // Degrees counterclockwise from +x: a target straight above (dx 0, dy 1) gives 90.
            float angle = (float)(Math.Atan2(dy, dx) * 180.0 / Math.PI);
            Vector3 euler = t.eulerAngles;
            t.eulerAngles = new Vector3(euler.x, euler.y, angle);
        }
    }
}
