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
        LOD4,
        // Part 062's names: its dialog's full metadata level and fullest truss level (read by the
        // tests under these names); Unknown is no selection.
        FullLOD = LOD4,
        IFCTruss_Full = LOD4,
        Unknown = -1,
        // Part 204's wall level 100, the wall as its type only: a level of its own no dialog offers.
        LOD100 = LOD4 + 1
    }

    public enum IFCVersion
    {
        IFC4,
        // Part 062: the IFC4 reference view its dialog offers, and the IFC2x3 schema.
        IFC2X3
    }

    public enum IFCExportUnits
    {
        Imperial,
        Metric,
    }

    /// <summary>
    /// The kinds of export errors.
    /// </summary>
    public enum IFCExceptionTypeEnum
    {
        Unknown,
        INFORMATION,
        WARNING,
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
        UserDefined,
        // Part 204: a wall exported as a stud wall only (the lowest level of detail).
        STUDWALL
    }
}
