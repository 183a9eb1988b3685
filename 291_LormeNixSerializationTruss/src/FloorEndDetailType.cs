using System;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Floor End Detail Type
    /// </summary>
    public enum FloorEndDetailType : byte
    {
        /// <summary>
        /// Top Ribbon
        /// </summary>
        TopRibbon = 0,

        /// <summary>
        /// Bottom Ribbon
        /// </summary>
        BottomRibbon = 1,

        /// <summary>
        /// Double Ribbon
        /// </summary>
        DoubleRibbon = 2,

        /// <summary>
        /// No Ribbon
        /// </summary>
        NoRibbon = 3,

        /// <summary>
        /// Fire Cut
        /// </summary>
        FireCut = 4,

        /// <summary>
        /// Trimmable End
        /// </summary>
        TrimmableEnd = 5,

        /// <summary>
        /// Raftercut
        /// </summary>
        RafterCut = 6,

        /// <summary>
        /// BC Holdback
        /// </summary>
        BCHoldback = 7,
    }
}
