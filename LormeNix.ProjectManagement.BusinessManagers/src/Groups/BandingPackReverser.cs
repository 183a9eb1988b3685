namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The banding pack reverser that the projects shell (part 182) and the load test (part 075)
    /// register beside <see cref="GroupReverser"/>. No file resolves it or reads a member of it
    /// yet, so the contract declares none.
    /// </summary>
    public interface IBandingPackReverser
    {
    }

    public class BandingPackReverser : IBandingPackReverser
    {
    }
}
