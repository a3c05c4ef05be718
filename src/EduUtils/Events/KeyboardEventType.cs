namespace EduUtils.Events
{
    /// <summary>DOWN in the frame a key goes down; PRESSED in every frame it is held, that first frame included.</summary>
    public enum KeyboardEventType
    {
        DOWN,
        PRESSED
    }
}
