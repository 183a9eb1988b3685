/*
 * Upgrades a database schema and needs only DbOwner rights rather than sysadmin. The building
 * dialog shows the installed dataset, and an upgradeability check may then block the upgrade with
 * an error message. Otherwise a confirmation naming both versions must be accepted before the
 * upgrade worker runs. Success refreshes the database's properties.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using LormeNix.DataManager.Properties;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.DatabaseBuilder;
using LormeNix.Infrastructure.ProductInfo;

namespace LormeNix.DataManager.Commands
{
  public sealed class UpgradeCommand : DatabaseBuilderAPICommandBase
  {
    public UpgradeCommand(DatabaseProfilesViewModel parent) :
      base(parent,
           Resources.UpgradeDatabase_Status,
           Resources.UpgradeDatabase_Complete,
           new UpgradeDatabaseProgressWorker(false),
           DatabaseBuilderAPI.DatabasePermissions.DbOwner)
    {
    }

    protected override void OnExecute(DatabasePropertyInfo parameter)
    {
      DatabaseBuildingView view = new DatabaseBuildingView()
      {
        ViewModel = new DatabaseBuildingViewModel(parameter, DBBuilderAPI)
        {
          TitleText = ProgressTitle,
          DescriptionText = Resources.UpgradeDatabase_DescriptionText,
          SelectedDataset = DBBuilderAPI.GetInstalledDataset(parameter.DatabaseConnectionBuilder.ConnectionString, null),
        },
      };
      // Declining the building dialog ends the command without checking upgradeability.
      if (view.ShowDialog().GetValueOrDefault())
      {
        string blockingWarning;
        SchemaVersion schemaVersion;
        // Results come back through out values: a non-empty warning blocks the upgrade, otherwise
        // schemaVersion supplies the version shown first in the confirmation.
        DataManagerBC.Instance.CheckUpgradeability(DBBuilderAPI, parameter, out blockingWarning, out schemaVersion);
        if (!string.IsNullOrEmpty(blockingWarning))
        {
          App.ShowMessage(blockingWarning, LogLevel.Error, MessageBoxButton.OK, MessageBoxResult.OK);
        }
        else
        {
          // The format receives the schema version from the check first and the product's database
          // version second.
          string content = string.Format(Resources.ConfirmationDialog_ConfirmUpgrade, schemaVersion, LormeNixProductInformation.Instance.DatabaseVersion);

          // Only for IsLormeNixUser: when the versions compare equal under CompareTo with both
          // flags false, a warning that they differ only by revision number is appended.
          if (RuntimeEnvironment.Instance.IsLormeNixUser && (schemaVersion.CompareTo(LormeNixProductInformation.Instance.DatabaseVersion, false, false) == 0))
          {
            content += Environment.NewLine + Environment.NewLine + LormeNix.Infrastructure.DatabaseBuilder.Properties.Resources.DatabaseInstallation_WarningDiffersOnlyByRevisionNumber;
          }
          ConfirmationDialog dialog = new ConfirmationDialog()
          {
            ViewModel = new ConfirmationDialogViewModel
            {
              Content = content,
              TitleText = ProgressTitle,
            }
          };
          // Cancelling here ends the command without starting the worker.
          if (dialog.ShowDialog().GetValueOrDefault())
          {
            base.OnExecute(parameter);
          }
        }
      }
    }

    protected override void OnAfterWorkerSuccess(DatabasePropertyInfo parameter)
    {
      DataManagerBC.Instance.FillDatabaseProperties(parameter);
    }
  }
}
