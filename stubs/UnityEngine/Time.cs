// Stand-in for the Unity engine: Time (game time in fixed frames).
namespace UnityEngine
{
    /// <summary>Game time: each frame lasts Engine.FrameTime; inside FixedUpdate the fixed step applies.</summary>
    public static class Time
    {
        public static float time => (float)(Engine.s_InFixed ? Engine.FixedNow : Engine.Now);
        public static float deltaTime => Engine.s_InFixed ? Engine.FixedTime : Engine.FrameTime;
        public static float fixedDeltaTime => Engine.FixedTime;
        public static float fixedTime => (float)Engine.FixedNow;
        public static float timeSinceLevelLoad => time;
        public static float unscaledTime => time;
        public static float unscaledDeltaTime => deltaTime;
        public static float realtimeSinceStartup => (float)Engine.Now;
        public static int frameCount => (int)Engine.FrameCount;
    }
}
