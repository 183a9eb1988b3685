namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The class of a material, which picks the engineering properties that describe it. The short
    /// codes (Mem, Sheet, HPLT, ISHP, REWP, WSTP, Fastener, MetalWeb, SteelHdr) name the same
    /// classes as the long names the engineering properties factory registers.
    /// </summary>
    public enum MaterialClassType
    {
        Lumber,
        Mem = Lumber,
        SquareShape,
        SolidSawnTimber,
        StructuralCompositeLumber,
        ProductLine,
        Plate,
        SheetModeling,
        Sheet = SheetModeling,
        WoodSheetMaterial,
        CFS,
        HingePlate,
        HPLT = HingePlate,
        IShapeEWP,
        ISHP = IShapeEWP,
        GenericSteelConnector,
        RectangularShapeEWP,
        REWP = RectangularShapeEWP,
        Trus90,
        Steel,
        BaseSteel,
        SteelHeader,
        SteelHdr = SteelHeader,
        WallStripBracingAssembly,
        WSTP = WallStripBracingAssembly,
        WallBracingAssembly,
        Connector,
        Fastener = Connector,
        Posi,
        MetalWeb = Posi,
        Eliminator,
        Assembly,
        Zion,
    }
}
