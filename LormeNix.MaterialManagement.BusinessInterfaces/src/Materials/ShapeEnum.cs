namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The shape of the materials of a category; the values are those of the catalogue's ShapeType,
    /// with Unknown for a category that names none.
    /// </summary>
    public enum ShapeEnum : byte
    {
        Unknown = 0,
        Flat = 1,
        IShape = 2,
        Rectangular = 3,
        Strip = 4,
        Composite = 5,
        CShape = 6,
        Fastener = 7,
        Insulation = 8,
        TShape = 9,
        Receptacle = 10,
    }
}
