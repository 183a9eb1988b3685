/*
 * Backs the user edit dialog by copying the supplied user's options into a working UserOptions and
 * letting the dialog edit that copy. The dialog can move companies between the registered and
 * unregistered lists and can request a password restore. Changes reach the edit item only when OK
 * passes validation; Cancel just closes the window with a false result. OK and Cancel receive the
 * window as their command parameter so the view model can set its DialogResult and close it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.TransferCenter.Logic.Properties;
using LormeNix.TransferCenter.SharedTypes;
using Prism.Commands;

namespace LormeNix.TransferCenter.Logic.UI
{
    public sealed class EditUserWindowViewModel : ValidatableViewModel, INotifyPropertyChanged
    {
        #region Instance Constructors

        /// <summary>
        /// uiService and userOptionsEditItem are checked for null. companies is filtered directly,
        /// so it must not be null either. schemeFactors may be null, which leaves the office and
        /// privilege lists null.
        /// </summary>
        internal EditUserWindowViewModel(IUIService uiService, SchemeFactors schemeFactors, AdminUserOptionsDisplayItem userOptionsEditItem, List<IdStringValuePair> companies)
        {
            if (uiService == null)
            {
                throw new ArgumentNullException(nameof(uiService));
            }

            if (userOptionsEditItem == null)
            {
                throw new ArgumentNullException(nameof(userOptionsEditItem));
            }

            _uiService = uiService;
            _userOptionsEditItem = userOptionsEditItem;
            _companies = companies;
            _engineeringOffices = schemeFactors?.EngineeringOffices;
            _privileges = schemeFactors?.Privileges;

            // Edits go to this separate copy so that Cancel leaves userOptionsEditItem.Current
            // untouched until OnOK copies the copy back.
            _current = new UserOptions();
            _current.CopyFrom(userOptionsEditItem.Current);

            // To avoid annoying triggers, create an ObservableCollection of companies not registered.
            var registeredCompanyIds = _current.RegisteredCompanies.Select(x => x.Id);
            // Holds each company whose Id is not already registered on the copy; for example,
            // companies A, B and C with A registered give B and C.
            _unRegisteredCompanies = new ObservableCollection<IdStringValuePair>(_companies.Where(x => !registeredCompanyIds.Contains(x.Id)));

            _restorePasswordCommand = new DelegateCommand(OnRestorePassword);
            _registerCompanyCommand = new DelegateCommand(OnRegisterCompany);
            _unRegisterCompanyCommand = new DelegateCommand(OnUnRegisterCompany);
            // Typed on the window so the handlers can set DialogResult and close it.
            _okCommand = new DelegateCommand<EditUserWindow>(OnOK);
            _cancelCommand = new DelegateCommand<EditUserWindow>(OnCancel);

            // Password goes through its setter, which raises change notification; the restore flag
            // is set directly.
            Password = userOptionsEditItem.NewPassword;
            _restorePassword = userOptionsEditItem.RestorePassword;
        }

        #endregion

        #region Public Properties

        public UserOptions Current
        {
            get { return _current;  }
        }

        public bool IsCreating
        {
            get { return _userOptionsEditItem.IsCreating; }
        }

        public bool IsOtherUser
        {
            // Reads the Id of the original edit item, not the working copy, and compares it with
            // the Id in TransferCenterUI.Instance.UserOptions.
            get { return !_userOptionsEditItem.Current.Id.Equals(TransferCenterUI.Instance.UserOptions.Id); }
        }

        public bool EnableRestorePasswordButton
        {
            // False once a restore is requested or when the edited Id matches
            // TransferCenterUI.Instance.UserOptions.Id. With no setter, OnRestorePassword raises
            // its change notification by hand.
            get { return (!_restorePassword && !_userOptionsEditItem.Current.Id.Equals(TransferCenterUI.Instance.UserOptions.Id)); }
        }

        public List<IdStringValuePair> EngineeringOffices
        {
            get { return _engineeringOffices; }
        }

        public List<IdStringValuePair> Privileges
        {
            get { return _privileges; }
        }

        public string Title
        {
            get { return Resources.ConfigurationNavigation_UserOptions; }
        }

        public string Password
        {
            get { return _password; }
            set { Set(ref _password, value); }
        }

        public ObservableCollection<IdStringValuePair> UnRegisteredCompanies
        {
            get { return _unRegisteredCompanies; }      // Explicitly don't monitor changes.
        }

        public IdStringValuePair SelectedRegisteredCompany
        {
            get { return _selectedRegisteredCompany;  }
            set { Set(ref _selectedRegisteredCompany, value); }
        }

        public IdStringValuePair SelectedUnRegisteredCompany
        {
            get { return _selectedUnRegisteredCompany; }
            set { Set(ref _selectedUnRegisteredCompany, value); }
        }

        public ICommand RestorePasswordCommand
        {
            get { return _restorePasswordCommand; }
        }

        public ICommand RegisterCompanyCommand
        {
            get { return _registerCompanyCommand; }
        }

        public ICommand UnRegisterCompanyCommand
        {
            get { return _unRegisterCompanyCommand; }
        }

        public ICommand OKCommand
        {
            get { return _okCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        #endregion

        #region Private Methods

        private void OnCancel(EditUserWindow window)
        {
            CloseWindow(window, false);
        }

        private void OnOK(EditUserWindow window)
        {
            // Every check runs, even after one fails, so the error message lists all blank fields
            // together.
            var reasons = new List<string>();
            var isValid = true;

            Utilities.ValidateNonBlank(Current.Name, reasons, ref isValid);
            Utilities.ValidateNonBlank(Current.UserName, reasons, ref isValid);
            Utilities.ValidateNonBlank(Current.Email, reasons, ref isValid);
            // EngineeringOffice and Privilege are dereferenced here, so both must be non-null on
            // the working copy.
            Utilities.ValidateNonBlank(Current.EngineeringOffice.Id, reasons, ref isValid);
            Utilities.ValidateNonBlank(Current.Privilege.Id, reasons, ref isValid);
            // Only the first registered company is checked; with an empty list
            // FirstOrDefault()?.Id passes null, so at least one registered company is required.
            Utilities.ValidateNonBlank(Current.RegisteredCompanies.FirstOrDefault()?.Id, reasons, ref isValid);

            if (reasons.Any())
            {
                // Fail validation, inform user.
                var allReasons = string.Join("\n", reasons);
                // Reasons are joined one per line into a single error, and the window stays open
                // so the user can correct the fields.
                _uiService.ShowError(null, allReasons, null, default(IntPtr?));
            }
            else
            {
                // Valid, so save and close.
                _userOptionsEditItem.Current.CopyFrom(Current);
                // Runs only after validation succeeds, after the options copy has been written
                // back; the new password and the restore flag are carried back as well.
                _userOptionsEditItem.NewPassword = Password;
                _userOptionsEditItem.RestorePassword = _restorePassword;

                CloseWindow(window, true);
            }
        }

        /// <summary>
        /// A null window is ignored. Setting DialogResult on a WPF window requires that it was
        /// opened with ShowDialog.
        /// </summary>
        private void CloseWindow(EditUserWindow window, bool dialogResult)
        {
            if (window != null)
            {
                window.DialogResult = dialogResult;
                window.Close();
            }
        }

        private void OnRestorePassword()
        {
            _restorePassword = true;
            // Announced by hand because EnableRestorePasswordButton is computed and has no setter
            // of its own.
            OnPropertyChanged(nameof(EnableRestorePasswordButton));
        }

        private void OnUnRegisterCompany()
        {
            // Locate the instance.
            var company = Current.RegisteredCompanies.FirstOrDefault(x => x.Id.Equals(SelectedRegisteredCompany?.Id));
            // With no selection the Id compared is null, no company matches, and nothing changes.
            if (company != null)
            {
                Current.RegisteredCompanies.Remove(company);
                UnRegisteredCompanies.Add(company);

                // The selection follows the moved company into the other list.
                SelectedUnRegisteredCompany = company;
                SelectedRegisteredCompany = null;
            }
        }

        /// <summary>
        /// Mirrors OnUnRegisterCompany in the other direction: it finds the selected company by Id
        /// in the unregistered list, moves it to the copy's registered list and selects it there.
        /// </summary>
        private void OnRegisterCompany()
        {
            // Locate the instance.
            var company = UnRegisteredCompanies.FirstOrDefault(x => x.Id.Equals(SelectedUnRegisteredCompany?.Id));
            if (company != null)
            {
                Current.RegisteredCompanies.Add(company);
                UnRegisteredCompanies.Remove(company);

                SelectedUnRegisteredCompany = null;
                SelectedRegisteredCompany = company;
            }
        }

        #endregion

        #region Instance Data

        private readonly IUIService _uiService;
        private readonly AdminUserOptionsDisplayItem _userOptionsEditItem;
        /// <summary>
        /// Working copy bound to the dialog; it stays separate from _userOptionsEditItem.Current
        /// until OnOK copies it back.
        /// </summary>
        private readonly UserOptions _current;
        private readonly List<IdStringValuePair> _companies;
        private readonly List<IdStringValuePair> _engineeringOffices;
        private readonly List<IdStringValuePair> _privileges;
        private readonly ObservableCollection<IdStringValuePair> _unRegisteredCompanies;
        
        private string _password;
        /// <summary>
        /// Set to true by OnRestorePassword; nothing in this class sets it back to false.
        /// </summary>
        private bool _restorePassword;
        private IdStringValuePair _selectedRegisteredCompany;
        private IdStringValuePair _selectedUnRegisteredCompany;

        private readonly DelegateCommand _restorePasswordCommand;
        private readonly DelegateCommand _registerCompanyCommand;
        private readonly DelegateCommand _unRegisterCompanyCommand;
        private readonly DelegateCommand<EditUserWindow> _okCommand;
        private readonly DelegateCommand<EditUserWindow> _cancelCommand;

        #endregion
    }
}
