using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The lines of a wall's material layers (family PrimitiveFamily), one bit each: layer n of
    /// the primary face is bit n - 1, layer n of the secondary face bit n + 7 (see
    /// DisplayMaterialLayerProperties.GetMaximumLayerNumber). The elevation report (part 186)
    /// walks them in this order, the primary face's first.
    /// </summary>
    [Flags]
    public enum MaterialLayerID
    {
        PrimaryLayer1 = 1 << 0,
        PrimaryLayer2 = 1 << 1,
        PrimaryLayer3 = 1 << 2,
        PrimaryLayer4 = 1 << 3,
        PrimaryLayer5 = 1 << 4,
        PrimaryLayer6 = 1 << 5,
        PrimaryLayer7 = 1 << 6,
        PrimaryLayer8 = 1 << 7,
        SecondaryLayer1 = 1 << 8,
        SecondaryLayer2 = 1 << 9,
        SecondaryLayer3 = 1 << 10,
        SecondaryLayer4 = 1 << 11,
        SecondaryLayer5 = 1 << 12,
        SecondaryLayer6 = 1 << 13,
        SecondaryLayer7 = 1 << 14,
        SecondaryLayer8 = 1 << 15
    }
}
