/*
 * Base for commands that first ask for a backup file path. OnExecute opens a file path window over
 * a fresh view model for the given mode and runs the worker only when the window is confirmed.
 * Outside Restore mode, validation asks before an existing backup file is overwritten.
 */
using System.ComponentModel;
using System.IO;
using LormeNix.DatabaseBuilderAPI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.DataManager.Properties;

namespace LormeNix.DataManager.Commands
{
  public abstract class DatabaseCommandBase : CommandBase
  {
    private FilePathViewModel _viewModel;
    private readonly DatabaseCommandMode _dbCommandMode;

    public DatabaseCommandBase(DatabaseProfilesViewModel parent, DatabaseCommandMode dbCommandMode, string startedStatus, string completedStatus, DatabaseProgressWorker progressWorker, DatabasePermissions requiredPermissions) :
      base(parent, progressWorker, startedStatus, completedStatus, requiredPermissions)
    {
      _dbCommandMode = dbCommandMode;
    }

    /// <summary>
    /// Null until OnExecute first runs; each execution replaces it with a new view model.
    /// </summary>
    protected FilePathViewModel ViewModel
    {
      get => _viewModel;
    }

    private void OnValidate(object sender, CancelEventArgs args)
    {
      // Skips the question when an earlier validation has already cancelled. Any answer other than
      // Yes cancels the dialog's confirmation.
      if (!args.Cancel)
      {
        if (File.Exists(ViewModel.DatabasePropertyInfo.FullBackupFileName))
        {
          if (MessageBoxEx.ShowConfirmationMessage(string.Format(Resources.Confirmation_FileNameAlreadyExists, ViewModel.DatabasePropertyInfo.FullBackupFileName)) != MessageBoxEx.ResultValue.Yes)
          {
            args.Cancel = true;
          }
        }
      }
    }

    protected override void OnExecute(DatabasePropertyInfo parameter)
    {
      FilePathWindow window = new FilePathWindow();
      _viewModel = new FilePathViewModel(parameter, _dbCommandMode, ParentViewModel);
      window.ViewModel = _viewModel;
      if (_dbCommandMode != DatabaseCommandMode.Restore)
      {
        _viewModel.Validating += OnValidate;
      }
      if (window.ShowDialog().GetValueOrDefault())
      {
        this.RunWorker(parameter);
      }
    }
  }
}
