/*
 * Grid of BunnyWalkCell that BunnyWalkLevel iterates and queries for neighbours.
 */
using EduUtils.GameUtil;

public class BunnyWalkGrid : GridRepGenereic<BunnyWalkCell, BunnyWalkCellArray>
{
}
