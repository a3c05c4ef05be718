/*
 * Binds GridRepGenereic to ResourceCell cells stored in a ResourceCellArray; it adds no members.
 */
using EduUtils.GameUtil;

public class ResourceGrid : GridRepGenereic<ResourceCell, ResourceCellArray>
{

}
