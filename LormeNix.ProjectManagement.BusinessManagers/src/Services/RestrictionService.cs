namespace LormeNix.ProjectManagement.BusinessManagers.Services
{
    /// <summary>
    /// The rules of which structures may be changed (archived, purged, locked or restricted ones
    /// may not), shared by the project screens and gadgets through one instance. The dashboard
    /// (part 028) registers that instance in its container; the members come with the parts that
    /// call them.
    /// </summary>
    public interface IRestrictionService
    {
    }

    public class RestrictionService : IRestrictionService
    {
        public static RestrictionService Instance { get; } = new RestrictionService();
    }
}
