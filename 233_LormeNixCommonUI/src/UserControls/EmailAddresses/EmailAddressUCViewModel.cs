/*
 * View model for an email address editor. It keeps one address per email type, a selected address
 * and type, and a sorted view of the types. Initialize loads the types, copies the addresses,
 * picks or creates the selected address, takes a deep-cloned snapshot and subscribes to each
 * address's changes. It also supplies the parent entity that new addresses take their owner id
 * from, which the commands rely on. View commands switch the type, move the default flag or send
 * an email. Edits to an address's Email text raise DataChanged so the host can track unsaved
 * changes.
 */
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Common.UI.UserControls.EmailAddresses
{
  public sealed class EmailAddressUCViewModel : EmptyViewModel
  {
    #region Fields

    private EmailAddress _emailAddress;
    private ApplicationSelectionListItem _emailType;
    private ListCollectionView _emailTypes;
    private bool _hasModifyPermission = true;

    private EntityCollection<EmailAddress> _initialEmails;
    /// <summary>
    /// Filled in place by Initialize and never replaced, so bindings to EmailAddresses keep the
    /// same collection instance.
    /// </summary>
    private readonly EntityCollection<EmailAddress> _emails;
    private readonly DelegateCommand<ApplicationSelectionListItem> _changedEmailCommand;
    private readonly DelegateCommand<EmailAddress> _changedDefaultEmailCommand;
    private readonly DelegateCommand<string> _sendEmailCommand;
    private BaseEntity _parentEntity;
    private IViewModel _viewModel;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// EmailAddressUCViewModel class constructor.
    /// </summary>
    public EmailAddressUCViewModel(ICommonDialogService commonDialogService)
    {
      _changedEmailCommand = new DelegateCommand<ApplicationSelectionListItem>(OnChangedEmailCommand);
      // Can-execute depends only on the permission flag, which is why the HasModifyPermission
      // setter re-queries it.
      _changedDefaultEmailCommand = new DelegateCommand<EmailAddress>(OnChangedDefaultEmailCommand, CanChangeDefaultEmail);
      _sendEmailCommand = new DelegateCommand<string>(commonDialogService.SendEmail);
      _emails = new EntityCollection<EmailAddress>();
    }

    #endregion Constructors

    #region Data Changed event

    public event EventHandler DataChanged;

    #endregion Data Changed event

    #region Properties

    /// <summary>
    /// Contains the current selected email
    /// </summary>
    public EmailAddress EmailAddress
    {
      get { return _emailAddress; }
      set
      {
        // Reference comparison: assigning the same instance raises no notification.
        if (_emailAddress != value)
        {
          _emailAddress = value;
          OnPropertyChanged("EmailAddress");
        }
      }
    }

    /// <summary>
    /// Gets all email types
    /// </summary>
    public ListCollectionView EmailTypes
    {
      get
      {
        return _emailTypes;
      }
      private set
      {
        _emailTypes = value;
        OnPropertyChanged("EmailTypes");
      }
    }

    /// <summary>
    /// Gets a selected EmailType
    /// </summary>
    public ApplicationSelectionListItem EmailType
    {
      get { return _emailType; }
      set
      {
        if (_emailType != value)
        {
          _emailType = value;
          OnPropertyChanged("EmailType");
        }
      }
    }

    /// <summary>
    /// Collection of email addresses.
    /// </summary>
    public EntityCollection<EmailAddress> EmailAddresses
    {
      get { return _emails; }
    }

    /// <summary>
    /// Initial collection of email addresses.
    /// </summary>
    public EntityCollection<EmailAddress> InitialEmailAddresses
    {
      get { return _initialEmails; }
      set
      {
        if (_initialEmails != value)
        {
          _initialEmails = value;
          OnPropertyChanged("InitialEmailAddresses");
        }
      }
    }
    
    /// <summary>
    /// Gets a value indicating if the user has modify access
    /// </summary>
    public bool HasModifyPermission
    {
      get
      {
        return _hasModifyPermission;
      }

      set
      {
        if (_hasModifyPermission != value)
        {
          _hasModifyPermission = value;
          OnPropertyChanged("HasModifyPermission");
          // Without this, controls bound to the command would keep the enabled state computed
          // under the old permission.
          _changedDefaultEmailCommand.RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Gets the Changed Email Ccommand
    /// </summary>
    public ICommand ChangedEmailCommand
    {
      get { return _changedEmailCommand; }
    }

    /// <summary>
    /// Gets the send email command
    /// </summary>
    public ICommand SendEmailCommand
    {
      get { return _sendEmailCommand; }
    }

    /// <summary>
    /// Gets the changed default emai command.
    /// </summary>
    public ICommand ChangedDefaultEmailCommand
    {
      get { return _changedDefaultEmailCommand; }
    }

    #endregion Properties

    #region Public Methods

    public void Initialize(IList emailTypes, IEnumerable<EmailAddress> emails, BaseEntity parentEntity, IViewModel viewModel)
    {                                            
      // Clearing the selection first lets the null check further down detect that no default was
      // found in this call.
      EmailType = null;
      EmailAddress = null;
      bool defaultFound = false;
      //Create email types
      if (EmailTypes == null)
      {
        EmailTypes = new ListCollectionView(emailTypes);
        // Sorting by ItemOrder means GetItemAt(0) below yields the lowest ItemOrder; with orders 3
        // and 1, the type with 1 is chosen.
        var sortDescription = new SortDescription("ItemOrder", ListSortDirection.Ascending);
        EmailTypes.SortDescriptions.Add(sortDescription);
      }

      _emails.Clear();
      _emails.AddRange(emails);
      _parentEntity = parentEntity;
      _viewModel = viewModel;

      // The first address flagged IsDefault wins, and its type becomes the selected type.
      foreach (var emailAddress in _emails)
      {
        if (emailAddress.IsDefault)
        {
          EmailAddress = emailAddress;
          EmailType = EmailAddress.EmailType;
          defaultFound = true;
          break;
        }
      }
                                       
      // Fallback when no default exists: select the first sorted type and its address, creating an
      // empty one for that type if none exists.
      if (EmailAddress == null && EmailTypes.Count > 0)
      {
        EmailType = EmailTypes.GetItemAt(0) as ApplicationSelectionListItem;
        EmailAddress = GetEmailAddressByType(EmailType);
        
        if (EmailAddress == null)
        {
          EmailAddress = CreateEmailAddressByParent(_parentEntity, EmailType);
          _emails.Add(EmailAddress);
        }
      }

      // The snapshot includes any address just created, so that address is part of the initial
      // list.
      _initialEmails = _emails.DeepCloneList();
      // If no valid default is found then set default to first in list.
      if (!defaultFound && _emailAddress != null)
      {
        _emailAddress.IsDefault = true;
      }
      // Addresses made by CreateEmailAddressByParent are already subscribed, so the handler is
      // removed first and every address ends up subscribed once.
      foreach (EmailAddress emailAddress in EmailAddresses)
      {
        emailAddress.PropertyChanged -= EmailPropertyChanged;
        emailAddress.PropertyChanged += EmailPropertyChanged;
      }
      // Raised explicitly because the collection was refilled in place, and the setters stay
      // silent when the final value equals the one they already held.
      OnPropertyChanged("EmailAddresses");
      OnPropertyChanged("EmailAddress");
      OnPropertyChanged("EmailType");                    
    }

    /// <summary>
    /// Only addresses currently in the collection are detached.
    /// </summary>
    public void RemovePropertyChangedEventHandler()
    {
      foreach (EmailAddress emailAddress in EmailAddresses)
      {
        emailAddress.PropertyChanged -= EmailPropertyChanged;
      }
    }

    /// <summary>
    /// Only changes to Email are acted on; Description or IsDefault changes made by this class are
    /// ignored here.
    /// </summary>
    private void EmailPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      EmailAddress emailAddress = sender as EmailAddress;
      if ((emailAddress != null) && e.PropertyName.Equals("Email"))
      {
        OnEditEmailAddressCommand(emailAddress);
      }
    }

    private void NotifyHasChanges()
    {
      DataChanged.RaiseEvent(this, new EventArgs());
    }


    /// <summary>
    /// A null type does nothing and raises no DataChanged.
    /// </summary>
    private void OnChangedEmailCommand(ApplicationSelectionListItem emailType)
    {
      if (emailType != null)
      {
        EmailAddress = GetEmailAddressByType(emailType);
        if (EmailAddress == null)
        {
          EmailAddress = CreateEmailAddressByParent(_parentEntity, emailType);
          _emails.Add(EmailAddress);
        }

        // The address is chosen before EmailType is set, so anything bound to EmailType sees the
        // matching address already selected.
        EmailType = emailType;
        MakeEmailAddressDefaultIfNoOtherEmailExists();
        NotifyHasChanges();
      }
    }

    private void OnChangedDefaultEmailCommand(EmailAddress email)
    {
      // Only a newly checked default moves the flag; unchecking just reports a change and leaves
      // no address marked default.
      if (email != null && email.IsDefault == true)
      {
        ChangeDefaultEmailAddress(email);
      }
      NotifyHasChanges();
    }

    /// <summary>
    /// The parameter is ignored; only permission decides.
    /// </summary>
    private bool CanChangeDefaultEmail(EmailAddress email)
    {
      return _hasModifyPermission;
    }

    /// <summary>
    /// Returns the first address whose type has the same identity as the given type, or null when
    /// none matches.
    /// </summary>
    private EmailAddress GetEmailAddressByType(ApplicationSelectionListItem app)
    {
      foreach (EmailAddress email in _emails)
      {
        if (ManagerBCHelper.HasSameIdentity(app, email.EmailType))
        {
          return email;
        }
      }

      return null;
    }

    private EmailAddress CreateEmailAddressByParent(BaseEntity parent, ApplicationSelectionListItem emailType)
    {
      // OwnerId is parsed with new Guid, which throws FormatException if the parent's id string is
      // not a GUID.
      EmailAddress email = new EmailAddress
      {
        EmailType = emailType,
        Description = string.Empty,
        Email = string.Empty,
        OwnerId = new Guid(parent.GetStringIdFromBaseEntity())
      };

      // Subscribing here means an address created by a command is tracked without going through
      // Initialize.
      email.PropertyChanged += EmailPropertyChanged;
      return email;
    }

    private void ChangeDefaultEmailAddress(EmailAddress email)
    {
      if (email != null)
      {
        // Stops after clearing the first other default, so it relies on no more than one default
        // existing at a time.
        foreach (EmailAddress eml in _emails)
        {
          if (eml.IsDefault == true && !email.HasSameIdentity(eml))
          {
            eml.IsDefault = false;
            break;
          }
        }
        email.IsDefault = true;
      }
    }

    private void OnEditEmailAddressCommand(object paramater)
    {
      if (paramater != null)
      {
        EmailAddress email = paramater as EmailAddress;
        EditEmailAddress(email);
        MakeEmailAddressDefaultIfNoOtherEmailExists();
        OnPropertyChanged("EmailAddresses");
        NotifyHasChanges();
      }
    }

    private void EditEmailAddress(EmailAddress emailAddress)
    {
      if (emailAddress != null)
      {
        // Whitespace-only or empty text, such as "  ", becomes a null Email and an empty
        // Description; a repeated call then finds null and does nothing.
        if (emailAddress.Email != null && emailAddress.Email.Trim().Length == 0)
        {
          emailAddress.Description = string.Empty;
          emailAddress.Email = null;
        }
      }
    }

    /// <summary>
    /// Marks the selected address as default when it has text and every other address is null or
    /// has empty text; it never clears IsDefault on other addresses.
    /// </summary>
    private void MakeEmailAddressDefaultIfNoOtherEmailExists()
    {
      if (_emailAddress == null)
      {
        return;
      }

      if (string.IsNullOrEmpty(_emailAddress.Email))
      {
        return;
      }

      bool otherEmailsEmpty = true;

      foreach (EmailAddress emailAddress in _emails)
      {
        // Reference equality is used, so a different instance holding the same data still counts
        // as another address.
        if (emailAddress == null || ReferenceEquals(emailAddress, _emailAddress)) continue;
        if (!string.IsNullOrEmpty(emailAddress.Email))
        {
          otherEmailsEmpty = false;
          break;
        }
      }

      if (otherEmailsEmpty)
      {
        _emailAddress.IsDefault = true;
      }
    }

    #endregion Private Methods
  }
}
