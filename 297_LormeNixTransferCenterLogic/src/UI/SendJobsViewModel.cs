/*
 * Keeps a list of job configurations that the user edits and sends, with one job selected at a
 * time. The selected job is mirrored into the edit-scheme view model; the _preserveExistingJobs
 * flag is raised whenever this code pushes state there itself, so the handlers for factory and
 * submittal-type changes skip work during those updates. Sending first validates the selected job,
 * then runs each job's plugin package request and gateway submission inside a progress dialog.
 * Each report updates the dialog, and a job is deleted as soon as it completes. Tracking numbers
 * from sent jobs are published as a job search for this shell.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;
using LormeNix.TransferCenter.SharedTypes.Search;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace LormeNix.TransferCenter.Logic.UI
{
  /// <summary>
  /// View model behind the send-jobs screen, holding the job list, the send menu commands and the
  /// plugin-driven job information.
  /// </summary>
  internal sealed class SendJobsViewModel : EmptyViewModel
  {
    #region Fields
    private readonly Configuration _configuration;
    private readonly LinkGateway _linkGateway;
    private readonly PluginManager _pluginManager;
    private readonly TransferCenterController _controller;
    private readonly Guid _shellId;
    private readonly EditSchemeControlViewModel _editSchemeViewModel;
    /// <summary>
    /// Jobs in display order; the count also drives default job names and the send-all menu text.
    /// </summary>
    private readonly ObservableCollection<JobConfiguration> _jobConfigurations;
    private readonly List<MenuItemWithCommand<int>> _sendJobMenuCommands;
    private readonly MenuItemWithCommand<int> _sendCurrentJobCommand;
    private readonly MenuItemWithCommand<int> _sendAllJobsCommand;
    private readonly DelegateCommand<JobConfiguration> _deleteJobCommand;
    /// <summary>
    /// Written directly by SetCurrentJob, which bypasses the validation done in the SelectedJob
    /// setter.
    /// </summary>
    private JobConfiguration _selectedJob;
    private MenuItemWithCommand<int> _currentMenuCommand;
    private bool _isSendingJobs;
    /// <summary>
    /// True while this class changes the edit-scheme view model or its job factory itself, so that
    /// change handlers do not replace or rebuild the selected job.
    /// </summary>
    private bool _preserveExistingJobs;
    private readonly SchemeFactorsCache _schemeFactorsCache;
    private readonly TransferCenterArgs _tcargs;
    /// <summary>
    /// Set only while the single-job send validates, so the job name check runs on that path alone.
    /// </summary>
    private bool _fromSendJobCommand;
    #endregion // Fields

    #region Properties

    public EditSchemeControlViewModel EditSchemeViewModel
    {
      get
      {
        return _editSchemeViewModel;
      }
    }

    public IEnumerable<JobConfiguration> JobConfigurations
    {
      get
      {
        return _jobConfigurations;
      }
    }

    public JobConfiguration SelectedJob
    {
      get
      {
        return _selectedJob;
      }
      set
      {
        // Switching away from the current job is allowed only when it passes validation, which
        // shows its own error dialogs.
        if (_selectedJob != value)
        {
          if (IsCurrentJobConfigurationValid())
          {
            SetCurrentJob(value);
          }
          else
          {
            // The rejected value is raised first and the old value is restored in a later
            // dispatcher pass, so a bound selector that already moved is told to move back to the
            // previous job.
            JobConfiguration previousJob = _selectedJob;
            _selectedJob = value;
            OnPropertyChanged(nameof(SelectedJob));
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
              _selectedJob = previousJob;
              OnPropertyChanged(nameof(SelectedJob));
            }), DispatcherPriority.Normal);
          }
        }
      }
    }

    /// <summary>
    /// Gets the plugin for the currently selected job.
    /// </summary>
    /// <returns>The plugin for the currently selected job.</returns>
    public ITransferCenterPlugin SelectedJobPlugin
    {
      get
      {
        if (_selectedJob == null)
        {
          return null;
        }

        return _pluginManager.GetPlugin(_selectedJob.Product);
      }
    }

    public bool IsSendingJobs
    {
      get
      {
        return _isSendingJobs;
      }
      set
      {
        // Set to true for the whole time SendWithProgressDialog runs.
        Set(ref _isSendingJobs, value);
      }
    }

    public IEnumerable<MenuItemWithCommand<int>> SendJobMenuCommands
    {
      get
      {
        return _sendJobMenuCommands;
      }
    }

    public MenuItemWithCommand<int> CurrentMenuCommand
    {
      get
      {
        return _currentMenuCommand;
      }
      set
      {
        MenuItemWithCommand<int> previousMenuCommand = _currentMenuCommand;
        // The previous and new items have their IsSelected flags updated only when Set reports a
        // real change, so at most one send menu item shows as selected.
        if (Set(ref _currentMenuCommand, value))
        {
          if (previousMenuCommand != null)
          {
            previousMenuCommand.IsSelected = false;
          }

          if (_currentMenuCommand != null)
          {
            _currentMenuCommand.IsSelected = true;
          }
        }
      }
    }

    public MenuItemWithCommand<int> SendCurrentJobCommand
    {
      get
      {
        return _sendCurrentJobCommand;
      }
    }

    public ICommand DeleteJobCommand
    {
      get
      {
        return _deleteJobCommand;
      }
    }
    #endregion // Properties

    #region Public Functions
    /// <summary>
    /// Returns null and leaves the list unchanged when the factory creates no job. Otherwise the
    /// job gets a default name from its position; with two jobs already listed, the number 3 is
    /// formatted into the name resource. It is then appended at the end.
    /// </summary>
    public JobConfiguration CreateNewJob()
    {
      JobConfiguration job = null;
      job = _editSchemeViewModel.JobFactory.CreateJob();

      if (job != null)
      {
        job.DefaultName = string.Format(TransferCenter.Logic.Properties.Resources.DefaultJobName, (_jobConfigurations.Count + 1));

        // If there is a plugin for this product type, get information about the job.
        ITransferCenterPlugin plugin = _pluginManager.GetPlugin(job.Product);
        if (plugin != null)
        {
          GetJobInformation(plugin, job, forceCreation: false);
        }

        // Add the job.
        _jobConfigurations.Insert(_jobConfigurations.Count, job);
      }

      return job;
    }

    /// <summary>
    /// Clears the stale validation errors on every property that depends on the changed one before
    /// the plugin recomputes the job information, so old errors do not linger on those fields.
    /// </summary>
    public void RefreshJobInformation(PluginPropertyUpdatedEventArgs e)
    {
      if (SelectedJob != null)
      {
        if (e.Property != null && SelectedJob.JobInformation != null)
        {
          foreach (int dependentPropertyId in e.Property.DependencyIds)
          {
            IValidatable validatable = SelectedJob.JobInformation.Properties.Find(dependentPropertyId) as IValidatable;
            if (validatable != null)
            {
              validatable.ValidationError = null;
            }
          }
        }

        ITransferCenterPlugin plugin = SelectedJobPlugin;
        GetJobInformation(plugin, SelectedJob, forceCreation: false);
        // The job directory can change after the plugin update, so it is copied back to the scheme
        // view model.
        _editSchemeViewModel.JobDirectory = SelectedJob.JobInformation.Directory;
      }
      else
      {
        _editSchemeViewModel.JobDirectory = string.Empty;
      }
    }

    /// <summary>
    /// Runs the checks in order: scheme and job property errors are shown together in one dialog,
    /// then the job name is checked (single-job send only), then the repair-options warning.
    /// Answering No to the warning fails validation. Each failing step shows its own message and
    /// returns false.
    /// </summary>
    public bool IsCurrentJobConfigurationValid()
    {
      List<string> errorMessages;
      EditSchemeViewModel.Validate(out errorMessages, true);

      // validate the product if there is one.
      if (SelectedJob?.JobInformation != null)
      {
        errorMessages.AddRange(SelectedJob.JobInformation.Properties.GetValidationErrors());
      }

      if (errorMessages.Count > 0)
      {
        _linkGateway.UIService.ShowErrorMessages(null, Logic.Properties.Resources.ValidationErrorsFound, errorMessages);
        return false;
      }

      // The name is checked only on the single-job send path. The flag is reset after each
      // single-job send check, so later calls do not check the name.
      if (_fromSendJobCommand && !ValidateJobName(SelectedJob.Name))
      {
        _linkGateway.UIService.ShowErrorMessages(
            null,
            Logic.Properties.Resources.InvalidJobName,
            new List<string>
            {
                            "Job Name that was obtained: " + SelectedJob.Name
            });
        // Cleared here as well, so a later call without a send does not repeat the name check.
        _fromSendJobCommand = false;
        return false;
      }

      if (EditSchemeViewModel.ShouldWarnAboutRepairOptions)
      {
        MessageBoxEx.ResultValue result = _linkGateway.UIService.ShowWarningMessage(
            null,
            Logic.Properties.Resources.ValidationWarning_NoRepairInformationSent);
        if (result == MessageBoxEx.ResultValue.No)
        {
          return false;
        }
      }

      return true;
    }

    public void RefreshSchemes()
    {
      // Raising the flag around ResetSchemes stops the factory's change events from replacing the
      // selected job while the schemes are reloaded.
      _preserveExistingJobs = true;
      _editSchemeViewModel.JobFactory.ResetSchemes();
      _preserveExistingJobs = false;
    }
    #endregion // Public Functions

    #region Private Functions

    /// <summary>
    /// With forceCreation, the job's existing information is dropped so the plugin builds it again.
    /// Otherwise existing information is passed to the plugin's update call. Only the create path
    /// also sets the hidden UI sections and clears the external seal-info flag.
    /// </summary>
    private void GetJobInformation(ITransferCenterPlugin plugin, JobConfiguration job, bool forceCreation)
    {
      JobInfo jobInfo = null;
      if (forceCreation)
      {
        job.JobInformation = null;
      }
      else
      {
        jobInfo = job.JobInformation;
      }

      IPluginMetadata pluginData = job.Product.PluginData;
      // Scheme factors are looked up per suite, plugin and product display name for each plugin
      // request.
      SchemeFactors factors = _schemeFactorsCache.GetSchemeFactors(pluginData.SuiteId, pluginData.PluginId, job.Product.DisplayName);

      if (jobInfo == null)
      {
        // If there's no job information for this product, get it.
        CreateJobInformationRequest request = new CreateJobInformationRequest()
        {
          Scheme = job.Scheme,
          SchemeFactors = factors
        };

        CreateJobInformationResponse response = plugin.CreateJobInformation(request);
        jobInfo = response.JobInfo;
        _editSchemeViewModel.HiddenUISections = response.HiddenSections;
        _editSchemeViewModel.IsSealInfoRequiredExternally = false;
      }
      else
      {
        // Otherwise just update the existing information.
        UpdateJobInformationRequest request = new UpdateJobInformationRequest()
        {
          JobInfo = jobInfo,
          Scheme = job.Scheme,
          SchemeFactors = factors
        };

        jobInfo = plugin.UpdateJobInformation(request).JobInfo;
      }

      // Set the job info.
      job.JobInformation = jobInfo;
    }

    /// <summary>
    /// Swaps the selected job for a new one built from the factory's current configuration, keeping
    /// its position and default name. For example, with jobs [A, B, C] and B selected at index 1, N
    /// is inserted to give [A, N, B, C]. N is selected, then index 2 is removed, leaving [A, N, C].
    /// Selecting N before the removal means the removed job is no longer the selected one when the
    /// collection reports the removal.
    /// </summary>
    private void JobFactoryConfigurationChanged(object sender, EventArgs e)
    {
      // During the call to ResetSchemes, if there are multiple equal factors within the factor set, we will get
      // two JobConfigurationChanged events for one change, the second of which will create and set an, as of yet unused,
      // Product on the JobFactory. This can cause crashes with subsequent changes.
      if (_preserveExistingJobs)
      {
        return;
      }

      JobConfiguration newJob = _editSchemeViewModel.JobFactory.CreateJob();
      if (newJob != null)
      {
        int indexOfCurrentJob = _jobConfigurations.IndexOf(SelectedJob);

        newJob.DefaultName = SelectedJob.DefaultName;

        // If there is a plugin for this product type, get information about the job.
        ITransferCenterPlugin plugin = _pluginManager.GetPlugin(newJob.Product);
        if (plugin != null)
        {
          GetJobInformation(plugin, newJob, forceCreation: false);
        }

        _jobConfigurations.Insert(indexOfCurrentJob, newJob);

        SetCurrentJob(newJob);

        _jobConfigurations.RemoveAt(indexOfCurrentJob + 1);
      }
    }

    private void JobConfigurationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Keeps the send-all menu text in step with the number of jobs after every collection
      // change.
      _sendAllJobsCommand.Text = string.Format(TransferCenter.Logic.Properties.Resources.SendAllJobs, _jobConfigurations.Count);
    }

    private void EditSchemeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // New job information elements depend on SubmittalTypeId, so a change to it rebuilds the
      // selected job's information with forceCreation instead of updating it.
      if (e.PropertyName == nameof(EditSchemeViewModel.SubmittalTypeId))
      {
        if (_preserveExistingJobs == false)
        {
          //
          // the creation of new (ReviewTrip) elements depends upon the value of SubmittalTypeId, so we need
          // to recreate the JobInformation when that changes
          //
          ITransferCenterPlugin plugin = SelectedJobPlugin;
          if (plugin != null)
          {
            GetJobInformation(plugin, _selectedJob, true);
          }
        }
      }
    }

    private async void OnSendCurrentJob()
    {
      // The flag is on only for the validation call just below and is cleared right after,
      // whatever the result.
      _fromSendJobCommand = true;

      CurrentMenuCommand = _sendCurrentJobCommand;
      bool isValid = IsCurrentJobConfigurationValid();
      _fromSendJobCommand = false;
      if (isValid)
      {
        IReadOnlyList<string> trackingNumbers = null;
        // The dialog's maximum is the number of SendJobState values for one job; each progress
        // report advances it by one.
        await SendWithProgressDialog<SendJobProgressArgs>(
          TransferCenter.Logic.Properties.Resources.ProgressDialog_SendingJobs,
          Enum.GetValues(typeof(SendJobState)).Length,
          OnSendJobProgressChanged,
          progress =>
          {
            SendJobProgressArgs.Builder progressBuilder = new SendJobProgressArgs.Builder()
            {
              TotalJobs = 1
            };
            trackingNumbers = SendJob(_selectedJob, progressBuilder, progress);
          });
        // Results are shown only when the send returned tracking numbers.
        if (trackingNumbers != null && trackingNumbers.Any())
        {
          ViewSentJobResults(trackingNumbers);
        }
      }
    }

    /// <summary>
    /// Only the currently selected job is validated before all jobs are sent.
    /// </summary>
    private async void OnSendAllJobs()
    {
      CurrentMenuCommand = _sendAllJobsCommand;
      if (IsCurrentJobConfigurationValid())
      {
        // A snapshot is taken because each job that completes is removed from _jobConfigurations
        // during the send.
        JobConfiguration[] jobs = _jobConfigurations.ToArray();
        List<string> trackingNumbers = new List<string>();
        // For example, three jobs give a maximum of three times the number of SendJobState values.
        await SendWithProgressDialog<SendJobProgressArgs>(
          TransferCenter.Logic.Properties.Resources.ProgressDialog_SendingJobs,
          jobs.Length * Enum.GetValues(typeof(SendJobState)).Length,
          OnSendJobProgressChanged,
          progress =>
          {
            // One builder is shared by all jobs, so its JobsSent count accumulates across the loop
            // and drives the final status text.
            SendJobProgressArgs.Builder progressBuilder = new SendJobProgressArgs.Builder()
            {
              TotalJobs = jobs.Length
            };
            foreach (JobConfiguration job in jobs)
            {
              IReadOnlyList<string> jobTrackingNumbers = SendJob(job, progressBuilder, progress);
              // Sending stops at the first job that yields no tracking numbers; numbers from jobs
              // already sent are still shown.
              if (jobTrackingNumbers.Count == 0) break;
              trackingNumbers.AddRange(jobTrackingNumbers);
            }
          });

        if (trackingNumbers.Any())
        {
          ViewSentJobResults(trackingNumbers);
        }
      }
    }

    /// <summary>
    /// Marks the view as sending, runs the task in a determinate, non-cancellable progress dialog
    /// from 0 to maxProgress, and clears the mark when the dialog's task completes.
    /// </summary>
    private async Task SendWithProgressDialog<T>(string title, int maxProgress, Action<T, ProgressDialogWindowViewModel> onProgressChanged, Action<IProgress<T>> task)
    {
      IsSendingJobs = true;
      await _linkGateway.UIService.RunWithProgressDialog<T>(null,
        new ProgressDialogWindowViewModelInitArgs(
          title,
          string.Empty,
          false/*can cancel*/,
          false/*is indeterminate progress*/,
          0,
          maxProgress, 0/* CurrentProgress */),
        onProgressChanged,
        task);
      IsSendingJobs = false;
    }

    /// <summary>
    /// On success, each report advances the dialog and sets a status line for the state. A Complete
    /// report deletes the job from the list. On failure, the failed job is reselected so its errors
    /// are visible. Then either the exception, the validation errors or a generic packaging error
    /// is shown.
    /// </summary>
    private void OnSendJobProgressChanged(SendJobProgressArgs e, ProgressDialogWindowViewModel vm)
    {
      if (e.Success)
      {
        if (vm != null)
        {
          vm.CurrentProgress++;

          switch (e.State)
          {
            case SendJobState.Initiated:
              vm.StatusText = string.Format(TransferCenter.Logic.Properties.Resources.ProgressDialog_CurrentlySendingJob_Initiated, e.Job.Name);
              break;
            case SendJobState.BuildingPackage:
              vm.StatusText = string.Format(TransferCenter.Logic.Properties.Resources.ProgressDialog_CurrentlySendingJob_CreatingPackage, e.Job.Name);
              break;
            case SendJobState.SubmittingPackage:
              vm.StatusText = string.Format(TransferCenter.Logic.Properties.Resources.ProgressDialog_CurrentlySendingJob_TransmittingPackage, e.Job.Name);
              break;
            case SendJobState.Complete:
              // With several jobs, the status reads as still in progress until JobsSent reaches
              // TotalJobs. After that it reads as a total, for example 3 of 3.
              if (e.TotalJobs > 1)
              {
                if (e.JobsSent < e.TotalJobs)
                {
                  vm.StatusText = string.Format(TransferCenter.Logic.Properties.Resources.ProgressDialog_CurrentlySendingJob_Complete, e.Job.Name);
                }
                else
                {
                  vm.StatusText = string.Format(TransferCenter.Logic.Properties.Resources.ProgressDialog_JobsSent, e.JobsSent, e.TotalJobs);
                }
              }
              else
              {
                vm.StatusText = string.Format(TransferCenter.Logic.Properties.Resources.ProgressDialog_JobSent, e.Job.Name);
              }
              break;
          }
        }

        if (e.State == SendJobState.Complete)
        {
          OnDeleteJobCommand(e.Job);
        }
      }
      else
      {
        // SetCurrentJob bypasses the selection validation, so the failed job can be shown even if
        // it is invalid.
        SetCurrentJob(e.Job);

        if (vm != null)
        {
          vm.StatusText = string.Format(TransferCenter.Logic.Properties.Resources.ProgressDialog_JobsSent, e.JobsSent, e.TotalJobs);
        }

        if (e.Exception != null)
        {
          Utilities.HandleServiceException(e.Exception, _linkGateway.UIService);
        }
        else if (e.Errors.Any())
        {
          _linkGateway.UIService.ShowErrorMessages(null, TransferCenter.Logic.Properties.Resources.ValidationErrorsFound, e.Errors);
        }
        else
        {
          _linkGateway.UIService.ShowErrorMessages(null, TransferCenter.Logic.Properties.Resources.ErrorEncounteredWhilePackaging);
        }
      }
    }

    /// <summary>
    /// Reports Initiated, then BuildingPackage and SubmittingPackage as the plugin and gateway
    /// steps begin. The final state (Complete, invalid package or exception) is reported once after
    /// the try block. Returns the gateway's tracking numbers only when the job succeeded and a
    /// response was received; otherwise it returns an empty list.
    /// </summary>
    private IReadOnlyList<string> SendJob(JobConfiguration job, SendJobProgressArgs.Builder builder, IProgress<SendJobProgressArgs> progress)
    {
      builder.Job = job;

      builder.State = SendJobState.Initiated;
      progress.Report(builder.Build());

      Product jobProduct = job.Product;

      ITransferCenterPlugin plugin = _pluginManager.GetPlugin(jobProduct);
      // Without a plugin, only the Initiated report is made and an empty list is returned.
      if (plugin != null)
      {
        builder.State = SendJobState.BuildingPackage;
        progress.Report(builder.Build());

        SendSealsJobResponse sealResponse = null;
        IPluginMetadata pluginData = jobProduct.PluginData;
        SubmittalPackageRequest request = new SubmittalPackageRequest()
        {
          JobInfo = job.JobInformation,
          Scheme = job.Scheme,
          SchemeFactors = _schemeFactorsCache.GetSchemeFactors(pluginData.SuiteId, pluginData.PluginId, job.Product.DisplayName)
        };

        try
        {
          // The package response is disposed once the submission or the error handling for it is
          // done.
          using (SubmittalPackageResponse response = plugin.RequestSubmittalPackage(request))
          {
            if (response.IsValid)
            {
              builder.State = SendJobState.SubmittingPackage;
              progress.Report(builder.Build());

              sealResponse = _linkGateway.SubmitPackage(
                pluginData.SuiteId,
                pluginData.PluginId,
                job.Scheme,
                response.SubmittalPackage);
              // Counted only after the gateway call returns, so a throwing submission does not
              // count as sent.
              builder.JobsSent++;
              builder.State = SendJobState.Complete;
            }
            else
            {
              // get the job information from the plugin
              job.JobInformation = response.JobInformation;

              // got input validation errors
              if (job.JobInformation != null)
              {
                builder.Errors = job.JobInformation.Properties.GetValidationErrors().ToArray();
              }

              builder.Success = false;
            }
          }
        }
        catch (Exception ex)
        {
          // The exception is logged and carried in the next report; the progress handler then
          // displays it.
          SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex));
          builder.Exception = ex;
        }
        progress.Report(builder.Build());

        if (builder.Success && sealResponse != null)
        {
          return sealResponse.TrackingNumbers;
        }
      }

      return new string[0];
    }

    /// <summary>
    /// Clears the scheme view model first, then removes the job. Afterwards the first remaining job
    /// is selected, or a new job is created and selected, so a selection always follows. Removing
    /// the last job creates a job numbered 1.
    /// </summary>
    private void OnDeleteJobCommand(JobConfiguration jobConfiguration)
    {
      if (jobConfiguration != null)
      {
        // clear out the scheme view model's job information as the user will restart (and thus reinit if necessary) any existing jobs.
        SetJobInformationOnSchemeViewModel(null);
        _jobConfigurations.Remove(jobConfiguration);
        SetCurrentJob(_jobConfigurations.FirstOrDefault() ?? CreateNewJob());
      }
    }

    private void ViewSentJobResults(IReadOnlyCollection<string> trackingNumbers)
    {
      // With no tracking numbers, a null query is published.
      JobSearchQuery searchQuery = null;
      if (trackingNumbers.Any())
      {
        // Each tracking number becomes an exact, case-insensitive match on the tracking number
        // field.
        Func<string, JobSearchQuery> createSearchQuery = n => new JobSearchQuery().SetFilter(new StringJobFilter()
        {
          Field = SearchableStringField.TrackingNumber,
          Value = n,
          Comparison = StringComparison.OrdinalIgnoreCase,
          MatchOption = StringMatchOption.Exact
        });

        if (trackingNumbers.Count == 1)
        {
          searchQuery = createSearchQuery(trackingNumbers.First());
        }
        else
        {
          // Several numbers are combined as sub-queries joined with Or, so any sent job matches.
          searchQuery = new JobSearchQuery
          {
            Operation = SearchQueryOperation.Or
          };

          searchQuery.SubQueries.AddRange(trackingNumbers.Select(createSearchQuery));
        }
      }

      // The shell id is sent with the query so the search is tied to this shell.
      _controller.Publish<PubSubEvent<SearchJobEventArgs>, SearchJobEventArgs>(new SearchJobEventArgs(_shellId, searchQuery));
    }

    /// <summary>
    /// Selects a job without validation, pushes its scheme, factors, directory and product to the
    /// scheme view model, then notifies bindings.
    /// </summary>
    private void SetCurrentJob(JobConfiguration jobConfiguration)
    {
      _selectedJob = jobConfiguration;

      SetJobInformationOnSchemeViewModel(_selectedJob);

      OnPropertyChanged(nameof(SelectedJob));
    }

    private void SetJobInformationOnSchemeViewModel(JobConfiguration jobConfiguration)
    {
      // Setting the scheme and the factory's SelectedProduct can raise change events; the flag
      // stops those handlers from replacing or rebuilding the job being selected.
      _preserveExistingJobs = true;
      if (jobConfiguration != null)
      {
        IPluginMetadata pluginData = jobConfiguration.Product.PluginData;
        SchemeFactors factors = _schemeFactorsCache.GetSchemeFactors(pluginData.SuiteId, pluginData.PluginId, jobConfiguration.Product.DisplayName);
        _editSchemeViewModel.SetSchemeAndFactors(jobConfiguration.Scheme, factors);
        _editSchemeViewModel.JobDirectory = jobConfiguration.JobInformation != null ? jobConfiguration.JobInformation.Directory : string.Empty;
        _editSchemeViewModel.JobFactory.SelectedProduct = jobConfiguration.Product;
      }
      else
      {
        _editSchemeViewModel.SetSchemeAndFactors(null, null);
        _editSchemeViewModel.JobDirectory = string.Empty;
      }

      _preserveExistingJobs = false;
    }

    /// <summary>
    /// Simple validation to detect if there are invalid characters inside of a supplied <paramref name="jobName" />.
    /// </summary>
    private static bool ValidateJobName(string jobName)
    {
      // Matches a tab, forward slash, backslash, colon, asterisk, double quote, question mark,
      // angle bracket or pipe.
      const string jobNameRegexPattern = "[\t/\\\\:*\"?<>|]";

      Regex r = new Regex(jobNameRegexPattern);

      // Null, empty and whitespace-only names are rejected, as is any name containing one of those
      // characters.
      return !string.IsNullOrWhiteSpace(jobName) && !r.IsMatch(jobName);
    }
    #endregion // Private Functions
  }
}
