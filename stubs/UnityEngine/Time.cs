// Stand-in for the Unity engine: Time (game time in fixed frames).
namespace UnityEngine
{
    /// <summary>Game time: each frame lasts Engine.FrameTime; inside FixedUpdate the fixed step applies.</summary>
    public static class Time
    {
        public static float deltaTime => Engine.s_InFixed ? Engine.FixedTime : Engine.FrameTime;
    }
}
