namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// ConstructType is enumeration of construct types, which are: Beam, Truss chords, Wall members, Nail riack, etc.
    /// </summary>
    /// <remarks>
    /// Chords refer to bottom chord, top chord, wedge and web.
    /// Wall member refers to wall top plate, wall bottom plate, wall stud and wall header.
    /// Tail rack will be treated the same way as truss, because these are singly supported on either end with
    /// the option of cantileveres reucsing the amount of support needed.
    /// </remarks>
    public enum ConstructType
    {
        /// <summary>
        /// Undefined describes that the construct type is undefined.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// WallMember describes for wall bottom plate; wall top plate; wall stud; and wall header;
        /// </summary>
        WallMember = 1,
        /// <summary>
        /// TrussBottomChord describes truss bottom chord types.
        /// </summary>
        TrussBottomChord = 2,
        /// <summary>
        /// TrussTopChord describes truss top chord types.
        /// </summary>
        TrussTopChord = 3,
        /// <summary>
        /// TrussEVChord describes truss end vertical types.
        /// </summary>
        TrussEVChord = 4,
        /// <summary>
        /// TrussWebChord DESCRIBES truss web types.
        /// </summary>
        TrussWebChord = 5,
        /// <summary>
        /// TrussCollarChord describes truss collar web types.
        /// </summary>
        TrussCollarChord = 6,
        /// <summary>
        /// Nailer describes truss nailer web types.
        /// </summary>
        Nailer = 7,
        /// <summary>
        /// WalingPlate describes truss waling plate web types.
        /// </summary>
        WalingPlate = 8,
        /// <summary>
        /// Beam describes beam types.
        /// </summary>
        Beam = 9,
        /// <summary>
        /// TrussBlock describes truss block types.
        /// </summary>
        TrussBlock = 10,
        CompressionMember = 11,
        TensionMember = 12,
        Wall = WallMember,
        Chord = 13,
        Common,
        Endwall,
        FixedTruss,
        Floor,
        GenericMember,
        Girder,
        Hanger,
        Headwall,
        Poss,
        RoofToWall,
        Shearwall,
        SpecialMember,
        Stud,
        Support,
        SwitchMember,
        Truss,
        WallBracing,
        WallToWall,
        // Read by part 108 (connection design of a truss's hangers).
        VertWeb,
        DiagWeb,
        HipHorzWeb,
        HipJackHorzWeb,
        SetWeb,
        TrussBearing,
        VeneerBearing,
        HoldDownBearingTopChord,
        HoldDownBearingBottomChord,
    }
}
