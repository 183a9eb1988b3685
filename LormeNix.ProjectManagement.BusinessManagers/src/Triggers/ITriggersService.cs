namespace LormeNix.ProjectManagement.BusinessManagers.Triggers
{
    /// <summary>
    /// Runs the facility's configured triggers for changes of projects, transactions and
    /// structures (the multi family job creation runs them for the jobs it creates).
    /// </summary>
    public interface ITriggersService
    {
    }
}
