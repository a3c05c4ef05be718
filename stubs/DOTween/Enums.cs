// Stand-in for DOTween (DG.Tweening), written from the scripts' calls: the enums and the callback type they name.
namespace DG.Tweening
{
    /// <summary>Called when a tween ends.</summary>
    public delegate void TweenCallback();

    /// <summary>The eases the scripts name, plus OutQuad, DOTween's default.</summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        OutSine,
        InExpo,
        OutExpo,
        OutBounce,
    }

    public enum LoopType
    {
        /// <summary>Each loop starts again from the start value.</summary>
        Restart,
        /// <summary>Loops go forth and back.</summary>
        Yoyo,
    }

    public enum RotateMode
    {
        /// <summary>Turns to the end angle the short way (never more than 180 degrees per axis).</summary>
        Fast,
        /// <summary>The end value is a turn added to the current rotation, taken in full.</summary>
        LocalAxisAdd,
    }
}
