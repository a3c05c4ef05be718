using EduUtils.Visual;

namespace EduUtils.Events
{
    /// <summary>Pointer events whose target is the object's ObjectSequence.</summary>
    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
    {
    }
}
