/*
 * Copies a database through the file path dialog and copy worker, requiring sysadmin rights.
 */
using LormeNix.DataManager.Properties;

namespace LormeNix.DataManager.Commands
{
  public sealed class CopyCommand : DatabaseCommandBase
  {
    public CopyCommand(DatabaseProfilesViewModel parent) :
      base(parent,
           DatabaseCommandMode.Copy,
           Resources.CopyDatabase_Title,
           Resources.CopyDatabase_Completed,
           new CopyDatabaseProgressWorker(),
           DatabaseBuilderAPI.DatabasePermissions.SysAdmin)
    {
    }

    protected override void OnAfterWorkerSuccess(DatabasePropertyInfo parameter)
    {
      // ViewModel is the file path view model set in OnExecute, so this relies on that dialog
      // having run first.
      this.ViewModel.ParentViewModel.RefreshSelectableProfilesList(viewDetails: true);
      DataManagerBC.Instance.FillDatabaseProperties(parameter);
    }
  }
}
