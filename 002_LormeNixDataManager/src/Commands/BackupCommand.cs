/*
 * Backs up a database through the file path dialog and backup worker, requiring sysadmin rights.
 */
using LormeNix.DataManager.Properties;

namespace LormeNix.DataManager.Commands
{
  public sealed class BackupCommand : DatabaseCommandBase
  {
    public BackupCommand(DatabaseProfilesViewModel parent) :
      base(parent,
           DatabaseCommandMode.Backup,
           Resources.BackupDatabase_Title,
           Resources.BackupDatabase_Completed,
           new BackupDatabaseProgressWorker(),
           DatabaseBuilderAPI.DatabasePermissions.SysAdmin)
    {
    }
    /// <summary>
    /// Runs only when the worker reports success, so a failed backup leaves the shown properties
    /// unchanged.
    /// </summary>
    protected override void OnAfterWorkerSuccess(DatabasePropertyInfo parameter)
    {
      DataManagerBC.Instance.FillDatabaseProperties(parameter);
    }
  }
}
