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
        RightToLeft
    }
}
