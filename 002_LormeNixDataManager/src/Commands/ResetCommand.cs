/*
 * Resets a database. The building dialog opens with the installed dataset preselected, and a
 * second confirmation dialog follows. Only when both are accepted does the reset worker run, after
 * which the database's properties are refilled.
 */
using LormeNix.DataManager.Properties;

namespace LormeNix.DataManager.Commands
{
  public sealed class ResetCommand : DatabaseBuilderAPICommandBase
  {
    public ResetCommand(DatabaseProfilesViewModel parent) :
      base(parent,
           Resources.ResetDatabase_Status,
           Resources.ResetDatabase_Complete,
           new ResetDatabaseProgressWorker(),
           DatabaseBuilderAPI.DatabasePermissions.SysAdmin)
    {
    }

    protected override void OnExecute(DatabasePropertyInfo parameter)
    {
      // The installed dataset is queried while the dialog is being built, before it is shown.
      DatabaseBuildingView view = new DatabaseBuildingView()
      {
        ViewModel = new DatabaseBuildingViewModel(parameter, DBBuilderAPI)
        {
          TitleText = ProgressTitle,
          DescriptionText = Resources.ResetDatabase_DescriptionText,
          IsCreateDatabase = true,
          SelectedDataset = DBBuilderAPI.GetInstalledDataset(parameter.DatabaseConnectionBuilder.ConnectionString, null),
        },
      };
      // checkConfig carries the first dialog's answer, so declining there skips the confirmation.
      // A closed dialog gives null, which counts as no.
      bool? checkConfig = view.ShowDialog();
      if (checkConfig.GetValueOrDefault())
      {
        ConfirmationDialog dialog = new ConfirmationDialog()
        {
          ViewModel = new ConfirmationDialogViewModel
          {
            Content = Resources.ConfirmationDialog_ConfirmReset,
            TitleText = ProgressTitle,
          },
        };
        checkConfig = dialog.ShowDialog();
      }
      if (checkConfig.GetValueOrDefault())
      {
        base.OnExecute(parameter);
      }
    }

    protected override void OnAfterWorkerSuccess(DatabasePropertyInfo parameter)
    {
      DataManagerBC.Instance.FillDatabaseProperties(parameter);
    }
  }
}
