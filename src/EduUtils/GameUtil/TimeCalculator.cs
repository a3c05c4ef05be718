using System;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>Turns a distance into a duration at a steady pace: `time` seconds for every `distance` units.</summary>
    public class TimeCalculator
    {
        private readonly float distance;
        private readonly float time;

        public TimeCalculator(float distance, float time)
        {
            this.distance = distance;
            this.time = time;
        }

        public float calcTime(float distance)
        {
            return Math.Abs(distance) / this.distance * time;
        }

        public float calcTime(Vector3 from, Vector3 to)
        {
            float dx = to.x - from.x;
            float dy = to.y - from.y;
            float dz = to.z - from.z;
            return calcTime((float)Math.Sqrt(dx * dx + dy * dy + dz * dz));
        }
    }
}
