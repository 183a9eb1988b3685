/*
 * Code-behind for a tracking tab: Unity injects the view model through ViewModel, which simply
 * wraps DataContext. The constructor builds two optional grid columns, each with its own template
 * selector. On load and on view-model property changes, those columns are added to or removed from
 * the grid view to match the view model's display flags. Unload reverses the load-time
 * subscription and stops the view model's endpoint, so handlers do not pile up across reloads.
 * Customization settings are cached and restored per business-object type of the tracked entity,
 * with restore first expanding all groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LormeNix.Administration.BusinessManagers.Auditing;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Controls.GridView;
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.Resources;
using Unity;

namespace LormeNix.Projects.UI.Shared.Tracking
{
    /// <summary>
    /// Interaction logic for TrackingTab.xaml
    /// </summary>
    public partial class TrackingTab : ICustomizationControlPersister
    {
        #region Member Variables
        /// <summary>
        /// Built once in the constructor and kept, so the same column instance can be added and
        /// removed any number of times.
        /// </summary>
        private GridViewColumn _restrictorColumn;
        private GridViewColumn _resubmittalColumn;
        private TrackingPointWrapperTemplateSelector _restrictorTrackingPointWrapperTemplateSelector;
        private TrackingPointWrapperTemplateSelector _resubmittalTrackingPointWrapperTemplateSelector;
        #endregion Member Variables

        #region Constructors

        public TrackingTab()
        {
            InitializeComponent();

            // The templates are read from this control's resources, so this must run after
            // InitializeComponent.
            _restrictorTrackingPointWrapperTemplateSelector = new TrackingPointWrapperTemplateSelector
            {
                TrackingPointItemTemplate = (DataTemplate)Resources["_trackingPointRestrictorDataTemplate"],
            };

            _restrictorColumn = new GridViewColumn()
                                    {
                                        Header = "Restrictor",
                                        Width = 100,
                                        CellTemplateSelector = _restrictorTrackingPointWrapperTemplateSelector
                                    };

            ColumnAttachedName.SetName(_restrictorColumn, "_columnRestrictor");

            _resubmittalTrackingPointWrapperTemplateSelector = new TrackingPointWrapperTemplateSelector
            {
                TrackingPointItemTemplate = (DataTemplate)Resources["_trackingPointResubmittalDataTemplate"],
            };

            _resubmittalColumn = new GridViewColumn()
                                     {
                                         Header = "Resubmit",
                                         Width = 100,
                                         CellTemplateSelector = _resubmittalTrackingPointWrapperTemplateSelector
                                     };

            ColumnAttachedName.SetName(_resubmittalColumn, "_columnResubmittal");

        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Unity sets this by property injection; the getter casts DataContext, so it yields null
        /// before injection.
        /// </summary>
        [Dependency]
        public TrackingTabViewModel ViewModel
        {
            get
            {
                return (TrackingTabViewModel)DataContext;
            }

            set
            {
                DataContext = value;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Cache the customization control.
        /// </summary>
        public void PersistCustomizationControlsByEntity()
        {
            CustomizationControlService customizationControlService = CustomizationBehavior.GetCustomizationControlService(this);
            ITrackableEntity trackableEntity = ViewModel.TrackableEntity;

            // Settings are cached only when a service is found and the entity exists with a
            // non-empty Id; otherwise the call does nothing. The key is the entity's
            // business-object type, not its Id, so all entities of one type share a layout.
            if (customizationControlService != null && trackableEntity != null && trackableEntity.Id != Guid.Empty)
            {
                customizationControlService.CacheCustomizationControlSettings(
                        trackableEntity.BusinessObjectType.ToBusinessObjectId(), _treeGridViewTrackingPoints);
            }
        }

        /// <summary>
        /// Restore the customization control, if it exists.
        /// </summary>
        public void RestoreCustomizationControlsByEntity()
        {
            // Groups are expanded even when no settings get loaded, and before loading so any
            // saved settings apply after expansion.
            ExpandAllGroups(_treeGridViewTrackingPoints.Items);
            CustomizationControlService customizationControlService = CustomizationBehavior.GetCustomizationControlService(this);
            ITrackableEntity trackableEntity = ViewModel.TrackableEntity;

            if (customizationControlService != null && trackableEntity != null && trackableEntity.Id != Guid.Empty)
            {
                customizationControlService.LoadCustomizationControlSettings(
                   trackableEntity.BusinessObjectType.ToBusinessObjectId(), _treeGridViewTrackingPoints);
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Recursive method to expand groups with children.
        /// </summary>
        /// <param name="groups">Nested list of groups</param>
        private void ExpandAllGroups(IEnumerable groups)
        {
            // Each item is cast to TrackingPointGroup. A group is expanded, and its SubGroups
            // visited, only if it has any Children. For example, if A has children and its
            // subgroup C has none, A is expanded, while C and everything beneath C stay untouched.
            foreach (TrackingPointGroup group in groups)
            {
                if (group.Children.Any())
                {
                    group.IsExpanded = true;
                    ExpandAllGroups(group.SubGroups);
                }
            }
        }

        private void dateTimePicker_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            DatePicker dateTimePicker = sender as DatePicker;

            if (dateTimePicker != null)
            {
                // When the binding updates the target, the selected date is copied into Text; a
                // null date gives an empty string.
                dateTimePicker.Text = dateTimePicker.SelectedDate.ToString();
            }
        }

        private void dateTimePicker_DateValidationError(object sender, DatePickerDateValidationErrorEventArgs e)
        {
            // Every rejected entry shows a modal error box.
            MessageBoxEx.ShowErrorMessage(Resource.Invalid_Date_Message);
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Subscribing first and then applying both flags makes the columns match the view
            // model's state at load time and keeps them in step afterwards.
            ViewModel.AddCheckForTripConflictOnDateChangeEvent();
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            SetRestrictorColumn();
            SetResubmittalColumn();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Undoes the load-time subscription, so a reloaded tab does not handle each change
            // twice.
            ViewModel.StopEndPoint();
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        private void SetRestrictorColumn()
        {
            // A missing view model counts the same as a false flag, so the column is hidden.
            bool displayTemplateDeliveryType = ViewModel?.DisplayRestrictorColumn == true;

            // An existing column is found by matching both cell template and header against the
            // stored column. The column is added only when it is wanted and absent, and removed
            // only when it is present and unwanted. Repeated calls therefore never add it twice.
            GridViewColumn existingColumn = _configureTrackingPointsGridView.Columns.FirstOrDefault(column =>
                column.CellTemplate == _restrictorColumn.CellTemplate &&
                column.Header == _restrictorColumn.Header);

            if (displayTemplateDeliveryType && existingColumn == null)
            {
                _configureTrackingPointsGridView.Columns.Add(_restrictorColumn);
            }

            if (!displayTemplateDeliveryType && existingColumn != null)
            {
                _configureTrackingPointsGridView.Columns.Remove(existingColumn);
            }
        }

        private void SetResubmittalColumn()
        {
            // Same logic as the restrictor column, applied to the resubmittal column and its own
            // flag.
            bool displayResubmittalColumn = ViewModel?.DisplayResubmittalColumn == true;

            GridViewColumn existingColumn = _configureTrackingPointsGridView.Columns.FirstOrDefault(column =>
                column.CellTemplate == _resubmittalColumn.CellTemplate &&
                column.Header == _resubmittalColumn.Header);

            if (displayResubmittalColumn && existingColumn == null)
            {
                _configureTrackingPointsGridView.Columns.Add(_resubmittalColumn);
            }

            if (!displayResubmittalColumn && existingColumn != null)
            {
                _configureTrackingPointsGridView.Columns.Remove(existingColumn);
            }
        }

        /// <summary>
        /// Only the two display flags are acted on; every other property change is ignored.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TrackingTabViewModel.DisplayRestrictorColumn))
            {
                SetRestrictorColumn();
            }
            else if(e.PropertyName == nameof(TrackingTabViewModel.DisplayResubmittalColumn))
            {
                SetResubmittalColumn();
            }
        }
        #endregion Private Methods
    }
}
