/*
 * Names the measured and costed properties of a product or its components. Values are implicit,
 * from Area at 0 to Volume at 42, so inserting a member renumbers every one after it.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public enum ProductPropertyType
    {
        Area,
        NominalVolume,
        LinealLength,
        TotalComponentQuantity,
        TotalNumberOfUniqueDesigns,
        TotalComponentLumberPieces,
        MaximumComponentShippingHeight,
        MaximumComponentShippingLength,
        TotalWeight,
        TotalComponentPlateCost,
        TotalComponentLumberCost,
        TotalComponentLaborCost,
        TotalLooseItemCost,
        TotalComponentPlateWeight,
        TotalEWPLength,
        TotalWorkUnits,
        TotalSpecialOrderItemQuantity,
        MaximumComponentAlternateShippingHeight,
        MaximumComponentAlternateShippingLength,
        ConfigurationDimension,
        LapSidingArea,
        /// <summary>
        /// LinearLength (21) is separate from LinealLength (2), as TotalNominalVolume (41) is from
        /// NominalVolume (1). They are not aliases, so code switching on them must name each one it
        /// means.
        /// </summary>
        LinearLength,
        NominalBoardFoot_Volume,
        ProductItemAreaEdgeCost,
        ProductItemAreaSurface,
        ProductItemAreaSurfaceCost,
        ProductItemAreaWebCost,
        ProductItemBundles,
        ProductItemCoplanarDimension,
        ProductItemHorizontalDimension,
        ProductItemLength,
        ProductItemLengthCost,
        ProductItemMass,
        ProductItemNailCount,
        ProductItemPalletCount,
        ProductItemPalletDimension,
        ProductItemPieceCount,
        ProductItemVerticalDimension,
        ProductItemVolume,
        ProductItemWorkUnits,
        ProductItemWrapMass,
        TotalNominalVolume,
        Volume
    }
}
