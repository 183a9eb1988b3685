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
        EndMounted = 3,
        Girder,
        // Read by part 108 (connection design of a truss's hangers).
        Rafter = Girder + 1,
    }
}
