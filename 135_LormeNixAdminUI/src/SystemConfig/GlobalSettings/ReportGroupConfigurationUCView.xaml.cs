/*
 * View model for a report group editor form. The constructor links itself to the view, prepares a
 * command, and loads two drop-down lists from selection list items; each list also gets an extra
 * empty-string item. The report group being edited is set from outside through ReportGroup.
 * Setting HasChanges does not store anything; it publishes a data-changed event tagged with the
 * shell id. When the name-changed command runs with CopyNameIntoHeader set, it copies the group's
 * name into its header once and then clears the flag.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.ViewModel;
using Prism.Commands;
using Prism.Events;
using System;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    public class ReportGroupConfigurationUCViewModel : LormeNix.Foundation.UI.ViewModel.ValidatableViewModel, IViewAware<IReportGroupConfigurationUC>
    {
        private readonly IReportGroupConfigurationUC _view;
        private readonly IEventAggregator _eventAggregator;
        private readonly Guid _shellId;

        /// <summary>
        /// Setting ReportGroup goes through SetObject, which receives the "ReportGroup" property
        /// name; CopyNameIntoHeader below only writes its field.
        /// </summary>
        private ReportGroup _reportGroup;
        private readonly CompositeCollection _organizingRules;
        private readonly CompositeCollection _groupCompositions;
        private bool _copyNameIntoHeader;
        private DelegateCommand<object> _reportGroupNameChangedCommand;

        public IReportGroupConfigurationUC View
        {
            get { return _view; }
        }

        public ReportGroup ReportGroup
        {
            get { return _reportGroup; }
            set { SetObject(ref _reportGroup, value, "ReportGroup"); }
        }

        public bool CopyNameIntoHeader
        {
            get { return _copyNameIntoHeader; }
            set { _copyNameIntoHeader = value; }
        }

        public CompositeCollection OrganizingRules
        {
            get { return _organizingRules; }
        }

        public CompositeCollection GroupCompositions
        {
            get { return _groupCompositions; }
        }

        public ICommand ReportGroupNameChangedCommand
        {
            get { return _reportGroupNameChangedCommand; }
        }

        public ReportGroupConfigurationUCViewModel(IReportGroupConfigurationUC view,
                                                    IEventAggregator eventAggregator,
                                                    Guid shellId)
        {
            _view = view;
            // Gives the view a reference back to this view model.
            _view.ViewModel = this;
            _eventAggregator = eventAggregator;
            _reportGroupNameChangedCommand = new DelegateCommand<object>(OnReportGroupNameChanged);
            _shellId = shellId;
            // Load drop-down menus
            _organizingRules = LormeNix.Management.Common.UI.Helpers.CollectionWithAdditionalItemHelper.CreateCompositeCollectionWithAdditionalItem(
                LormeNix.Common.BusinessManagers.SystemConfiguration.ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListCategoryType.ReportGroupOrganizingRule, false),
                string.Empty);
            _groupCompositions = LormeNix.Management.Common.UI.Helpers.CollectionWithAdditionalItemHelper.CreateCompositeCollectionWithAdditionalItem(
                LormeNix.Common.BusinessManagers.SystemConfiguration.ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListCategoryType.ReportGroupComposition, false),
                string.Empty);
        }

        /// <summary>
        /// The getter always returns false. The setter publishes a DataChangedEvent carrying this
        /// view model, the given value and the shell id, so listeners with that shell id learn of
        /// the change.
        /// </summary>
        public override bool HasChanges
        {
            get { return false; }
            set
            {
                _eventAggregator.GetEvent<LormeNix.Common.UI.Events.DataChangedEvent>().Publish(
                        new LormeNix.Common.UI.Events.DataChangedEventArgs(this, value, _shellId));
            }
        }

        /// <summary>
        /// Copies the name at most once per time the flag is set. For example, with the flag true
        /// and Name "North", Header becomes "North" and the flag turns false, so a later name
        /// change leaves Header alone. The flag is cleared even when ReportGroup is null, in which
        /// case nothing is copied.
        /// </summary>
        private void OnReportGroupNameChanged(object parameter)
        {
            if (_copyNameIntoHeader && ReportGroup != null)
            {
                ReportGroup.Header = ReportGroup.Name;
            }

            _copyNameIntoHeader = false;
        }
    }
}
