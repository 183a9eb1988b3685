using System;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Floor Topchord Step Detail Type
    /// </summary>
    public enum FloorTopChordStepDetailType : byte
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Ribbon
        /// </summary>
        Ribbon = 1,

        /// <summary>
        /// Sloped
        /// </summary>
        Sloped = 2,
    }
}
