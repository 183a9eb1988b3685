using System;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Data;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.UserControls.EmailAddresses;
using LormeNix.Common.UI.UserControls.PhoneNumbers;
using LormeNix.Common.UI.UserControls.PostalAddresses;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Management.Diagnostics;

using Prism.Commands;
using Prism.Events;

namespace LormeNix.Admin.UI.Dialogs.Personnel
{
    /// <summary>
    /// View model for the employee details part of the employee dialog. It holds the edited
    /// Employee, the title lists, the phone, email and postal sub view models, and the signature
    /// image, which is kept in memory until the owning window saves it.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed.")]
    public sealed class EmployeeUCViewModel : EmptyViewModel, IViewAware<IEmployeeUC>
    {
        #region Fields

        private readonly IEmployeeUC _view;

        /// <summary>
        /// The common function service
        /// </summary>
        private readonly CommonFunctionService _commonFunctionService;

        /// <summary>
        /// The event aggregator
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Set only through Initialize. Most command handlers read members of this field without a
        /// null check, so they must not run before Initialize has been given an employee.
        /// </summary>
        private Employee _employee;

        private ListCollectionView _employeeTitlesView;

        private ListCollectionView _employeeSuffixesView;

        private ListCollectionView _employeeJobTitlesView;

        /// <summary>
        /// The email address UC view model
        /// </summary>
        private readonly EmailAddressUCViewModel _emailAddressUCViewModel;

        /// <summary>
        /// The postal address UC view model
        /// </summary>
        private readonly PostalAddressUCViewModel _postalAddressUCViewModel;

        /// <summary>
        /// The phone number UC view model
        /// </summary>
        private readonly PhoneNumberUCViewModel _phoneNumberUCViewModel;

        /// <summary>
        /// The last name changed command
        /// </summary>
        private readonly DelegateCommand<object> _lastNameChangedCommand;

        /// <summary>
        /// The first name changed command
        /// </summary>
        private readonly DelegateCommand<object> _firstNameChangedCommand;

        /// <summary>
        /// Image content bound by the view. SelectSignature stores raw file bytes here,
        /// GetSignature stores the loaded image, and CanDeleteSignature uses only this field to
        /// decide whether a signature exists.
        /// </summary>
        private object _signature;

        /// <summary>
        /// The edit signature command
        /// </summary>
        private readonly DelegateCommand<object> _editSignatureCommand;

        /// <summary>
        /// The delete signature command
        /// </summary>
        private DelegateCommand<object> _deleteSignatureCommand;

        /// <summary>
        /// The common dialog service
        /// </summary>
        private readonly ICommonDialogService _commonDialogService;

        /// <summary>
        /// The signature data
        /// </summary>
        private ImageData _signatureData;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EmployeeUCViewModel"/> class.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="emailAddressUCViewModel">The email address uc view model.</param>
        /// <param name="phoneNumberUCViewModel">The phone number uc view model.</param>
        /// <param name="postalAddressUCViewModel">The postal address uc view model.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="commonFunctionService">The common function service.</param>
        /// <param name="commonDialogService">The common dialog service.</param>
        [SuppressMessage("Microsoft.Maintainability", "CSQ018:DoNotUseExcessiveParameters", Justification = "Reviewed.")]
        public EmployeeUCViewModel(
            IEmployeeUC view,
            EmailAddressUCViewModel emailAddressUCViewModel,
            PhoneNumberUCViewModel phoneNumberUCViewModel,
            PostalAddressUCViewModel postalAddressUCViewModel,
            IEventAggregator eventAggregator,
            CommonFunctionService commonFunctionService,
            ICommonDialogService commonDialogService)
        {
            // The view gets its ViewModel before any other field is assigned, so bindings the view
            // sets up at that moment see null sub view models and commands.
            this._view = view;
            this._view.ViewModel = this;
            this._emailAddressUCViewModel = emailAddressUCViewModel;
            this._phoneNumberUCViewModel = phoneNumberUCViewModel;
            this._postalAddressUCViewModel = postalAddressUCViewModel;
            this._eventAggregator = eventAggregator;
            this._commonFunctionService = commonFunctionService;
            this._firstNameChangedCommand = new DelegateCommand<object>(this.OnFirstNameChangedCommand);
            this._lastNameChangedCommand = new DelegateCommand<object>(this.OnLastNameChangedCommand);
            this._editSignatureCommand = new DelegateCommand<object>(this.SelectSignature);
            // Delete is enabled only while a signature is shown. Every change to Signature must be
            // followed by RaiseCanExecuteChanged, or the button keeps its old state.
            this._deleteSignatureCommand = new DelegateCommand<object>(this.DeleteSignature, this.CanDeleteSignature);
            this._commonDialogService = commonDialogService;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <value>The view.</value>
        public IEmployeeUC View
        {
            get { return this._view; }
        }

        /// <summary>
        /// Gets the last name changed command.
        /// </summary>
        /// <value>The last name changed command.</value>
        public DelegateCommand<object> LastNameChangedCommand
        {
            get { return this._lastNameChangedCommand; }
        }

        /// <summary>
        /// Gets the first name changed command.
        /// </summary>
        /// <value>The first name changed command.</value>
        public DelegateCommand<object> FirstNameChangedCommand
        {
            get { return this._firstNameChangedCommand; }
        }

        public Employee Employee
        {
            get { return this._employee; }
            // The setter raises a change only when a different instance is assigned. Reassigning
            // the same employee after editing it in place does not refresh bindings.
            private set
            {
                if (this._employee != value)
                {
                    this._employee = value;
                    this.OnPropertyChanged("Employee");
                }
            }
        }

        /// <summary>
        /// Gets or sets the employee titles view.
        /// </summary>
        /// <value>The employee titles view.</value>
        public ListCollectionView EmployeeTitlesView
        {
            get
            {
                return this._employeeTitlesView;
            }

            private set
            {
                this._employeeTitlesView = value;
                this.OnPropertyChanged("EmployeeTitlesView");
            }
        }

        /// <summary>
        /// Gets or sets the employee suffixes view.
        /// </summary>
        /// <value>The employee suffixes view.</value>
        public ListCollectionView EmployeeSuffixesView
        {
            get
            {
                return this._employeeSuffixesView;
            }

            private set
            {
                this._employeeSuffixesView = value;
                this.OnPropertyChanged("EmployeeSuffixesView");
            }
        }

        /// <summary>
        /// Gets or sets the employee job titles view.
        /// </summary>
        /// <value>The employee job titles view.</value>
        public ListCollectionView EmployeeJobTitlesView
        {
            get
            {
                return this._employeeJobTitlesView;
            }

            private set
            {
                this._employeeJobTitlesView = value;
                this.OnPropertyChanged("EmployeeJobTitlesView");
            }
        }

        /// <summary>
        /// Gets the email address user control view model.
        /// </summary>
        /// <value>The email address user control view model.</value>
        public EmailAddressUCViewModel EmailAddressUCViewModel
        {
            get { return this._emailAddressUCViewModel; }
        }

        /// <summary>
        /// Gets the postal address user control view model.
        /// </summary>
        /// <value>The postal address user control view model.</value>
        public PostalAddressUCViewModel PostalAddressUCViewModel
        {
            get { return this._postalAddressUCViewModel; }
        }

        /// <summary>
        /// Gets the phone number user control view model.
        /// </summary>
        /// <value>The phone number user control view model.</value>
        public PhoneNumberUCViewModel PhoneNumberUCViewModel
        {
            get { return this._phoneNumberUCViewModel; }
        }

        /// <summary>
        /// Gets or sets the signature.
        /// </summary>
        /// <value>The signature.</value>
        public object Signature
        {
            get
            {
                return this._signature;
            }

            set
            {
                this._signature = value;
                this.OnPropertyChanged("Signature");
            }
        }

        /// <summary>
        /// Gets or sets the signature data.
        /// </summary>
        /// <value>The signature data.</value>
        public ImageData SignatureData
        {
            get { return this._signatureData; }
            set
            {
                this._signatureData = value;
                this.OnPropertyChanged("SignatureData");
            }
        }

        /// <summary>
        /// Gets the edit signature command.
        /// </summary>
        /// <value>The edit signature command.</value>
        public DelegateCommand<object> EditSignatureCommand
        {
            get { return this._editSignatureCommand; }
        }

        /// <summary>
        /// Gets the delete signature command.
        /// </summary>
        /// <value>The delete signature command.</value>
        public DelegateCommand<object> DeleteSignatureCommand
        {
            get
            {
                return this._deleteSignatureCommand;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// A null employee leaves every list, sub view model and the signature untouched. The title
        /// and job title views are written to their fields directly, so no change notification is
        /// raised for them, and the suffixes view is never filled here.
        /// </summary>
        public void Initialize(Employee employee)
        {
            this.Employee = employee;

            if (this.Employee != null)
            {
                // Refresh employee titles
                this._employeeTitlesView = new ListCollectionView(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PersonTitle, false));

                // Refresh employee job titles
                this._employeeJobTitlesView = new ListCollectionView(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.JobTitle, false));

                this.PhoneNumberUCViewModel.Initialize(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PhoneNumberType, false), this.Employee.PhoneNumbers, this.Employee, ApplicationModel.Countries);

                this.EmailAddressUCViewModel.Initialize(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.EmailAddressType, false), this.Employee.EmailAddresses, this.Employee, this);

                this.PostalAddressUCViewModel.Initialize(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PostalAddressType, false), this.Employee.PostalAddresses, this.Employee);

                // Both null and Guid.Empty mean there is no stored signature. Only a real id
                // triggers a load from the image store.
                if (this.Employee.SignatureId != null && this.Employee.SignatureId != Guid.Empty)
                {
                    this.GetSignature(this.Employee.SignatureId.Value);
                    this.DeleteSignatureCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Gets the signature.
        /// </summary>
        /// <param name="guid">The unique identifier.</param>
        private void GetSignature(Guid guid)
        {
            // The id is read from Employee rather than from the guid parameter; the caller passes
            // the same value. If no image comes back, reading Image throws.
            this._signatureData = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().GetImage(this.Employee.SignatureId.Value);
            this.Signature = this._signatureData.Image;
        }

        /// <summary>
        /// Selects the signature.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void SelectSignature(object parameter)
        {
            string fileName;
            // The filter has two entries, supported image types and all files. Any file chosen
            // under All Files is still read and used as the signature without a check.
            string filter = "Image Files(*.jpeg;*.jpg;*.gif;*.bmp)|*.jpeg;*.jpg;*.gif;*.bmp|All Files(*.*)|*.*";

            // The dialog returns a nullable bool, so a closed or cancelled dialog (false or null)
            // leaves the current signature unchanged.
            if (this._commonDialogService.ShowOpenFileDialog(filter, out fileName, null, null, null) == true)
            {
                var bytes = FileSystemLogger.File.ReadAllBytes(fileName, nameof(SelectSignature));
                this.Signature = bytes;
                // Every new selection gets a fresh id, even when a signature already exists. The
                // previous image is not removed here, and saving stores the new ImageData under
                // this id.
                this.Employee.SignatureId = Guid.NewGuid();

                SignatureData = new ImageData(
                                              this.Employee.SignatureId.Value,
                                              bytes);

                this.DeleteSignatureCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Deletes the signature.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Delete", Justification = "Reviewed.")]
        private void DeleteSignature(object parameter)
        {
            // Does nothing when SignatureData is null, even though Delete may be enabled because
            // Signature is set.
            if (this.SignatureData != null)
            {
                //Case #1: User has created a new signature but has not yet saved the employee. In this case, there is nothing stored in the database and the SignatureId was 
                //         not set in the Employee at this time.
                //Case #2: A signature is lazy-loaded when an employee is. Therefore, the employee has a signature and the SignatureId is set but the signature image is not set.
                //         In this case, the signature should not be deleted in the database while the employee exists in it.
                if (this.SignatureData.Timestamp.IsNull)
                {
                    //Case #1: Just clear the fields.
                    this.ClearSignatureData();

                    //NOTE: Do NOT navigate this to the database since changing this will require the Employee to 
                    //      exist in the database and we are trying to clear all the information before calling Insert
                    this.Employee.SignatureId = null;
                }
                else
                {
                    // The employee row is updated before the image is deleted, so the row never
                    // points at an image that no longer exists. If the update fails, the old id is
                    // put back and the image is kept.
                    Guid? restoreSignatureId = this.Employee.SignatureId;
                    //Case #2: Delete this lazy-loaded signature from the database.
                    this.Employee.SignatureId = null;

                    EmployeeManagerBC employeeManagerBC = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>();
                    var updateResult = employeeManagerBC.Update(this.Employee);

                    if (updateResult != null && updateResult.Any())
                    {
                        MessageBoxEx.ShowErrorMessages(Resource.System_Error_DeletingData, updateResult);
                        // revert to old value
                        this.Employee.SignatureId = restoreSignatureId;
                        return;
                    }

                    // Deleting the image is not rolled back if it fails. By this point the
                    // employee row is already saved without the signature id.
                    employeeManagerBC.DeleteImage(this.SignatureData);
                    this.ClearSignatureData();
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can delete signature.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns><c>true</c> if this instance can delete signature; otherwise, <c>false</c>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Reviewed.")]
        private bool CanDeleteSignature(object parameter)
        {
            return this.Signature != null;
        }

        /// <summary>
        /// Clears the signature data.
        /// </summary>
        private void ClearSignatureData()
        {
            this.SignatureData = null;
            this.Signature = null;
            this.DeleteSignatureCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Called when first name is changed.
        /// </summary>
        /// <param name="paramater">The paramater.</param>
        private void OnFirstNameChangedCommand(object paramater)
        {
            // An alias is generated only for new records, so editing the names of an existing
            // employee keeps its alias.
            if (!string.IsNullOrEmpty(this.Employee.FirstName) && this.Mode == LormeNix.Foundation.UI.ViewModel.Mode.AddNew)
            {
                this.GenerateAlias();
            }
        }

        /// <summary>
        /// Called when last name is changed.
        /// </summary>
        /// <param name="paramater">The paramater.</param>
        private void OnLastNameChangedCommand(object paramater)
        {
            if (!string.IsNullOrEmpty(this.Employee.LastName) && this.Mode == LormeNix.Foundation.UI.ViewModel.Mode.AddNew)
            {
                this.GenerateAlias();
            }
        }

        /// <summary>
        /// Generates the alias.
        /// </summary>
        private void GenerateAlias()
        {
            // Both first and last name are needed, and the middle name may be empty. Each change
            // to either name regenerates the alias and overwrites any alias entered by hand.
            if (!string.IsNullOrEmpty(this.Employee.FirstName) && !string.IsNullOrEmpty(this.Employee.LastName))
            {
                this.Employee.Alias = LormeNix.Infrastructure.SecurityFramework.BC.PersonnelBC.GenerateAlias(this.Employee.FirstName, this.Employee.MiddleName, this.Employee.LastName);
            }
        }
        #endregion
    }
}
