/*
 * Runs a lite backup through the file path dialog, enabled only with sysadmin rights for databases
 * that support it; nothing is refreshed afterwards.
 */
using LormeNix.DataManager.Properties;

namespace LormeNix.DataManager.Commands
{
  public sealed class LiteBackupCommand : DatabaseCommandBase
  {
    public LiteBackupCommand(DatabaseProfilesViewModel parent) :
      base(parent,
           DatabaseCommandMode.LiteBackup,
           Resources.LiteBackupDatabase_Title,
           Resources.LiteBackupDatabase_Completed,
           new LiteBackupDatabaseProgressWorker(),
           DatabaseBuilderAPI.DatabasePermissions.SysAdmin)
    {
    }

    public override bool CanExecute(object parameter)
    {
      var propertyInfo = parameter as DatabasePropertyInfo;
      // A null parameter fails both checks, and an unsupported database stays disabled even with
      // sysadmin rights.
      return base.CanExecute(parameter) && (propertyInfo?.SupportsLiteBackup ?? false);
    }

    protected override void OnAfterWorkerSuccess(DatabasePropertyInfo parameter)
    {
    }
  }
}
