using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Email;
using LormeNix.TransferCenter.Logic.UI;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.Properties;
using LogicResources = LormeNix.TransferCenter.Logic.Properties.Resources;

namespace LormeNix.TransferCenter.Logic.UI
{
  /// <summary>
  /// ViewModel to edit user options and credentials to access our online Link services.
  /// </summary>
  internal sealed class UserOptionsViewModel : ValidatableViewModel, ISavableViewModel
  {
    /// <summary>
    /// Each command's can-execute state follows the change flags below, so NotifyHasChanges must
    /// re-raise all four whenever a flag flips.
    /// </summary>
    private readonly DelegateCommand<System.ComponentModel.CancelEventArgs> _saveCommand;
    private readonly DelegateCommand _cancelCommand;
    private readonly DelegateCommand _changePasswordCommand;
    private readonly DelegateCommand _forgotPasswordCommand;
    private bool _changedLogon;
    private bool _changedEndpoint;
    private bool _changedUserOptions;
    private readonly Configuration _configuration;
    private readonly LinkGateway _linkGateway;
    private readonly TransferCenterController _controller;
    private EndpointCredentials _linkCredentials;
    private Endpoint _currentEndpoint;
    private readonly List<Endpoint> _configuredEndpoints;
    private UserOptions _options;
    /// <summary>
    /// Snapshot of the options as last loaded or saved. Cancel copies it back into _options, and a
    /// successful save copies _options into it.
    /// </summary>
    private UserOptions _originalOptions;
    private bool _isPasswordExpired;
    private bool _canEditOptions = true;
    /// <summary>
    /// The edit state right after the last Reinitialize. Cancel restores it because a logon edit
    /// forces CanEditOptions off.
    /// </summary>
    private bool _originalCanEditOptions;
    private readonly string _selectedSuiteId;
    private readonly Guid _shellId;    // GUID of the guest shell this view will be attached to.

    private RegisteredCompany _editRegisteredCompany;

    /// <summary>
    /// Initializes a new instance of the <see cref="UserOptionsViewModel"/> class.
    /// </summary>
    /// <param name="configuration">Configuration of this Transfer Center.</param>
    /// <param name="linkGateway">Service methods of Link.</param>
    /// <param name="controller">Controller of the view this ViewModel is attached to.</param>
    /// <param name="shellId">GUID of the guest shell the view this ViewModel is attached to.</param>
    public UserOptionsViewModel(Configuration configuration, LinkGateway linkGateway, TransferCenterController controller, Guid shellId)
    {
      _configuration = configuration ?? throw new System.ArgumentNullException("configuration");
      _linkGateway = linkGateway ?? throw new System.ArgumentNullException("linkGateway");
      _controller = controller ?? throw new System.ArgumentNullException("controller");
      _shellId = shellId;
      
      // Only first suite currently supported regarding login services.
      var firstProduct = configuration.GetProducts().FirstOrDefault();
      // With no product the suite id stays null, so Reinitialize never asks the server for options
      // and editing stays off.
      if(firstProduct != null)
      {
        _selectedSuiteId = firstProduct.PluginData.SuiteId;
      }

      // Save and Cancel need pending edits. Forgot Password is disabled while a logon or endpoint
      // edit is pending.
      _saveCommand = new DelegateCommand<System.ComponentModel.CancelEventArgs>(this.OnSave, e => this.HasChanges);
      _cancelCommand = new DelegateCommand(this.OnCancel, () => this.HasChanges);
      _changePasswordCommand = new DelegateCommand(this.OnChangePassword, () => this.CanChangePassword);
      _forgotPasswordCommand = new DelegateCommand(this.OnForgotPassword, () => !this.ChangedCredentials);
      // ToList takes a copy, so the list does not follow later changes to the configuration.
      _configuredEndpoints = configuration.LinkServiceEndpoints.ToList();
      // Must run after every command is built, because the setters it drives call
      // RaiseCanExecuteChanged on them.
      this.Reinitialize();
    }

    #region View-Bound Properties

    /// <summary>
    /// Gets or sets a value indicating whether user options can be edited.
    /// </summary>
    public bool CanEditOptions
    {
      get { return _canEditOptions; }
      set
      {
        if(this.Set(ref _canEditOptions, value, nameof(this.CanEditOptions)))
        {
          _changePasswordCommand.RaiseCanExecuteChanged();
          // Reports validated info only when options are editable and the email passes the check.
          // Options can still be null on the first call from Reinitialize, hence the
          // null-conditional access.
          bool hasValidatedInfo = value && EmailHelper.IsValidEmailAddress(Options?.Email, true);
          _controller.Publish<PubSubEvent<UserCredentialsChangedArgs>, UserCredentialsChangedArgs>(new UserCredentialsChangedArgs(_shellId, hasValidatedInfo));
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether we can change the password.
    /// </summary>
    public bool CanChangePassword
    {
      get
      {
        // Requires no pending edits. The password change saves right away, and a pending option
        // edit would be discarded by the logon change it makes.
        return (this.CanEditOptions || this._isPasswordExpired) && !this.ChangedCredentials && !this.ChangedUserOptions;
      }
    }

    public List<Endpoint> ConfiguredEndpoints { get => _configuredEndpoints; }

    /// <summary>
    /// Gets or sets the endpoint currently used to interact with Link.
    /// </summary>
    public Endpoint CurrentEndpoint
    {
      get { return _currentEndpoint; }
      set
      {
        if(this.Set(ref _currentEndpoint, value, nameof(this.CurrentEndpoint)))
        {
          // Unless the user already typed a logon, load the stored credentials for the new
          // endpoint. SetChangedLogon is called directly so option edits are discarded even when
          // the loaded values match the current ones. ChangedLogon is then cleared so only the
          // endpoint change stays pending.
          this.ChangedEndpoint = true;
          if(!this.ChangedLogon)
          {
            // Load up the endpoint login information.
            var credentials = _configuration.GetEndpointCredentials(_currentEndpoint);
            this.LinkUserName = credentials.UserName;
            this.LinkPassword = credentials.Password;                
            this.SetChangedLogon();
            this.ChangedLogon = false;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the user name to use when accessing Link.
    /// </summary>
    public string LinkUserName
    {
      get { return _linkCredentials.UserName; }
      set
      {
        // Only a real change counts, so rebinding the same value does not mark the logon changed
        // or discard option edits.
        if(_linkCredentials.UserName != value)
        {
          _linkCredentials.UserName = value;
          this.OnPropertyChanged(nameof(this.LinkUserName));
          this.SetChangedLogon();
        }
      }
    }

    /// <summary>
    /// Gets or sets the password to use when accessing Link.
    /// </summary>
    public string LinkPassword
    {
      get { return _linkCredentials.Password; }
      set
      {
        if(_linkCredentials.Password != value)
        {
          _linkCredentials.Password = value;
          this.OnPropertyChanged(nameof(this.LinkPassword));
          this.SetChangedLogon();
        }
      }
    }

    /// <summary>
    /// Gets or sets the user options for Link endpoints.
    /// </summary>
    public UserOptions Options
    {
      get { return _options; }
      set { this.Set(ref _options, value, nameof(this.Options)); }
    }

    /// <summary>
    /// Gets or sets the current registered company for editing.
    /// </summary>
    public RegisteredCompany EditRegisteredCompany
    {
      get { return _editRegisteredCompany; }
      set { this.Set(ref _editRegisteredCompany, value, nameof(this.EditRegisteredCompany)); }
    }

    #endregion

    #region CancelChanges Command

    /// <summary>
    /// Gets the command executed when the user cancels edits.
    /// </summary>
    public ICommand CancelChangesCommand
    {
      get { return _cancelCommand; }
    }

    #endregion

    #region Save Command

    /// <summary>
    /// Gets the SaveCommand instance.
    /// </summary>
    public ICommand SaveCommand
    {
      get { return _saveCommand; }
    }

    #endregion

    #region ChangePassword Command

    /// <summary>
    /// Gets the Change password command.
    /// </summary>
    public ICommand ChangePasswordCommand
    {
      get { return _changePasswordCommand; }
    }

    #endregion

    #region ForgotPassword Command

    /// <summary>
    /// Gets the Forgot Password command.
    /// </summary>
    public ICommand ForgotPasswordCommand
    {
      get { return _forgotPasswordCommand; }
    }

    #endregion

    #region Utility Properties

    /// <summary>
    /// Gets or sets a value indicating whether our password is expired.
    /// </summary>
    private bool IsPasswordExpired
    {
      get { return _isPasswordExpired; }
      set
      {
        if(this.Set(ref _isPasswordExpired, value, nameof(this.IsPasswordExpired)))
        {
          this._changePasswordCommand.RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether Link logon information has changed.
    /// </summary>
    private bool ChangedCredentials
    {
      get { return _changedLogon || _changedEndpoint; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether Link logon information has changed.
    /// </summary>
    private bool ChangedLogon
    {
      get { return _changedLogon; }
      set
      {
        // ChangedCredentials is computed, so its notification has to be raised here by hand.
        if(this.Set(ref _changedLogon, value, nameof(this.ChangedLogon)))
        {
          this.NotifyHasChanges();
          this.OnPropertyChanged(nameof(this.ChangedCredentials));
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the endpoint has changed.
    /// </summary>
    private bool ChangedEndpoint
    {
      get { return _changedEndpoint; }
      set
      {
        if(this.Set(ref _changedEndpoint, value, nameof(this.ChangedEndpoint)))
        {
          this.NotifyHasChanges();
          this.OnPropertyChanged(nameof(this.ChangedCredentials));
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether user options have changed.
    /// </summary>
    private bool ChangedUserOptions
    {
      get { return _changedUserOptions; }
      set
      {
        if(this.Set(ref _changedUserOptions, value, nameof(this.ChangedUserOptions)))
        {
          this.NotifyHasChanges();
        }
      }
    }

    #endregion

    #region ISaveableViewModel Members

    /// <summary>
    /// Gets a value indicating whether this ViewModel currently has changes waiting to be saved.
    /// </summary>
    public override bool HasChanges
    {
      // Drives the can-execute state of Save and Cancel.
      get { return this.ChangedCredentials || this.ChangedUserOptions; }
    }

    #endregion

    #region Utility Methods

    /// <summary>
    /// Restore login credentials to last saved.
    /// </summary>
    private void RestoreCredentials()
    {
      // Assigned to the field directly so the setters do not call SetChangedLogon. The flags are
      // cleared last because the endpoint setter can set them again.
      _linkCredentials = _configuration.LinkCredentials;
      this.OnPropertyChanged(nameof(this.LinkUserName));
      this.OnPropertyChanged(nameof(this.LinkPassword));
      this.CurrentEndpoint = _configuration.LinkServiceEndpoint;
      this.ChangedLogon = false;
      this.ChangedEndpoint = false;
    }

    /// <summary>
    /// Copy user options from data object to TransferCenterUI object.
    /// </summary>
    /// <param name="source">Original data object.</param>
    /// <param name="target">Object to copy into.</param>
    private void CopyUserOptions(UserOptions source, UserOptions target)
    {
      // If restoring raises change events on the subscribed options, the handler sets the flag
      // again, so it is cleared afterwards.
      target.RestoreFrom(source); //delegate this restoration to UserOptions
      this.ChangedUserOptions = false;
    }

    private void Reinitialize()
    {
      this.RestoreCredentials();

      UserOptions userOptions = null;
      // Start locked. Editing is enabled only once options are received from the server.
      this.CanEditOptions = false;
      this.IsPasswordExpired = false;

      bool receivedServerOptions = false;
      // Without a user name or suite there is no server call, and the view gets empty default
      // options.
      if(!string.IsNullOrWhiteSpace(_linkCredentials.UserName) && _selectedSuiteId != null)
      {
        try
        {
          // First verify there is not a compatibility issue.
          var checkCompatibilityRequest = new TransferCenterCompatibilityRequest();
          // Options are only requested when the service reports the schema is compatible.
          // Otherwise an out-of-date message is shown.
          var compatibilityResponse = _linkGateway.LinkService.IsTransferCenterSchemaCompatible(checkCompatibilityRequest);
          if (compatibilityResponse.IsCompatible)
          {
            var getUserOptionsRequest = new UserOptionsRequest { SuiteId = _selectedSuiteId };
            var result = _linkGateway.LinkService.GetUserOptions(getUserOptionsRequest);
            userOptions = result.Options;

            // Also pushes the received options into the shared TransferCenterUI instance.
            TransferCenterUI.Instance.UserOptions.CopyFrom(userOptions);
            receivedServerOptions = true; //set flag indicating these were retrived from the cloud
          }
          else
          {
            this.ShowError(string.Format(LogicResources.TransferCenterOutOfDate, Resources.TransferCenterDisplayName), null);
          }
        }
        catch(Exception exception)
        {
          var faultCode = Utilities.HandleServiceException(exception, _linkGateway.UIService);
          // An expired password leaves editing off but still enables Change Password through
          // CanChangePassword. Other faults fall through to default options.
          if(faultCode == ServiceFaultCode.PasswordExpired)
          {
            this.IsPasswordExpired = true;
          }
        }
      }

      if(userOptions == null) 
      {
        userOptions = new UserOptions();
      }

      // Subscribes to the nested company and address objects too, so an edit at any depth marks
      // the options changed.
      userOptions.PropertyChanged += this.UserOptions_PropertyChanged;
      
      foreach(RegisteredCompany registeredCompany in userOptions.FullRegisteredCompanies)
      {
        registeredCompany.PropertyChanged += this.UserOptions_PropertyChanged;
        registeredCompany.Company.PropertyChanged += this.UserOptions_PropertyChanged;
        registeredCompany.Company.Address.PropertyChanged += this.UserOptions_PropertyChanged;
      }

      // Taken after loading so Cancel and the save comparison start from server state.
      _originalOptions = new UserOptions(userOptions);  //save a copy for comparison later ON OnCancel or OnSave
      this.ChangedUserOptions = false;
      this.Options = userOptions;

      if(receivedServerOptions) 
      {
        //assume we are not offline
        this.CanEditOptions = true;
      }

      // Captured after the server result is known, so Cancel returns to this state.
      _originalCanEditOptions = _canEditOptions;

      // Null when there are no registered companies.
      this.EditRegisteredCompany = this.Options.FullRegisteredCompanies.FirstOrDefault();
    }

    /// <summary>
    /// Occurs when a property is changed on the options object.
    /// </summary>
    /// <param name="sender">Object raising the event.</param>
    /// <param name="e">Property that was changed.</param>
    private void UserOptions_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      this.ChangedUserOptions = true;
    }

    /// <summary>
    /// Called when the user wants to save changes.
    /// </summary>
    /// <param name="eventArgs">Exception generated by user action.</param>
    private void OnSave(System.ComponentModel.CancelEventArgs eventArgs)
    {
      try
      {
        // Credentials take priority. A logon or endpoint edit already discarded pending option
        // edits, so one pass saves only one kind of change. Reinitialize then reloads from the
        // server.
        if(this.ChangedCredentials)
        {
          _configuration.SaveLinkCredentials(_currentEndpoint.Key.Id, _linkCredentials);
        }
        else if(this.ChangedUserOptions)
        {
          var errors = this.Validate().Select(rule => rule.ErrorMessage);
          if(errors.Any())
          {
            // Cancelling the event args tells the caller the save did not happen. They are null
            // when the save comes from a password change.
            if(eventArgs != null)
              eventArgs.Cancel = true;
            _linkGateway.UIService.ShowErrorMessages(owner: null, label: LogicResources.ValidationErrorsFound, errors: errors);
            return;
          }
          else
          {
            // Only save the changes to the first registered license...
            var saveUserOptionsRequest = new SaveUserOptionsRequest {SuiteId = _selectedSuiteId, Options = _options};
            _linkGateway.LinkService.SaveUserOptions(saveUserOptionsRequest);

            // Refreshes the snapshot so the saved values become the new Cancel baseline.
            this.CopyUserOptions(_options, _originalOptions);
          }
        }

        // Logon again so User Options refreshes from the cloud, or CreatedBy options are populated for newly added shipping locations
        this.Reinitialize();
      }
      catch(Exception exception)
      {
        // On failure Reinitialize is skipped and the edits stay pending so the user can retry.
        Utilities.HandleServiceException(exception, _linkGateway.UIService);
        return;
      }
    }

    /// <summary>
    /// Called when the user wants to cancel his modifications.
    /// </summary>
    private void OnCancel()
    {
      // Credentials are restored first, since the endpoint setter can turn editing off.
      // CanEditOptions is put back last for that reason.
      this.RestoreCredentials();
      this.CopyUserOptions(_originalOptions, _options);
      this.CanEditOptions = _originalCanEditOptions;
    }

    /// <summary>
    /// Called when the user wants to change his password.
    /// </summary>
    private void OnChangePassword()
    {
      string oldPassword, newPassword;  // ReSharper disable once InlineOutVariableDeclaration
      if(_linkGateway.UIService.ShowChangePasswordDialog(null, out oldPassword, out newPassword))
      {
        // The old password is checked against the password held in this form, and a mismatch never
        // reaches the service.
        if(_linkCredentials.Password == oldPassword)
        {
          try
          {
            var changePasswordRequest = new ChangePasswordRequest { NewPassword = newPassword };
            _linkGateway.LinkService.ChangePassword(changePasswordRequest);
            // Going through the setter marks the logon changed, so OnSave stores the new
            // credentials and reloads.
            this.LinkPassword = newPassword;
            this.OnSave(null);
                      }
          catch(Exception exception)
          {
            Utilities.HandleServiceException(exception, _linkGateway.UIService);
            return;
          }
        }
        else
        {
          this.ShowError(LogicResources.IncorrectPassword);
        }
      }
    }

    /// <summary>
    /// Called when the user has forgotten his password.
    /// </summary>
    private void OnForgotPassword()
    {
      if(this.AskConfirmation(LogicResources.ConfirmForgottenPasswordRequest))
      {
        try
        {
          var restorePasswordRequest = new RestorePasswordRequest();
          _linkGateway.LinkService.RestorePassword(restorePasswordRequest);
        }
        catch(Exception exception)
        {
          Utilities.HandleServiceException(exception, _linkGateway.UIService);
          return;
        }
      }
    }

    /// <summary>
    /// Show error message to user.
    /// </summary>
    /// <param name="message">Message to present.</param>
    /// <param name="e">Exception.</param>
    private void ShowError(string message, Exception e = null)
    {
      _linkGateway.UIService.ShowError(null, message, e);
    }

    /// <summary>
    /// Show information message to user.
    /// </summary>
    /// <param name="message">Message to present.</param>
    private void ShowInformation(string message)
    {
      _linkGateway.UIService.ShowConfirmDialog(
        owner: null,
        message: message, 
        label: Resources.TransferCenterDisplayName,
        buttons: global::LormeNix.Foundation.UI.Controls.MessageBoxEx.MessageBoxExButton.OK);
    }

    /// <summary>
    /// Ask the user to confirm an action.
    /// </summary>
    /// <param name="message">Message to present to user.</param>
    /// <returns><c>true</c> if the user clicked on Yes, <c>false</c> otherwise.</returns>
    private bool AskConfirmation(string message)
    {
      return _linkGateway.UIService.ShowConfirmDialog(
        owner: null,
        message: message,
        label: Resources.TransferCenterDisplayName,
        buttons: global::LormeNix.Foundation.UI.Controls.MessageBoxEx.MessageBoxExButton.YesNo) == global::LormeNix.Foundation.UI.Controls.MessageBoxEx.ResultValue.Yes;
    }

    /// <summary>
    /// Notify this ViewModel that the logon informations has changed.
    /// </summary>
    private void SetChangedLogon()
    {
      this.ChangedLogon = true;
      // Option edits cannot survive a logon change. They are discarded with a notice, and editing
      // stays off until a save reloads from the server.
      this.CanEditOptions = false;
      if(this.ChangedUserOptions)
      {
        this.ShowInformation(LogicResources.DiscardingOptionEdits);
        this.CopyUserOptions(_originalOptions, _options);
      }
    }

    /// <summary>
    /// Notify this ViewModel that the HasChanges property has changed.
    /// </summary>
    private void NotifyHasChanges()
    {
      // All four commands depend on the change flags, so each is re-evaluated here.
      this.OnPropertyChanged(nameof(this.HasChanges));
      _saveCommand.RaiseCanExecuteChanged();
      _cancelCommand.RaiseCanExecuteChanged();
      _changePasswordCommand.RaiseCanExecuteChanged();
      _forgotPasswordCommand.RaiseCanExecuteChanged();
    }

    #endregion
  }
}
