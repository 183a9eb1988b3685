namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The kinds of floor accessories a default material is looked up for (packers take Blocking's).
    /// </summary>
    public enum AllTypeOfAccessory
    {
        Block,
        Blocking,
        SquashBlocks
    }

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
