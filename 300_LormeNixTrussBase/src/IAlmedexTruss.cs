using System;
using LormeNix.FabricatedItems;


namespace LormeNix.TrussBase
{
    /// <summary>
    /// Truss entity that also exposes its defaults with the Almedex-specific type.
    /// </summary>
    public interface IAlmedexTruss : ITruss, IEntityItem, ICloneable
    {
        IAlmedexTrussDefaults Defaults { get; }
        new string Name { get; }
        int Plies { get; }
        float TopChordPitch { get; }
    }
}
