namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The product of a sheet; the values are those of the catalogue's SheetProductType. General is
    /// the product a user-defined sheet reports when it stores none.
    /// </summary>
    [ApplicableToEnumTypeProperty]
    public enum SheetProductTypeEnum
    {
        None,
        ComplySheet,
        GypsumBoard,
        OrientedStrandBoard,
        Plywood,
        WaferBoard,
        Chipboard,
        EnhancedOrientedStrandBoard,
        WoodSheathingWithMoistureBarrier,
        InsulatedSheathing,
        General,
    }
}
