/*
 * Builds the tree of audit configurations shown in a property-selection dialog, leaving out
 * configurations whose business object type is feature-suppressed. The constructor first works out
 * the suppressed business object ids, filters the configurations by them and hands the rest to
 * AuditConfigurationTreeBuilder. It also makes the OK command re-check whenever the selection
 * changes. Both commands close the dialog through OnClosing, passing true for OK and false for
 * Cancel.
 */
using LormeNix.Admin.UI.SystemConfig.GlobalSettings;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.Auditing;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using DevExpress.Mvvm;


namespace LormeNix.Admin.UI.Dialogs
{
    public sealed class SelectAuditPropertyViewModel : EmptyViewModel
    {
        private readonly IAuditConfigurationManager _configurationManager;
        private readonly IAdminController _controller;
        private HashSet<Guid> _suppressedBusinessObjectIds;

        public SelectAuditPropertyViewModel(IAuditConfigurationManager configurationManager, IAdminController controller)
        {
            _configurationManager = configurationManager;
            _controller = controller;
            // A configuration is dropped when its BusinessObjectId is in the suppressed set; any
            // other configuration stays.
            var suppressedIds = GetSuppressedBusinessObjectIds();
            var filteredConfigs = _configurationManager.GetConfigurations()
                .Where(x => !suppressedIds.Contains(x.Configuration.BusinessObjectId))
                .ToList();

            ConfigurationNodes = AuditConfigurationTreeBuilder.GetAuditConfigurationTree(filteredConfigs);

            // The handler reads OkCommand only when the collection changes, so it works even
            // though OkCommand is assigned after this subscription.
            SelectedNodes.CollectionChanged += (sender, e) => { OkCommand.RaiseCanExecuteChanged(); };

            CancelCommand = new DelegateCommand(() => { OnClosing?.Invoke(this, false); });
            OkCommand = new DelegateCommand(() => { OnClosing?.Invoke(this, true); });
        }

        public ObservableCollection<AuditConfigurationNode> SelectedNodes { get; } = new ObservableCollection<AuditConfigurationNode>();
        public event EventHandler<bool> OnClosing;
        public ICommand CancelCommand { get; }
        public IEnumerable<AuditConfigurationNode> ConfigurationNodes { get; }
        public DelegateCommand OkCommand { get; }
        /// <summary>
        /// The list is rebuilt from the enum names on every read.
        /// </summary>
        public List<string> ReasonSelections => Enum.GetNames(typeof(AuditReasonSelections)).ToList();


        #region Private methods

        /// <summary>
        /// The result is computed once and cached in _suppressedBusinessObjectIds, so later calls
        /// return the same set without checking suppression again.
        /// </summary>
        private HashSet<Guid> GetSuppressedBusinessObjectIds()
        {
            if (_suppressedBusinessObjectIds == null)
            {
                var businessObjectTypes = Enum.GetValues(typeof(BusinessObjectType)).Cast<BusinessObjectType>();
                // Each enum name is passed as the group type to IsGroupTypeSuppressed along with
                // the controller's SuppressibleFeatures, and a new helper is created for each
                // value.
                businessObjectTypes = businessObjectTypes.Where(x =>  (new FeatureSuppressionSettingsHelper()).IsGroupTypeSuppressed(null, _controller.SuppressibleFeatures, x.ToString(), null));

                _suppressedBusinessObjectIds = new HashSet<Guid>(
                    businessObjectTypes.Select(x => x.ToBusinessObjectId()).Where(businessObjectId => businessObjectId != Guid.Empty));
            }

            return _suppressedBusinessObjectIds;
        }
        #endregion
    }
}
