/*
 * Mouse event component whose events carry the MinefieldCell, so MinefieldLevel handlers get the
 * clicked cell directly.
 */
using EduUtils.Events;
using UnityEngine;

    public class MinefieldCellMouseEvent : GenericMouseEvent<MinefieldCell>  {

    }
