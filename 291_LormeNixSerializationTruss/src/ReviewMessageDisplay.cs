/*
 * Serializable flags choosing where a review message shows, as single bits from 0x1 to 0x10.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    [Serializable]
    [Flags]
    public enum ReviewMessageDisplay
    {
        User = 0x1,

        Design = 0x2,

        Manufacture = 0x4,

        General = 0x8,

        Quote = 0x10,

        DesignManufacture = Design | Manufacture,

        /// <summary>
        /// Equals 0x7, so General and Quote are not included.
        /// </summary>
        AllOutputs = User | Design | Manufacture,
    }
}
