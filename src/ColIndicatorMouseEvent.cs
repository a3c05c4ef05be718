/*
 * Specializes the generic mouse event for ColIndicator, adding no members.
 */
using EduUtils.GameUtil;
using EduUtils.Events;

public class ColIndicatorMouseEvent : GenericMouseEvent<ColIndicator>
{

}
