namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The kind of junction a junction template frames (part 204's junction and its simulator
    /// template): members placed against the butting wall, members floating on one line, a ladder
    /// placed where the junction needs it, or a ladder fixed on the wall's stud layout.
    /// <c>Ladder</c> is the junction's other name of the placed ladder.
    /// </summary>
    public enum JunctionFabricationType
    {
        Standard,
        Floating,
        LadderLocation,
        FixedLadder,
    }

    /// <summary>
    /// How a ladder template's rungs meet the wall: between the plates, or through to the top
    /// plate (an odd ladder, framed from its own studs).
    /// </summary>
    public enum LadderTypes
    {
        Standard,
        TopPlateIntersect
    }

    /// <summary>
    /// What a wall frames where a fixed ladder junction needs a second ladder (part 204's
    /// junction): nothing, a single stud, a double stud on the fixed or the odd ladder's layout,
    /// or one ladder for both.
    /// </summary>
    public enum DoubleLadderOptions
    {
        DoNotCreate,
        CreateSingleStud,
        CreateDoubleStud_Fixed,
        CreateDoubleStud_Odd,
        OneLadder
    }

    /// <summary>
    /// How an opening's sill runs through its jack (trimmer) studs: not at all, through the one
    /// ply of a single-ply jack, through the inner ply, through all plies, or through both sides'.
    /// </summary>
    public enum RunSillThroughJacksEnum
    {
        None,
        OneOfOne,
        InnerPly,
        AllPlys,
        Both
    }
}
