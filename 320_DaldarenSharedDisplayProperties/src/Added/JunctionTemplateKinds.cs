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
        Ladder = LadderLocation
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
}
