namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Costing.Labor
{
    /// <summary>
    /// Builds the conditions of labor costing (the model import, part 182, and the management
    /// integration, part 153, register it). No file resolves it or reads a member of it yet, so
    /// the contract declares none.
    /// </summary>
    public interface IConditionBuilderProcessor
    {
    }

    public class ConditionBuilderProcessor : IConditionBuilderProcessor
    {
    }
}
