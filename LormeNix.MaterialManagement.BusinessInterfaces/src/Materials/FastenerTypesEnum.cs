namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The kind of a fastener; the values are those of the catalogue's FastenerType.
    /// </summary>
    [ApplicableToEnumTypeProperty]
    public enum FastenerTypesEnum
    {
        Undefined = 0,
        Nail = 1,
        Screw = 2,
        Bolt = 4,
        Nut = 8,
        Washer = 16,
        ThreadedRod = 32,
        Coupler = 64,
        ZRod = 128,
        Tensioner = 256,
        Epoxy = 512,
        Misc = 1024,
    }
}
