namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// The truss library values as a service, as the projects shell and the load test (part 075)
    /// register it. No file resolves it or reads a member of it yet, so the contract declares none.
    /// </summary>
    public interface ITrussLibraryValueService
    {
    }

    public class TrussLibraryValueService : ITrussLibraryValueService
    {
    }
}
