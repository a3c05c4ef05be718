namespace EduUtils.Events
{
    /// <summary>What the pointer did to an object: button down or up over it, down and up on it, moved onto or off it.</summary>
    public enum MouseEventType
    {
        DOWN,
        UP,
        CLICK,
        ENTER,
        EXIT
    }
}
