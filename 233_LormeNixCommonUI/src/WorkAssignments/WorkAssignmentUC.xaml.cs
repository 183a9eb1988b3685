using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI.Services;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Common.Resources;
using LormeNix.Foundation.UI.Interfaces;
using Enumerable = System.Linq.Enumerable;

namespace LormeNix.Common.UI.WorkAssignments
{
    /// <summary>
    /// Interaction logic for WorkAssignmentUC.xaml
    /// </summary>
    public partial class WorkAssignmentUC : UserControl, INotifyPropertyChanged
    {
        #region private fields
        /// <summary>
        /// Last accepted UpdatedDate. It is seeded when WorkAssignment is replaced and refreshed on
        /// each lost focus of the update picker, and it is used to undo a cleared date while a
        /// status is set.
        /// </summary>
        private DateTime?             _previousUpdateDate;
        /// <summary>
        /// This field and the next hold the association captured when WorkAssignment was set. They
        /// outlive an unlink so the link can be toggled back on.
        /// </summary>
        private long?                 _associatedObjectDbId;
        private WorkAssignmentAssociatedObjectType _associatedObjectType;
        /// <summary>
        /// True only when the loaded assignment already had an associated object. It never changes
        /// after load, so the Link button stays disabled for assignments without one.
        /// </summary>
        private bool                  _isLinkCapable;
        private bool                  _isLinkActive;
        private string                _link;
        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="WorkAssignmentUC"/> class.
        /// </summary>
        public WorkAssignmentUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised by the plain properties below so the ElementName bindings in the XAML
        /// (IsLinkCapable, IsLinkActive, Link) refresh.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public DateTime? PreviousUpdateDate
        {
            get { return _previousUpdateDate; }
            set { Set(ref _previousUpdateDate, value); }
        }

        /// <summary>
        /// A host may overwrite this and AssociatedObjectType after load to choose what the Link
        /// button attaches. Replacing WorkAssignment resets both.
        /// </summary>
        public long? AssociatedObjectDbId
        {
            get { return _associatedObjectDbId; }
            set { Set(ref _associatedObjectDbId, value); }
        }

        public WorkAssignmentAssociatedObjectType AssociatedObjectType
        {
            get { return _associatedObjectType; }
            set { Set(ref _associatedObjectType, value); }
        }

        public bool IsLinkCapable
        {
            get { return _isLinkCapable; }
            set { Set(ref _isLinkCapable, value); }
        }

        public bool IsLinkActive
        {
            get { return _isLinkActive; }
            set { Set(ref _isLinkActive, value); }
        }

        public string Link
        {
            get { return _link; }
            // Button caption for the association. It is set only here and is empty whenever the
            // link is inactive.
            private set { Set(ref _link, value); }
        }

        #region dependency properties
        /// <summary>
        /// Dependency property for the IList of <see cref="WorkAssignment"/> objects.
        /// </summary>
        public static readonly DependencyProperty WorkAssignmentProperty =
            DependencyProperty.Register("WorkAssignment",
                                         typeof(WorkAssignment),
                                        typeof(WorkAssignmentUC),
                                        new PropertyMetadata(OnWorkAssignmentChanged));
        /// <summary>
        /// Dependency property for the IList of <see cref="UserDetail"/> objects.
        /// </summary>
        public static readonly DependencyProperty UsersProperty =
            DependencyProperty.Register("Users",
                                         typeof(IList<UserDetail>),
                                        typeof(WorkAssignmentUC),
                                        new PropertyMetadata());
        /// <summary>
        /// Dependency property for the IList of active and assigned <see cref="UserDetail"/> objects.
        /// </summary>
        public static readonly DependencyProperty ActiveUsersProperty =
            DependencyProperty.Register("ActiveUsers",
                                         typeof(IList<UserDetail>),
                                        typeof(WorkAssignmentUC),
                                        new PropertyMetadata());
        /// <summary>
        /// Dependency property for the IEnumberable of <see cref="ApplicationSelectionListItem"/> objects.
        /// </summary>
        public static readonly DependencyProperty TypesProperty =
            DependencyProperty.Register("Types",
                                         typeof(IEnumerable<ApplicationSelectionListItem>),
                                        typeof(WorkAssignmentUC),
                                        new PropertyMetadata());
        /// <summary>
        /// Dependency property for the IEnumberable of <see cref="ApplicationSelectionListItem"/> objects.
        /// </summary>
        public static readonly DependencyProperty PrioritiesProperty =
            DependencyProperty.Register("Priorities",
                                         typeof(IEnumerable<ApplicationSelectionListItem>),
                                        typeof(WorkAssignmentUC),
                                        new PropertyMetadata());
        /// <summary>
        /// Dependency property for the IEnumberable of <see cref="ApplicationSelectionListItem"/> objects.
        /// </summary>
        public static readonly DependencyProperty StatusesProperty =
            DependencyProperty.Register("Statuses",
                                         typeof(IEnumerable<ApplicationSelectionListItem>),
                                        typeof(WorkAssignmentUC),
                                        new PropertyMetadata());
        /// <summary>
        /// Dependency property for the <see cref="ICommonDialogService"/>.
        /// </summary>
        public static readonly DependencyProperty CommonDialogServiceProperty =
            DependencyProperty.Register("CommonDialogService",
                                         typeof(ICommonDialogService),
                                        typeof(WorkAssignmentUC),
                                        new PropertyMetadata());
        /// <summary>
        /// Dependency property for the <see cref="OpenLinkCommand"/>.
        /// </summary>
        public static readonly DependencyProperty OpenLinkCommandProperty =
            DependencyProperty.Register("OpenLinkCommand",
                                         typeof(ICommand),
                                        typeof(WorkAssignmentUC),
                                        new PropertyMetadata());
        /// <summary>
        /// Dependency property for the <see cref="Mode"/>.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode",
                                         typeof(Mode),
                                        typeof(WorkAssignmentUC),
                                        new PropertyMetadata(OnModeChanged));
        #endregion

        #region dependency property get/set properties
        /// <summary>
        /// Gets/sets the IList of <see cref="WorkAssignment"/> objects.
        /// </summary>
        public WorkAssignment WorkAssignment
        {
            get { return (WorkAssignment)this.GetValue(WorkAssignmentProperty); }
            set { this.SetValue(WorkAssignmentProperty, value); }
        }
        /// <summary>
        /// Gets/sets the IList of <see cref="UserDetail"/> objects.
        /// </summary>
        public IList<UserDetail> Users
        {
            get { return (IList<UserDetail>)this.GetValue(UsersProperty); }
            set { this.SetValue(UsersProperty, value); }
        }
        /// <summary>
        /// Gets/sets the IList of active and assigned <see cref="UserDetail"/> objects.
        /// </summary>
        public IList<UserDetail> ActiveUsers
        {
            get { return (IList<UserDetail>)this.GetValue(ActiveUsersProperty); }
            set { this.SetValue(ActiveUsersProperty, value); }             
        }
        /// <summary>
        /// Gets/sets the IEnumberable of <see cref="ApplicationSelectionListItem"/> objects.
        /// </summary>
        public IEnumerable<ApplicationSelectionListItem> Types
        {
            get { return (IEnumerable<ApplicationSelectionListItem>)this.GetValue(TypesProperty); }
            set { this.SetValue(TypesProperty, value); }
        }
        /// <summary>
        /// Gets/sets the IEnumberable of <see cref="ApplicationSelectionListItem"/> objects.
        /// </summary>
        public IEnumerable<ApplicationSelectionListItem> Priorities
        {
            get { return (IEnumerable<ApplicationSelectionListItem>)this.GetValue(PrioritiesProperty); }
            set { this.SetValue(PrioritiesProperty, value); }
        }
        /// <summary>
        /// Gets/sets the IEnumberable of <see cref="ApplicationSelectionListItem"/> objects.
        /// </summary>
        public IEnumerable<ApplicationSelectionListItem> Statuses
        {
            get { return (IEnumerable<ApplicationSelectionListItem>)this.GetValue(StatusesProperty); }
            set { this.SetValue(StatusesProperty, value); }
        }
        /// <summary>
        /// Gets/sets the <see cref="ICommonDialogService"/>.
        /// </summary>
        public ICommonDialogService CommonDialogService
        {
            get { return (ICommonDialogService)this.GetValue(CommonDialogServiceProperty); }
            set { this.SetValue(CommonDialogServiceProperty, value); }
        }
        /// <summary>
        /// Gets/sets the OpenLinkCommand.
        /// </summary>
        public ICommand OpenLinkCommand
        {
            get { return (ICommand)this.GetValue(OpenLinkCommandProperty); }
            set { this.SetValue(OpenLinkCommandProperty, value);}
        }
        /// <summary>
        /// Gets/sets the <see cref="Mode"/>.
        /// </summary>
        public Mode Mode
        {
            get { return (Mode)this.GetValue(ModeProperty); }
            set { this.SetValue(ModeProperty, value); }
        }
        #endregion

        /// <summary>
        /// Event handler for the workassignment changed event.
        /// </summary>
        /// <param name="d">dependency object</param>
        /// <param name="e">dependency property changed event arguments</param>
        private static void OnWorkAssignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WorkAssignmentUC uc = (WorkAssignmentUC)d;
            // This runs only when the WorkAssignment instance is replaced, not when its members
            // change. All cached link and date state is reset to match the new instance, or to
            // empty values when it is null.
            uc.PreviousUpdateDate = uc.WorkAssignment?.UpdatedDate;
            uc.AssociatedObjectDbId = uc.WorkAssignment?.AssociatedObjectDbId;
            uc.AssociatedObjectType = uc.WorkAssignment == null ? WorkAssignmentAssociatedObjectType.None : uc.WorkAssignment.AssociatedObjectType;
            // Capable and active start from the same test. Afterwards only IsLinkActive is
            // toggled, by the Link button.
            uc.IsLinkCapable = uc.WorkAssignment != null && uc.WorkAssignment.AssociatedObjectDbId != null;
            uc.IsLinkActive = uc.WorkAssignment != null && uc.WorkAssignment.AssociatedObjectDbId != null;
            // The caption is derived from the assignment's own association type, not from the
            // cached field.
            uc.Link = uc.IsLinkActive? WorkAssignment.ConvertAssociatedObjectTypeToString(uc.WorkAssignment.AssociatedObjectType) : string.Empty; ;
        }

        /// <summary>
        /// Event handler for the mode changed event.
        /// </summary>
        /// <param name="d">dependency object</param>
        /// <param name="e">dependency property changed event arguments</param>
        private static void OnModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WorkAssignmentUC userControl = (WorkAssignmentUC)d;
            // Queued on the dispatcher so the focus call runs after the current property change
            // and pending layout work, when the text box can take focus.
            if ((Mode)e.NewValue == Mode.AddNew)
            {
                // Set the focus on the summary text box
                d.Dispatcher.BeginInvoke(new Action(() => { userControl._summaryTextBox.Focus(); } ) );
            }
        }

        /// <summary>
        /// Event handler for the SearchAssignedToUsersButton clicked event.
        /// Gets the selected user from the popup.  Adds it to the user list and sets it 
        /// as the AssignedTo user.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">routed event arguments</param>
        private void SearchAssignedToUsersButtonClick(object sender, RoutedEventArgs e)
        {
            // CommonDialogService and WorkAssignment must both be set before this button is used.
            // A null result means no user was picked, and nothing changes.
            UserDetail user = CommonDialogService.ShowSearchUsersWorkAssignmentsDialog();
            if (user != null)
            {
                // Add the user to the users ComboBox if it does not already exists
                AddUserToUsersList(user);
                //Set the AssignedTo user.
                WorkAssignment.AssignedToId = user.UserId;
            }
        }

        /// <summary>
        /// Event handler for the SearchAssignedFromUsersButton clicked event.
        /// Gets the selected user from the popup.  Adds it to the user list and sets it 
        /// as the AssignedFrom user.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">routed event arguments</param>
        private void SearchAssignedFromUsersButtonClick(object sender, RoutedEventArgs e)
        {
            UserDetail user = CommonDialogService.ShowSearchUsersWorkAssignmentsDialog();
            if (user != null)
            {
                // Add the user to the users ComboBox if it does not already exists
                AddUserToUsersList(user);
                //Set the AssignedFrom user.
                WorkAssignment.AssignedFromId = user.UserId;
            }
        }

        /// <summary>
        /// If the users list and the user exist, add the user to the user list.
        /// </summary>
        /// <param name="user">user</param>
        private void AddUserToUsersList(UserDetail user)
        {
            // Add the user to the users ComboBox if it does not already exists
            if (Users != null)
            {
                // Users are matched by UserId, so picking the same user twice adds one entry. The
                // user is added before the id is set so that the combo box bound to Users can
                // resolve the new SelectedValue.
                if (!Users.Any(x => x.UserId == user.UserId))
                {
                    Users.Add(user);
                }
            }
        }

        /// <summary>
        /// Event handler for the Update date time picker lost focus event.
        /// If no update date exists, set it to the previous update date.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">routed event arguments</param>
        private void UpdatedDateTimePickerLostFocus(object sender, RoutedEventArgs e)
        {
            // If there is a status assigned, require that the update date be set.
            if (WorkAssignment.StatusId != null)
            {
                // WorkAssignment must be non-null here. The date is required only while a status
                // is selected; with no status, an empty date is accepted and remembered.
                if (WorkAssignment.UpdatedDate == null)
                {
                    // Restoring the last accepted date stops a status-bearing assignment from
                    // being left with no update date. The message is shown only after the value is
                    // put back.
                    WorkAssignment.UpdatedDate = _previousUpdateDate;
                    MessageBoxEx.ShowInformationMessage(Resource.WorkAssignment_UpdateDateRequiredMessage, MessageBoxEx.MessageBoxExButton.OK, null);
                }
            }
            // Save the current updated date as the previous for next time.
            _previousUpdateDate = WorkAssignment.UpdatedDate;
        }

        /// <summary>
        /// Event handler for the Status combo box selection changed event.
        /// Sets the updated date to now when the status is changed.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">routed event arguments</param>
        private void StatusComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (WorkAssignment != null)
            {
                // Any status selection change stamps the current local time. That feeds the rule
                // above that a status needs an update date.
                WorkAssignment.UpdatedDate = DateTime.Now;
            }
        }

        private void GenerateLinkButtonClick(object sender, RoutedEventArgs e)
        {
            // IsLinkActive controls whether the link button is visible, and the Link text mirrors
            // it: empty when inactive.
            IsLinkActive = !IsLinkActive;
            if (IsLinkActive)
            {
                // Relinking restores the association cached when the assignment was loaded, or
                // whatever a host wrote to AssociatedObjectDbId and AssociatedObjectType since.
                // This button can only bring back that association, never pick a new one.
                WorkAssignment.AssociatedObjectDbId = _associatedObjectDbId;
                WorkAssignment.AssociatedObjectType = _associatedObjectType;
                Link = WorkAssignment.ConvertAssociatedObjectTypeToString(WorkAssignment.AssociatedObjectType);
            }
            else
            {
                // Unlinking clears only the entity. The cached fields keep their values, so
                // pressing Link again restores the same association.
                WorkAssignment.AssociatedObjectDbId = null;
                WorkAssignment.AssociatedObjectType = WorkAssignmentAssociatedObjectType.None;
                Link = string.Empty;
            }
        }
        
        /// <summary>
        /// No event is raised when the value is unchanged, as judged by object.Equals. For example,
        /// setting IsLinkActive to true twice notifies once.
        /// </summary>
        private void Set<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(storage, value))
            {
                storage = value;
                OnPropertyChanged(propertyName);
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Only the two date pickers raise SourceUpdated, because their bindings set
        /// NotifyOnSourceUpdated. Nothing happens when DataContext does not implement IChangeable.
        /// </summary>
        private void DateTimePicker_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            IChangeable viewModel = this.DataContext as IChangeable;
            if(viewModel != null)
            {
                viewModel.HasChanges = true;
            }
        }
    }
}
