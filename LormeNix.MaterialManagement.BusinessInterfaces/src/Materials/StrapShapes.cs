namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The cross-section of a strip or strap brace; the values are those of the catalogue's StrapShapeType.
    /// </summary>
    public enum StrapShapes
    {
        LShape = 1,
        Flat,
        TShape,
    }
}
