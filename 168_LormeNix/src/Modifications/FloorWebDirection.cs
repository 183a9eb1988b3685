/*
 * Lists floor web direction choices; declaration order sets their numbers, from ChaseFloating at 0
 * to Zweb at 7.
 */
using System;
using LormeNix.Cutting;

namespace LormeNix.Modifications
{
    [Serializable]
    public enum FloorWebDirection
    {
        ChaseFloating,
        ChaseCentered,
        Left,
        Right,
        OutsideIn,
        EqualPanel,
        EqualPanelSymmetrical,
        Zweb
    }
}
