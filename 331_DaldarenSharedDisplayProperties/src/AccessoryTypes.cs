namespace Daldaren.Shared.DisplayProperties
{
    // AllTypeOfAccessory stands in part 323 (Daldaren/Shared/DisplayProperties/AccessoryKinds.cs): the floor
    // truss accessory's settings there name it.

    /// <summary>
    /// How an accessory (a step floor's packers) is built: by quantity, of a generic material of
    /// the entered size (the default: the packer's default material is made generic), or from a
    /// chosen material (once SquashBlockBuildType).
    /// </summary>
    public enum AccessoryBuildType
    {
        Quantity,
        Material
    }
}
