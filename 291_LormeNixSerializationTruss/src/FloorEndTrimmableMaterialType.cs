using System;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Floor End Trimmable Material Type
    /// </summary>
    public enum FloorEndTrimmableMaterialType : byte
    {
        /// <summary>
        /// 16" LormeNix Trimfit
        /// </summary>
        Trimfit16 = 0,

        /// <summary>
        /// 9.5" LormeNix I Joist
        /// </summary>
        IJoist16 = 1,

        /// <summary>
        /// 11.95" LormeNix I Joist
        /// </summary>
        IJoist18 = 2,

        /// <summary>
        /// 14" LormeNix I Joist
        /// </summary>
        IJoist30 = 3,

        /// <summary>
        /// 2x12 Solid Sawn
        /// </summary>
        SolidSawn2x12 = 4,

        /// <summary>
        /// 2x10 Solid Sawn
        /// </summary>
        SolidSawn2x10 = 5,

        /// <summary>
        /// 2x6 Solid Sawn
        /// </summary>
        SolidSawn2x6 = 6,

        /// <summary>
        /// 2x8 Solid Sawn
        /// </summary>
        SolidSawn2x8 = 7,

        /// <summary>
        /// Solid Sawn 2x10 with Vertical Web
        /// </summary>
        SolidSawn2x10WithVerticalWeb = 8,

        /// <summary>
        /// Solid Sawn 2x12 with Vertical Web
        /// </summary>
        SolidSawn2x12WithVerticalWeb = 9,
    }
}
