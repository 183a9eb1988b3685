using System;

namespace LormeNix.Modifications
{
    /// <summary>
    /// Serializable; order sets the implicit values, so append new members only.
    /// </summary>
    [Serializable]
    public enum OutlookersDirecEnum
    {
        OutsideIn,
        PeakOut,
        CenterOut,
        LeftToRight,
        RightToLeft,
        // Part 167's default notch direction: a new value.
        BOTTOM
    }
}
