/*
 * Base for the database commands. CanExecute gates on permission bits, and Execute clears the
 * status text before handing off to a subclass's OnExecute. RunWorker drives the shared sequence:
 * started status, worker run, error handling, final status and success hook. Status text is
 * published through the parent view model's event aggregator, so nothing is shown when that
 * aggregator is null.
 */
using System;
using System.Windows.Input;
using LormeNix.Foundation.UI.Controls;

namespace LormeNix.DataManager.Commands
{
  public abstract class CommandBase : ICommand
  {
    private readonly DatabaseProfilesViewModel _parentViewModel;
    private readonly string _startedStatus;
    private readonly string _completedStatus;
    private readonly DatabaseProgressWorker _progressWorker;
    private readonly LormeNix.DatabaseBuilderAPI.DatabasePermissions _requiredPermissions;

    public CommandBase(DatabaseProfilesViewModel parent, DatabaseProgressWorker progressWorker, string startedStatus, string completedStatus, LormeNix.DatabaseBuilderAPI.DatabasePermissions requiredPermissions)
    {
      _parentViewModel = parent ?? throw new ArgumentNullException(nameof(parent));
      _progressWorker = progressWorker ?? throw new ArgumentNullException((nameof(progressWorker)));
      _startedStatus = startedStatus;
      _completedStatus = completedStatus;
      _requiredPermissions = requiredPermissions;
    }

    protected DatabaseProfilesViewModel ParentViewModel
    {
      get => _parentViewModel;
    }

    protected string ProgressTitle
    {
      get => _progressWorker.ProgressTitle;
    }

    /// <summary>
    /// Every required bit must be present: a value with extra bits passes, while one missing any
    /// required bit fails. A null or non-DatabasePropertyInfo parameter always fails.
    /// </summary>
    public virtual bool CanExecute(object parameter)
    {
      DatabasePropertyInfo propertyInfo = parameter as DatabasePropertyInfo;
      return propertyInfo != null &&
        (propertyInfo.DatabasePermissions & _requiredPermissions) == _requiredPermissions;
    }

    public event EventHandler CanExecuteChanged;

    public void Execute(object parameter)
    {
      // Publishing null clears any status left by a previous run before the new command starts.
      NotifyStatusUpdate(null);
      OnExecute(parameter as DatabasePropertyInfo);
    }

    public void RaiseCanExecuteChanged()
    {
      CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    protected abstract void OnExecute(DatabasePropertyInfo parameter);

    /// <summary>
    /// Subclasses call this once their dialogs are confirmed. The worker's Exception and Result are
    /// read right after Run returns, so the whole sequence happens within this call.
    /// </summary>
    protected void RunWorker(DatabasePropertyInfo parameter)
    {
      OnBeforeWorker(parameter);
      _progressWorker.Run(parameter);
      Exception progressException = _progressWorker.Exception;
      if (progressException != null)
      {
        DataManagerBC.Instance.HandleException(progressException, null, false);
      }
      OnAfterWorker(parameter);
    }

    protected virtual void OnBeforeWorker(DatabasePropertyInfo parameter)
    {
      NotifyStatusUpdate(_startedStatus);
    }

    private void OnAfterWorker(DatabasePropertyInfo parameter)
    {
      // A failure message replaces the completed text, but the success hook still depends only on
      // Result, not on the absence of an exception.
      string status = _progressWorker.Exception?.Message ?? _completedStatus;
      NotifyStatusUpdate(status);
      if (_progressWorker.Result)
      {
        OnAfterWorkerSuccess(parameter);
      }
    }

    protected abstract void OnAfterWorkerSuccess(DatabasePropertyInfo parameter);

    private void NotifyStatusUpdate(string status)
    {
      _parentViewModel.EventAggregator?.GetEvent<UI.StatusUpdateEvent>().Publish(new UI.StatusUpdateEventArgs(status));
    }
  }
}
