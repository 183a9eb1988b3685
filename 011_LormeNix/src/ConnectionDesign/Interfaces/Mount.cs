namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// None means no mount type is set.
    /// </summary>
    public enum Mount
    {
        None,
        Face,
        Top,
        TopMounted = Top,
        SideMounted = Face,
        EndMounted = 3,
        Girder,
        Straight = Top,
        Slope = Face,
        // Read by part 108 (connection design of a truss's hangers).
        Rafter = Girder + 1,
    }
}
