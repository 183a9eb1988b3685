/*
 * Creates a new database on the parent's SQL Server instance. It builds its own connection info,
 * confirms sysadmin rights and lets the user name the database in the building dialog. It then
 * runs the create worker and adds the result to the parent's list.
 */
using System.Windows;
using LormeNix.DatabaseBuilderAPI;
using LormeNix.DataManager.Properties;

namespace LormeNix.DataManager.Commands
{
  public sealed class CreateNewDatabaseCommand : DatabaseBuilderAPICommandBase
  {
    private readonly DatabaseProfilesViewModel _parent;
    public CreateNewDatabaseCommand(DatabaseProfilesViewModel parent) :
      base(parent,
           Resources.CreateNewDatabase_Status,
           Resources.CreateNewDatabase_Complete,
           new CreateNewDatabaseProgressWorker(),
           DatabaseBuilderAPI.DatabasePermissions.SysAdmin)
    {
      _parent = parent;
    }

    /// <summary>
    /// Always enabled, because OnExecute ignores the incoming parameter and builds its own property
    /// info.
    /// </summary>
    public override bool CanExecute(object parameter)
    {
      return true;
    }

    protected override void OnExecute(DatabasePropertyInfo parameter)
    {
      DatabasePropertyInfo propertyInfo = new DatabasePropertyInfo();
      // The builder comes from the parent with no database passed, and its server is then
      // overridden with the parent's instance name.
      propertyInfo.DatabaseConnectionBuilder = _parent.GetConnectionStringBuilder(null);
      propertyInfo.DatabaseConnectionBuilder.DataSource = _parent.SqlServerInstance;
      if (DBBuilderAPI.IsSysAdmin(propertyInfo.DatabaseConnectionBuilder.ConnectionString))
      {
        // sysadmin has full sysadmin permissions
        propertyInfo.DatabasePermissions = DatabaseBuilderAPI.DatabasePermissions.SysAdmin;
      }
      else
      {
        // Without sysadmin rights the user is told, and no dialog is opened and no worker is run.
        MessageBox.Show(Resources.Validation_InsufficientRights);
        return;
      }
      DatabaseBuildingView view = new DatabaseBuildingView();
      DatabaseBuildingViewModel viewModel = new DatabaseBuildingViewModel(propertyInfo, DBBuilderAPI);
      view.ViewModel = viewModel;
      viewModel.TitleText = ProgressTitle;
      viewModel.DescriptionText = Resources.CreateNewDatabase_DescriptionText;
      viewModel.SelectedDatabaseLabel = Resources.CreateNewDatabase_SelectedDatabaseLabel;
      viewModel.CanEditDatabaseName = true;
      viewModel.IsCreateDatabase = true;
      // A cancelled or closed dialog gives false or null, and both count as no.
      if (view.ShowDialog().GetValueOrDefault())
      {
        base.OnExecute(propertyInfo);
      }
    }

    protected override void OnAfterWorkerSuccess(DatabasePropertyInfo parameter)
    {
      _parent.DatabaseProperties.AddNewItem(parameter);
      _parent.RefreshSelectableProfilesList(true);
    }
  }
}
