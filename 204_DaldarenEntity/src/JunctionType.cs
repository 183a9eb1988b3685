namespace Daldaren.Entity
{
    /// <summary>
    /// How a junction joins its wall to the connecting one: butting, running through, a corner at
    /// the wall's start or end, or a break at the side or in the middle of a junction at either end.
    /// Start kinds stay anchored at their start, end kinds at their end.
    /// </summary>
    public enum JunctionType
    {
        None,
        Normal,
        Butting,
        RUNNING,
        StartCorner,
        EndCorner,
        StartSideBreak,
        EndSideBreak,
        StartMidJunctionBreak,
        EndMidJunctionBreak
    }
}
