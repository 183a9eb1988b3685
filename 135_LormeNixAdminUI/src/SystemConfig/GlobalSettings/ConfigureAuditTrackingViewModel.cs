using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.Auditing;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
	/// <summary>
	/// Lists audit-trackable business object configurations as a tree, hiding those whose business
	/// object type is suppressed at UI level, and keeps clones so edits can be discarded.
	/// </summary>
	public sealed class ConfigureAuditTrackingViewModel : SavableBaseViewModel, IAdminLockable
	{
        #region Constructors/Destructors

        public ConfigureAuditTrackingViewModel(
            IAuditConfigurationManager configurationManager,
            IAdminController adminController,
            SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            // Only the configuration manager is checked; the admin controller is used later by the
            // suppression lookup and is not null-checked here.
            if (configurationManager == null)
            {
                throw new ArgumentNullException("configurationManager");
            }

            _configurationManager = configurationManager;
            _adminController = adminController;
            // The command parameter is the tracked state before the click; a null state leaves
            // every selected node unchanged.
            _toggleTrackedCommand = new DelegateCommand<bool?>(ToggleIsTracked);
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.ConfigureAuditTrackingLockingId);
        }

        #endregion

        #region Properties

		public AdminLockingInfo LockingInfo { get { return _lockingInfo; } }

        public IEnumerable<AuditConfigurationNode> ConfigurationNodes
        {
            get
            {
                // Loads on first read, so binding the tree is enough to fetch configurations;
                // after that only an explicit Refresh reloads them.
                if (_configurationNodes == null)
                {
                    Refresh();
                }

                return _configurationNodes;
            }

            private set { SetObject(ref _configurationNodes, value, "ConfigurationNodes"); }
        }

        public System.Windows.Input.ICommand ToggleTrackedCommand
        {
            get { return _toggleTrackedCommand; }
        }

        public ObservableCollection<AuditConfigurationNode> SelectedNodes { get { return _selectedNodes; } }

        public List<string> ReasonSelections
        {
            get
            {
                // Offers the enum member names as strings, which is the same form DiscardChanges
                // writes back into AuditReasonSelection.
                return Enum.GetNames(typeof(AuditReasonSelections)).ToList();
            }
        }

        /// <summary>
        /// Transforms from list of <see cref="BusinessObjectType"/> flags into list of <see cref="Guid"/> ids.
        /// </summary>
        HashSet<Guid> SuppressedBusinessObjectIds
        {
            get
            {
                if (_suppressedBusinessObjectIds == null)
                {
                    // Built once and cached, so suppression changes made after the first read are
                    // not seen until a new view model is created.
                    _suppressedBusinessObjectIds = new HashSet<Guid>(
                        Enum.GetValues(typeof(BusinessObjectType))
                            .Cast<BusinessObjectType>()
                            .Where(bot => new FeatureSuppressionSettingsHelper().IsGroupTypeSuppressed(
                                null,
                                _adminController.SuppressibleFeatures,
                                bot.ToString(),
                                FeatureSuppressionLevel.Ui))
                            .Select(bot => BusinessObjectIdMapper.ToBusinessObjectId(bot))
                            .Where(businessObjectId => businessObjectId != Guid.Empty));
                }

                return _suppressedBusinessObjectIds;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method gets a list of the AuditConfigurationInfo objects from
        /// the audit configuration manager and builds a tree of
        /// AuditConfigurationNodes. In its process it clones each of the
        /// mutable configurations and adds them to a dictionary keyed by the
        /// id of the configuration. This way, if the use cancels, we can
        /// restore the views to their original state.
        /// </summary>
        public void Refresh()
        {
            _configurations = _configurationManager.GetConfigurations();
            // ToDictionary throws on duplicate configuration ids, so every configuration returned
            // must have a distinct id.
            _clonedConfigurations =
                _configurations
                    .Select(ci =>
                        (AuditTrackingConfiguration)ci.Configuration.Clone())
                    .ToDictionary(c => c.Id);

            // Suppressed configurations are left out of the tree but stay in _configurations, so
            // DoSave still sends them unchanged.
            ConfigurationNodes = AuditConfigurationTreeBuilder.GetAuditConfigurationTree(
                _configurations.Where(IsNotSuppressed), true);
        }

        bool IsNotSuppressed(AuditConfigurationInfo configInfo)
        {
            // A configuration is hidden only if its business object id is in the suppressed set.
            return !SuppressedBusinessObjectIds.Contains(configInfo.Configuration.BusinessObjectId);
        }

        /// <summary>
        /// This method loops through all of the nodes in the ConfigurationNodes
        /// and returns them back to what they were from the clones.
        /// </summary>
        public override void DiscardChanges()
        {
            foreach (AuditConfigurationNode node in
                EnumerableUtilities.TraverseDepthFirst<AuditConfigurationNode>(ConfigurationNodes,
                    n => n.Children))
            {
                // Only the first configuration of a node is restored; nodes without
                // configurations, such as pure grouping nodes, are skipped.
                AuditTrackingConfiguration config = node.Configurations.FirstOrDefault();
                if (config == null)
                    continue;

                // Throws if the node's configuration id was not present when Refresh last ran.
                AuditTrackingConfiguration clonedConfig = _clonedConfigurations[config.Id];
                node.IsTracked = clonedConfig.IsTracked;
                node.AuditReasonSelection = clonedConfig.AuditSelection.ToString();
            }
        }
        /// <summary>
        /// Sets the tracked state of all selected nodes to the opposite of
        /// the given previous value.
        /// </summary>
        /// <param name="isTracked">The previous tracked state.</param>
        private void ToggleIsTracked(bool? isTracked)
        {
            Toggle(
                isTracked,
                (node, value) => node.IsTracked = value);
        }

        /// <summary>
        /// Applies one value to every selected node rather than flipping each node on its own, so
        /// mixed selections end up all the same.
        /// </summary>
        private void Toggle(bool? previousValue, Action<AuditConfigurationNode, bool> setter)
        {
            if (!previousValue.HasValue)
            {
                return;
            }

            bool newValue = !previousValue.Value;
            foreach (AuditConfigurationNode node in _selectedNodes)
            {
                setter(node, newValue);
            }
        }

        protected override ResultInfo DoSave()
        {
            // Saves the live configuration objects, which are the ones the tree edits, not the
            // clones.
            return new ResultInfo(_configurationManager.SaveConfigurations(_configurations));
        }

        #endregion

        #region FieldsInstance

        readonly AdminLockingInfo _lockingInfo;
        private ObservableCollection<AuditConfigurationNode> _selectedNodes = new ObservableCollection<AuditConfigurationNode>();
        private readonly IAuditConfigurationManager _configurationManager;
        private readonly IAdminController _adminController;
        private readonly DelegateCommand<bool?> _toggleTrackedCommand;

        private IEnumerable<AuditConfigurationInfo> _configurations;
        /// <summary>
        /// Dictionary of cloned AuditTrackingConfiguration objects keyed by the
        /// id of the configuration
        /// </summary>
        private Dictionary<Guid, AuditTrackingConfiguration> _clonedConfigurations;
        private IEnumerable<AuditConfigurationNode> _configurationNodes;
        private HashSet<Guid> _suppressedBusinessObjectIds;

        #endregion
    }
}
