using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Prism.Commands;

using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.CommonFunctions;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.BC.UserManagement;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Common.SyncService;
using LormeNix.Administration.BusinessManagers.UserManagement;
using CommonFunctions = LormeNix.Administration.BusinessLogic.CommonFunctions;

namespace LormeNix.Admin.UI.Dialogs.Personnel
{
    /// <summary>
    /// Window that hosts the employee details and assignment controls. It saves the employee
    /// together with the signature and then fixes up the default flags on other employees.
    /// </summary>
    public class EmployeeWindowViewModel : SavableBaseViewModel, ICleanupable
    {
        #region Fields

        /// <summary>
        /// The employee assignment uc view model
        /// </summary>
        private readonly EmployeeAssignmentUCViewModel _employeeAssignmentUCViewModel;

        /// <summary>
        /// The employee uc view model
        /// </summary>
        private readonly EmployeeUCViewModel _employeeUCViewModel;

        private readonly EmployeeManagerBC _embc;

        /// <summary>
        /// The title
        /// </summary>
        private string _title;

        /// <summary>
        /// The save employee profile command
        /// </summary>
        private readonly DelegateCommand _saveEmployeeProfileCommand;

        /// <summary>
        /// The cancel command
        /// </summary>
        private readonly DelegateCommand _cancelCommand;


        /// <summary>
        /// Used only after a successful or failed save, to refresh the logged-in user when this
        /// employee belongs to that user.
        /// </summary>
        IAdminSyncManager _syncManager;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="EmployeeWindowViewModel"/> class.
        /// </summary>
        /// <param name="employeeUCViewModel">The employee uc view model.</param>
        /// <param name="employeeAssignmentUCViewModel">The employee assignment uc view model.</param>
        /// <param name="dependencies">The dependencies.</param>
        /// <param name="syncManager">The syncManager.</param>
        public EmployeeWindowViewModel(
          EmployeeUCViewModel employeeUCViewModel,
          EmployeeAssignmentUCViewModel employeeAssignmentUCViewModel,
          SavableViewModelDependencies dependencies,
          IAdminSyncManager syncManager)
           : base(dependencies)
        {
            this._employeeUCViewModel = employeeUCViewModel;
            this._employeeAssignmentUCViewModel = employeeAssignmentUCViewModel;
            this._embc = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>();

            this._saveEmployeeProfileCommand = new DelegateCommand(
                () =>
                {
                    this.Save();
                },
                () =>
                {
                    // Save is enabled only when something has changed and the base validation
                    // allows it. The HasChanges setter re-raises CanExecute on both commands.
                    return this.HasChanges && this.CanSave();
                });

            this._cancelCommand = new DelegateCommand(
                () =>
                {
                    this.Cancel();
                });

            this._syncManager = syncManager;

            // The sub view models report edits through DataChanged rather than PropertyChanged.
            // Each subscription made here is removed in Cleanup.
            if (this._employeeUCViewModel != null)
            {
                // Keep track of user control changes
                if (this._employeeUCViewModel.EmailAddressUCViewModel != null)
                {
                    this._employeeUCViewModel.EmailAddressUCViewModel.DataChanged += this.OnUserControlDataChanged;
                }

                if (this._employeeUCViewModel.PhoneNumberUCViewModel != null)
                {
                    this._employeeUCViewModel.PhoneNumberUCViewModel.DataChanged += this.OnUserControlDataChanged;
                }

                if (this._employeeUCViewModel.PostalAddressUCViewModel != null)
                {
                    this._employeeUCViewModel.PostalAddressUCViewModel.DataChanged += this.OnUserControlDataChanged;
                }
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the save employee profile command.
        /// </summary>
        /// <value>The save employee profile command.</value>
        public System.Windows.Input.ICommand SaveEmployeeProfileCommand
        {
            get
            {
                return this._saveEmployeeProfileCommand;
            }
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                return this._cancelCommand;
            }
        }

        /// <summary>
        /// Gets the employee user control view model.
        /// </summary>
        /// <value>The employee user control view model.</value>
        public EmployeeUCViewModel EmployeeUCViewModel
        {
            get
            {
                return this._employeeUCViewModel;
            }
        }

        /// <summary>
        /// Gets the employee assignment user control view model.
        /// </summary>
        /// <value>The employee assignment user control view model.</value>
        public EmployeeAssignmentUCViewModel EmployeeAssignmentUCViewModel
        {
            get
            {
                return this._employeeAssignmentUCViewModel;
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get
            {
                return this._title;
            }

            private set
            {
                this.Set<string>(ref this._title, value, "Title");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has changes.
        /// </summary>
        /// <value><c>true</c> if this instance has changes; otherwise, <c>false</c>.</value>
        public override bool HasChanges
        {
            get
            {
                return base.HasChanges;
            }

            set
            {
                base.HasChanges = value;
                this._saveEmployeeProfileCommand.RaiseCanExecuteChanged();
                this._cancelCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        /// <summary>
        /// Initializes the specified employee.
        /// </summary>
        /// <param name="employee">The employee.</param>
        /// <param name="allEmployees">All employees.</param>
        /// <remarks>Load all user_employee association at window load because we have to compare employee with the user.</remarks>
        public void Initialize(Employee employee, IEnumerable<Employee> allEmployees)
        {
            // Mode must be set on this window before it is called, because the title and both
            // child controls take their mode from it. A null employee leaves the window
            // uninitialized.
            if (employee != null)
            {
                if (this.Mode == LormeNix.Foundation.UI.ViewModel.Mode.Edit)
                {
                    this._title = String.Format(Resource.Employee_Title_Edit, employee.FullName);
                }
                else
                {
                    this._title = Resource.Employee_Title_New;
                }

                // The Employee User Control should be initialized first because other
                // user controls depends on the Employee
                this._employeeUCViewModel.Mode = this.Mode;
                this._employeeUCViewModel.Initialize(employee);
                // Each call adds another PropertyChanged handler, while Cleanup removes only one.
                // This method should run once per window.
                this._employeeUCViewModel.PropertyChanged += this.EmployeeUCViewModel_PropertyChanged;

                this._employeeAssignmentUCViewModel.Mode = this.Mode;
                this._employeeAssignmentUCViewModel.Initialize(employee, allEmployees);
                this._employeeAssignmentUCViewModel.PropertyChanged += this.EmployeeAssignmentUCViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        private void Cancel()
        {
            this.OnRequestClose(false);
        }

        /// <summary>
        /// Performs the actual saving operation.
        /// </summary>
        /// <returns>The result of the save.</returns>
        protected override ResultInfo DoSave()
        {
            var resultInfo = ResultInfo.ValidResult;
            if (this.EmployeeUCViewModel.Employee != null)
            {
                // Blank phone, email and postal rows are removed before the collections are copied
                // onto the employee, so empty rows in the grids are never stored.
                EmployeeBC.SetPhoneNumbers(
                                           this.EmployeeUCViewModel.Employee,
                                           CommonFunctions.PhoneNumberBC.GetNonBlankPhoneNumbers(
                                                                                                 this.EmployeeUCViewModel.PhoneNumberUCViewModel.PhoneNumbers));

                EmployeeBC.SetEmailAddresses(
                                             this.EmployeeUCViewModel.Employee,
                                             CommonFunctions.EmailAddressBC.GetNonBlankEmailAddresses(
                                                                                                      this.EmployeeUCViewModel.EmailAddressUCViewModel.EmailAddresses));
                EmployeeBC.SetPostalAddresses(
                                              this.EmployeeUCViewModel.Employee,
                                              CommonFunctions.PostalAddressBC.GetNonBlankPostalAddresses(
                                                                                                         this.EmployeeUCViewModel.PostalAddressUCViewModel.PostalAddresses));
            }

            var commonService = new CommonService();
            if (this.EmployeeUCViewModel.Mode == LormeNix.Foundation.UI.ViewModel.Mode.Edit)
            {
                // The image is stored before the employee is written. If the write fails, PostSave
                // deletes the image again. When SignatureData is null, SetImage receives null.
                this._embc.SetImage(this.EmployeeUCViewModel.SignatureData);
                resultInfo = commonService.Update(this.EmployeeUCViewModel.Employee);
            }
            else if (this.EmployeeUCViewModel.Mode == LormeNix.Foundation.UI.ViewModel.Mode.AddNew)
            {
                this._embc.SetImage(this.EmployeeUCViewModel.SignatureData);
                // Any mode other than Edit or Insert writes nothing and returns ValidResult.
                resultInfo = commonService.Insert(this.EmployeeUCViewModel.Employee);
            }

            return resultInfo;
        }

        /// <summary>
        /// Performs the post save operation.
        /// </summary>
        /// <param name="resultInfo">The result info.</param>
        protected override void PostSave(ResultInfo resultInfo)
        {
            // If something went wrong - try to remove image, we have save already (partially)
            if (resultInfo.HasError)
            {
                // This removes an image stored by DoSave that the failed save left without an
                // employee. It runs whatever the failure was, including for an existing signature
                // reloaded in Edit mode.
                this._embc.DeleteImage(this.EmployeeUCViewModel.SignatureData);
            }
            else
            {
                // If the employee we just saved is set as default then we
                // must unset any other default employees that exist in the same site block
                if (this.EmployeeAssignmentUCViewModel.Employee.IsDefault)
                {
                    CommonService commonService = null;

                    // Only one default sales employee may exist in a company block. Every other
                    // default employee in the saved employee's block is fully loaded, cloned,
                    // cleared and updated. The results of these updates are not checked.
                    foreach (Employee dbEmployee in this.EmployeeAssignmentUCViewModel.AllEmployees.Where(e => e.Id != this.EmployeeAssignmentUCViewModel.Employee.Id && e.IsDefault && this.EmployeeAssignmentUCViewModel.SalesEmployeesInCompanyBlock.Contains(e.Id)))
                    {
                        var dbFullEmployee = this._embc.GetFullyRealizedEmployee(dbEmployee.Id).Clone() as Employee;

                        dbFullEmployee.IsDefault = false;
                        if (commonService == null)
                        {
                            commonService = new CommonService();
                        }

                        commonService.Update(dbFullEmployee);
                    }
                }
            }

            //We no longer worry about what is selected, if the employee is the same as the current user, refresh the user.
            base.PostSave(resultInfo);
            // This runs after both success and failure. If the saved employee is linked to the
            // current user, that user is reloaded and passed to the sync manager.
            Guid? userId = UserEmployeeManagerBC.GetUserIdByEmployeeId(this.EmployeeAssignmentUCViewModel.Employee.Id);
            if (userId == LogonAPI.Instance.CurrentlyLoggedInUserId)
            {
                var currentlyLoggedInUser = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, LormeNix.Infrastructure.SecurityFramework.Entity.User>().Get(LogonAPI.Instance.CurrentlyLoggedInUserId, null);
                _syncManager.AdminRefreshEntityEx(currentlyLoggedInUser);
            }
        }

        /// <summary>
        /// Cleanups this instance.
        /// </summary>
        public void Cleanup()
        {
            if (this._employeeUCViewModel != null)
            {
                if (this._employeeUCViewModel.PhoneNumberUCViewModel != null)
                {
                    this._employeeUCViewModel.PhoneNumberUCViewModel.RemovePropertyChangedEventHandler();
                    this._employeeUCViewModel.PhoneNumberUCViewModel.DataChanged -= this.OnUserControlDataChanged;
                }

                if (this._employeeUCViewModel.PostalAddressUCViewModel != null)
                {
                    this._employeeUCViewModel.PostalAddressUCViewModel.RemovePropertyChangedEventHandler();
                    this._employeeUCViewModel.PostalAddressUCViewModel.DataChanged -= this.OnUserControlDataChanged;
                }

                if (this._employeeUCViewModel.EmailAddressUCViewModel != null)
                {
                    this._employeeUCViewModel.EmailAddressUCViewModel.RemovePropertyChangedEventHandler();
                    this._employeeUCViewModel.EmailAddressUCViewModel.DataChanged -= this.OnUserControlDataChanged;
                }

                this._employeeUCViewModel.PropertyChanged -= this.EmployeeUCViewModel_PropertyChanged;
            }

            if (this._employeeAssignmentUCViewModel != null)
            {
                this._employeeAssignmentUCViewModel.PropertyChanged -= this.EmployeeAssignmentUCViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Called when [user control data changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnUserControlDataChanged(object sender, EventArgs args)
        {
            this.HasChanges = true;
        }

        /// <summary>
        /// Handles the PropertyChanged event of the EmployeeUCViewModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void EmployeeUCViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the signature is tracked here. Name edits in this control must reach HasChanges
            // some other way to enable Save.
            if (e.PropertyName == "Signature")
            {
                this.HasChanges = true;
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the EmployeeAssignmentUCViewModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void EmployeeAssignmentUCViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EmployeeSkillsView")
            {
                this.HasChanges = true;
            }
        }
    }
}
