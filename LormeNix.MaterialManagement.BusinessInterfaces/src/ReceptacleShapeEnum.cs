namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The outline of a user-defined receptacle.
    /// </summary>
    [ApplicableToEnumTypeProperty]
    public enum ReceptacleShapeEnum
    {
        Rectangular,
        Circular,
        // The shape of a receptacle with no values yet.
        Void
    }
}
