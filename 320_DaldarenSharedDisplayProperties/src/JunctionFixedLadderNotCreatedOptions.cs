namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What a wall does with a junction's fixed ladder (studs at the wall's stud spacing) that
    /// can not be made from the studs already there: leave the junction as it is framed, or shift
    /// the studs into a true frame at the spacing. Written from its callers (part 204's junction).
    /// </summary>
    public enum JunctionFixedLadderNotCreatedOptions
    {
        LeaveAsFramed,
        CreateTrueFrame
    }
}
