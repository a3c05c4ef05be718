/*
 * A non-generic GenericMouseEvent bound to ResourceCell, with no members of its own.
 */
using EduUtils.Events;

public class ResourceCellMouseEvent : GenericMouseEvent<ResourceCell>
{
}
