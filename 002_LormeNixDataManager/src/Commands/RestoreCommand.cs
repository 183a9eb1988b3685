/*
 * Restores a database from a file chosen in the file path dialog, requiring sysadmin rights. The
 * overwrite check is skipped for this mode. Success refreshes the profile list and then the
 * database's properties.
 */
using LormeNix.DataManager.Properties;

namespace LormeNix.DataManager.Commands
{
  public sealed class RestoreCommand : DatabaseCommandBase
  {
    public RestoreCommand(DatabaseProfilesViewModel parent) :
      base(parent,
           DatabaseCommandMode.Restore,
           Resources.RestoreDatabase_Title,
           Resources.RestoreDatabase_Completed,
           new RestoreDatabaseProgressWorker(),
           DatabaseBuilderAPI.DatabasePermissions.SysAdmin)
    {
    }

    protected override void OnAfterWorkerSuccess(DatabasePropertyInfo parameter)
    {
      ViewModel.ParentViewModel.RefreshSelectableProfilesList(viewDetails: true);
      DataManagerBC.Instance.FillDatabaseProperties(parameter);
    }
  }
}
