// The enumerations of the IFC export's arguments (part 035), with the values it names.
namespace Daldaren.ServiceInterfaces.IFCExporter.Enums
{
    /// <summary>
    /// Levels of detail of an export.
    /// </summary>
    public enum IFCLOD
    {
        LOD2,
        LOD3,
        LOD4
    }

    public enum IFCVersion
    {
        IFC4
    }

    public enum IFCExportUnits
    {
        Imperial,
        Metric
    }

    /// <summary>
    /// The kinds of export errors.
    /// </summary>
    public enum IFCExceptionTypeEnum
    {
        Unknown,
        INFORMATION,
        WARNING
    }

    public enum BeamType
    {
        NotDefined,
        Girder,
        Joist,
        Header,
        Purlin,
        Stringer
    }

    public enum ComplexType
    {
        Truss,
        BoxTruss,
        FloorJoist,
        GableTruss,
        InvertedTruss,
        OpenWebTruss,
        RafterTruss,
        StickFrameWall,
        Girder,
        Toothpick,
        FlatTruss
    }

    /// <summary>
    /// The kinds of decking; the export reads floor replacement decking under both of its names.
    /// </summary>
    public enum DeckingType
    {
        Decking,
        RidgeDecking,
        FloorReplacementDecking,
        FloorReplacement = FloorReplacementDecking
    }

    public enum ColumnTypeEnum
    {
        Column,
        Pole,
        TubularBuilding
    }

    public enum FastenerTypeEnum
    {
        ScrewNailSheetRock,
        NailGang,
        ScrewRebarConnection,
        ScrewNailGirder
    }

    public enum SlabTypeEnum
    {
        Landing,
        Ceiling,
        Roof,
        LevelOne,
        Basement,
        OverheadOne
    }

    public enum MemberTypeEnum
    {
        Filler,
        EndCut,
        CriptStud,
        Stud,
        Brace,
        WallChord,
        StackChord,
        EaveChord,
        ShearStud,
        StackStud,
        CollarBrace,
        GableStud,
        FilterHeader,
        CornerHeader
    }

    public enum BuildingElementProxyTypeEnum
    {
        Mobilization,
        Manhauling,
        ConstructionEquipment,
        TemporaryHoistingDevice,
        ProtectiveEquipment,
        TowerCrane
    }

    public enum BuildingElementPartTypeEnum
    {
        Decking,
        RidgeDecking,
        FooterDecking,
        AnchoredPlate
    }

    public enum PlateTypeEnum
    {
        MTruss,
        Shearwall,
        LateralSheet,
        PlateArray
    }

    public enum WallTypeEnum
    {
        ShearWallExterior,
        ShearWallInterior,
        ExteriorLoadbearingWall,
        InteriorLoadbearingWall,
        ExteriorNonBearingWall,
        InteriorNonBearingWall,
        StraightWall,
        PonyWall,
        MonolithicWall,
        UserDefined
    }
}
