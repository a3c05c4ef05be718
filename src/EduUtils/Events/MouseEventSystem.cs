using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>Pointer events whose target is the GameObject itself.</summary>
    public class MouseEventSystem : GenericMouseEvent<GameObject>
    {
    }
}
