namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a wall end meets its neighbour, as the outer stud assembly at that end is framed: a
    /// square end (no neighbour, or one butting, perpendicular or in line), a free end, a 45 degree
    /// mitre or another corner. The order is the plan checker's sub type index.
    /// </summary>
    public enum OuterStudCornerType
    {
        SquareEnd,
        FreeEnd,
        MiteredEnd,
        CornerEnd
    }
}
