namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// The material costing helper that the projects shell (part 182) and the load test (part 075)
    /// register in their containers. No file resolves it or reads a member of it yet, so the
    /// contract declares none.
    /// </summary>
    public interface IMaterialCostingHelper
    {
    }

    public class MaterialCostingHelper : IMaterialCostingHelper
    {
    }
}
