/*
 * Base for commands whose worker exposes a DatabaseBuilderAPI. It keeps the worker typed so it can
 * hand that API to subclasses. Its OnExecute runs the worker with no dialog, so subclasses show
 * their own dialogs first and then call it.
 */
namespace LormeNix.DataManager.Commands
{
  public abstract class DatabaseBuilderAPICommandBase : CommandBase
  {
    private readonly DatabaseBuilderProgressWorker _worker;
    public DatabaseBuilderAPICommandBase(DatabaseProfilesViewModel parent, string startedStatus, string completedStatus, DatabaseBuilderProgressWorker progressWorker, LormeNix.DatabaseBuilderAPI.DatabasePermissions requiredPermissions) :
      base(parent, progressWorker, startedStatus, completedStatus, requiredPermissions)
    {
      _worker = progressWorker;
    }

    protected LormeNix.DatabaseBuilderAPI.DatabaseBuilderAPI DBBuilderAPI
    {
      get => _worker.DBBuilderAPI;
    }

    protected override void OnExecute(DatabasePropertyInfo parameter)
    {
      RunWorker(parameter);
    }
  }
}
