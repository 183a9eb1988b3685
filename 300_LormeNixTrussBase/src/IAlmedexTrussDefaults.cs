using System;
using LormeNix.Defaults;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// Defaults that add Almedex basics and design information to the general truss defaults.
    /// </summary>
    public interface IAlmedexTrussDefaults : ITrussDefaults, IGeneralDefaults, ICloneable
    {
        IAlmedexBasics Basics { get; }
        IAlmedexDesignInfo DesignInfo { get; }
    }
}
