/*
 * Backs a structure's model design tab. It picks and stores the import pattern, shows a
 * template-provider editor for models never saved, and shows release-group, level, package and BOM
 * shopping-cart filter trees parsed from the structure's filter XML. The constructor works on the
 * controller's cloned structure and order transaction, reconciles the stored pattern with the
 * facility's base pattern, and subscribes to aggregator events filtered to this structure. Loading
 * waits for first activation; later save, import, sync and removal events re-read the filters from
 * the model file and rebuild the trees. Cleanup must run to drop the provider, handlers and
 * subscriptions.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.UserControls;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.Structures.GridViewModel;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Infrastructure.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Resource = LormeNix.Fusion.Resources.Resource;
using System.Windows;

namespace LormeNix.Projects.UI.Structures
{
    public class StructuresDesignTabViewModel : RestrictableViewModel, ICleanupable, Prism.IActiveAware
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Cloned order transaction from the controller, passed to the model reader and to
        /// auto-sync.
        /// </summary>
        private readonly OrderTransaction _orderTransaction;
        private readonly IProjectsController _controller;
        private readonly Project _project;
        /// <summary>
        /// Cloned working copy of the selected entity; every filter, pattern and sync field edited
        /// here is written onto this instance.
        /// </summary>
        private readonly Structure _structure;
        /// <summary>
        /// Active library schemes for the facility plus the blank entry that
        /// GetActiveMgmtSchemesWithBlankItem adds; filled once in the constructor.
        /// </summary>
        private readonly ObservableCollection<MgmtScheme> _availablePatterns = new ObservableCollection<MgmtScheme>();
        private readonly ImportPatternUCViewModel _importPatternUCViewModel;
        private readonly ImportSyncService _importSyncService;
        /// <summary>
        /// Tokens kept so Cleanup can unsubscribe the matching events.
        /// </summary>
        private readonly Prism.Events.SubscriptionToken _structureImportedToken;
        private readonly Prism.Events.SubscriptionToken _importPatternChangedToken;
        // subscription to model sync event
        private readonly Prism.Events.SubscriptionToken _modelSavedToken;
        private readonly Prism.Events.SubscriptionToken _modelSyncToken;
        /// <summary>
        /// Backing fields for the commands bound to the filter checkboxes; each is created once in
        /// the constructor.
        /// </summary>
        private readonly DelegateCommand _releaseGroupCheckBoxChangedCommand;
        private readonly ICommand _packageCheckBoxChangedCommand;
        private readonly DelegateCommand<bool?> _toggleAllPackagesCommand;
        private readonly string _templateHeader;
        /// <summary>
        /// Set from StructureManagerBC.IsStructureOutOfSync and cleared directly after an import or
        /// a model sync.
        /// </summary>
        private bool _isSyncRequired;
        /// <summary>
        /// Ensures the first-activation loading in OnIsActiveChanged runs at most once per
        /// instance.
        /// </summary>
        private bool _hasBeenActivated;
        private FrameworkElement _templateProviderDisplay;
        /// <summary>
        /// Plug-in behind TemplateProviderDisplay; non-null only between
        /// ShowTemplateProviderDisplay and ReleaseTemplateProvider or Cleanup.
        /// </summary>
        private IModelTemplateProvider _modelTemplateProvider;
        /// <summary>
        /// Parsed trees of the structure's filter XML; null when the matching XML is blank, which
        /// hides the section.
        /// </summary>
        private ImportGroupNode _releaseGroupNodesFromXML;
        private ImportGroupNode _packagesNode;
        private ImportGroupNode _bomShoppingCartsNode;

        public StructuresDesignTabViewModel(
            IEventAggregator eventAggregator,
            IProjectsController controller,
            IStructureService structureService,
            ImportSyncService importSyncService)
            : base(controller, structureService, eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _controller = controller;
            _importSyncService = importSyncService;
            _releaseGroupCheckBoxChangedCommand = new DelegateCommand(ReleaseGroupCheckBoxChanged);
            _toggleAllPackagesCommand = new DelegateCommand<bool?>(ToggleAllPackages);
            _packageCheckBoxChangedCommand = new DelegateCommand(PackagesCheckboxChanged);

            // The controller's cloned selection, transaction and project are read once here; the
            // event filters and all handlers below rely on them.
            _structure = _controller.ClonedSelectedEntity as Structure;
            _orderTransaction = _controller.ClonedCurrentOrderTransaction;
            _project = _controller.CachedCurrentProject;
            // Lets template-provider edits be saved together with the level; removed again in
            // Cleanup.
            _controller.CurrentLevelSaved += _controller_CurrentLevelSaved;
            _templateHeader = Resource.StructureDesignTab_ModelView;
            _importPatternUCViewModel = new ImportPatternUCViewModel(_eventAggregator, _controller.ShellId);
            _importPatternUCViewModel.ShowImportPatternName = false;

            // Each subscription passes false as keepSubscriberReferenceAlive, so the aggregator
            // holds the handler weakly, and its filter passes only events whose StructureId is
            // this structure's Id.
            _modelSyncToken = _eventAggregator.GetEvent<StructureSyncedWithModelEvent>()
                .Subscribe(
                    HandleModelSyncEvent,
                    Prism.Events.ThreadOption.UIThread,
                    false,
                    e => e.StructureId == _structure.Id);

            // subscribe to structure imported event
            _structureImportedToken = _eventAggregator.GetEvent<StructureImportedModelEvent>()
                .Subscribe(
                    HandleStructureImportedModelEvent,
                    Prism.Events.ThreadOption.UIThread,
                    false,
                    e => e.StructureId == _structure.Id);

            // subscribe to structure removed event
            _eventAggregator.GetEvent<StructureRemovedModelEvent>()
                .Subscribe(
                    HandleStructureRemovedModelEvent,
                    Prism.Events.ThreadOption.UIThread,
                    false,
                    e => e.StructureId == _structure.Id);

            // Fires only for changes raised by this tab's own pattern control, in this shell,
            // about this exact structure instance (reference equality, not Id).
            _importPatternChangedToken = _eventAggregator.GetEvent<DataChangedEvent>()
                .Subscribe(
                  x => { RespondToUserImportPatternChanges(); },
                  Prism.Events.ThreadOption.UIThread,
                  false,
                  e => e.ShellId == _controller.ShellId && ReferenceEquals(ImportPatternUCViewModel, e.Sender) && ReferenceEquals(_structure, e.Data)
                  );


            // subscribe to ModelSavedEvent
            _modelSavedToken = _eventAggregator.GetEvent<ModelSavedEvent>().Subscribe(
                ModelSaved,
                Prism.Events.ThreadOption.UIThread,
                false,
                e => e.ModelId == _structure.ModelId && _structure.DatabaseId.HasValue && !e.SmartSyncExcludedStructureIds.Contains(_structure.DatabaseId.Value));

            MgmtSchemeManagerBC mgmtSchemeManagerBC = ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>();

            // since there is logic that prohibits this field from being overwritten if it 
            // is already filled in, be sure to get the default back to the initial state
            // if the pattern being used is not active for the org
            var basePattern = mgmtSchemeManagerBC.GetStructureBasePattern(
                _structure.ModelImportPatternBasedOnName,
                _project.FacilityId);

            // Base pattern found: fill name and XML only when either is blank, so an existing
            // customised XML is kept. No base pattern: clear only the name, leaving the XML.
            // Either change sets the controller's CurrentLevelHasChanges through HasChanges.
            if (basePattern != null)
            {
                if (string.IsNullOrWhiteSpace(_structure.ModelImportPatternXML) || string.IsNullOrWhiteSpace(_structure.ModelImportPatternBasedOnName))
                {
                    _structure.ModelImportPatternBasedOnName = basePattern.Name;
                    _structure.ModelImportPatternXML = basePattern.XML;
                    HasChanges = true;
                }
            }
            else if (!string.IsNullOrWhiteSpace(_structure.ModelImportPatternBasedOnName))
            {
                _structure.ModelImportPatternBasedOnName = null;
                HasChanges = true;
            }

            var featureSuppressionHelper = new FeatureSuppressionSettingsHelper();
            // Revision status is shown in the pattern control only when the Revisions feature is
            // not suppressed above the plant level.
            var hideRevisionStatus = featureSuppressionHelper.GetIsControlSuppressedAboveLevel(_project.Facility.Id, FeatureSuppressionTypes.Revisions, FeatureSuppressionLevel.Plant);

            ImportPatternUCViewModel.Initialize(_structure, !hideRevisionStatus, _project.Facility);

            // get the available import patterns from the mgmt schemes loaded in memory
            foreach (var scheme in mgmtSchemeManagerBC.GetActiveMgmtSchemesWithBlankItem(_project.Facility, SchemeType.Library))
            {
                _availablePatterns.Add(scheme);
            }

            // Computes the initial out-of-sync flag before the tab is shown.
            SetSyncRequired();
        }

        /// <summary>
        /// Prism IActiveAware members; the region sets IsActive as the tab is selected or left.
        /// </summary>
        public event EventHandler IsActiveChanged;
        private bool _isActive;

        public bool IsActive
        {
            get
            {
                return _isActive;
            }

            set
            {
                // Set returns false when the value is unchanged, so repeated assignments do not
                // re-run the activation logic.
                if (Set(ref _isActive, value))
                {
                    this.OnIsActiveChanged(new EventArgs());
                }
            }
        }
        public ImportGroupNode ReleaseGroupsNode
        {
            get
            {
                return _releaseGroupNodesFromXML;
            }

            private set
            {
                if (Set(ref _releaseGroupNodesFromXML, value))
                {
                    // LevelsNode is derived from this node, so its binding is refreshed too.
                    OnPropertyChanged("LevelsNode");
                }
            }
        }

        public ImportGroupNode PackagesNode => _packagesNode;

        public ImportGroupNode BOMShoppingCartsNode => _bomShoppingCartsNode;

        /// <summary>
        /// Returns the last child of the release-group tree cast to ImportGroupNode; with three
        /// children it returns index 2. Null when no release-group XML has been parsed.
        /// </summary>
        public ImportGroupNode LevelsNode
        {
            get
            {
                if (_releaseGroupNodesFromXML != null)
                {
                    return (ImportGroupNode)_releaseGroupNodesFromXML.ChildImportTemplateNodes[_releaseGroupNodesFromXML.ChildImportTemplateNodes.Count - 1];
                }
                return null;
            }
        }

        /// <summary>
        /// The release-group section also shows for BOM shopping carts alone, provided that tree
        /// has at least one child.
        /// </summary>
        public bool IsReleaseGroupSectionVisible => _releaseGroupNodesFromXML != null || (_bomShoppingCartsNode != null && _bomShoppingCartsNode.ChildImportTemplateNodes.Any());

        public bool IsPackagesSectionVisible => _packagesNode != null && _packagesNode.ChildImportTemplateNodes.Any();

        public bool IsGroupSectionVisible => IsPackagesSectionVisible || IsReleaseGroupSectionVisible;

        public ICommand ReleaseGroupCheckBoxChangedCommand => _releaseGroupCheckBoxChangedCommand;
        public ICommand PackageCheckBoxChangedCommand => _packageCheckBoxChangedCommand;
        public ICommand ToggleAllPackagesCommand => _toggleAllPackagesCommand;

        public IEnumerable<MgmtScheme> AvailablePatterns => _availablePatterns;

        /// <summary>
        /// Getter matches the structure's stored pattern name case-insensitively against the
        /// available patterns and returns the first hit, or null when the name is null or
        /// unmatched. Setter ignores null, copies the pattern onto the structure and then runs the
        /// change response (event, optional auto-sync, sync flag).
        /// </summary>
        public MgmtScheme ImportPattern
        {
            get
            {
                if (_structure.ModelImportPatternBasedOnName != null)
                {
                    foreach (var pattern in _availablePatterns)
                    {
                        if (pattern.Name.ToLower() == _structure.ModelImportPatternBasedOnName.ToLower())
                        {
                            return pattern;
                        }
                    }
                }

                return null;
            }
            set
            {
                if (value != null)
                {
                    UpdateImportPattern(value);
                    RespondToUserImportPatternChanges();
                }
            }
        }

        /// <summary>
        /// Exposes the cloned working copy, not the controller's original entity.
        /// </summary>
        public override Structure Structure => _structure;


        public FrameworkElement TemplateProviderDisplay
        {
            get { return _templateProviderDisplay; }
            // Raises both properties because visibility is derived from the display being
            // non-null.
            set
            {
                if (_templateProviderDisplay != value)
                {
                    _templateProviderDisplay = value;
                    OnPropertyChanged(() => TemplateProviderDisplay);
                    OnPropertyChanged(() => IsTemplateProviderVisible);
                }
            }
        }


        public bool IsTemplateProviderVisible => _templateProviderDisplay != null;

        public string TemplateHeader => _templateHeader;

        public bool IsSyncRequired
        {
            get { return _isSyncRequired; }
            private set
            {
                Set(ref _isSyncRequired, value);
            }
        }

        public ImportPatternUCViewModel ImportPatternUCViewModel => _importPatternUCViewModel;

        /// <summary>
        /// Stored on the controller, so a change flagged here marks the whole current level as
        /// changed.
        /// </summary>
        public override bool HasChanges
        {
            get { return _controller.CurrentLevelHasChanges; }
            set { _controller.CurrentLevelHasChanges = value; }
        }

        /// <summary>
        /// Raised by ShowStructurePreview so bindings on the database id reload the preview.
        /// </summary>
        public long? StructureDbId => _structure.DatabaseId;

        /// <summary>
        /// Releases the template provider, the pattern control, the controller handler and all five
        /// aggregator subscriptions; the removed event is unsubscribed by handler because its token
        /// was not kept.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            if (_modelTemplateProvider != null)
            {
                _modelTemplateProvider.Dispose();
            }

            ImportPatternUCViewModel.Cleanup();
            _controller.CurrentLevelSaved -= _controller_CurrentLevelSaved;
            _eventAggregator.GetEvent<StructureSyncedWithModelEvent>().Unsubscribe(_modelSyncToken);
            _eventAggregator.GetEvent<ModelSavedEvent>().Unsubscribe(this._modelSavedToken);
            _eventAggregator.GetEvent<StructureImportedModelEvent>().Unsubscribe(_structureImportedToken);
            _eventAggregator.GetEvent<StructureRemovedModelEvent>().Unsubscribe(HandleStructureRemovedModelEvent);
            _eventAggregator.GetEvent<DataChangedEvent>().Unsubscribe(_importPatternChangedToken);
        }

        /// <summary>
        /// Keeps the structure's pattern name and XML and the pattern control's XML in step, then
        /// refreshes the combo binding.
        /// </summary>
        private void UpdateImportPattern(MgmtScheme importPattern)
        {
            _structure.ModelImportPatternBasedOnName = importPattern.Name;
            _structure.ModelImportPatternXML = importPattern.XML;
            ImportPatternUCViewModel.XML = importPattern.XML;
            OnPropertyChanged(() => ImportPattern);
        }

        /// <summary>
        /// Any edit in the template provider plug-in marks the level dirty, so the next level save
        /// also saves the templates.
        /// </summary>
        private void ModelTemplateProviderPlugin_DataChanged(object sender, DataChangedEventArgs e)
        {
            HasChanges = true;
        }

        /// <summary>
        /// After a model save the editor is dropped and the filter trees rebuilt from the
        /// structure; the model file is re-read only when the Inventory_PullNewerVersion feature is
        /// not suppressed.
        /// </summary>
        private void ModelSaved(ModelSavedEventArgs e)
        {
            SetSyncRequired();

            // Display is cleared before the provider is disposed so the view stops showing its
            // content first.
            TemplateProviderDisplay = null;
            ReleaseTemplateProvider();
            bool checkForUpdates = new FeatureSuppressionSettingsHelper().GetIsSuppressed(null, FeatureSuppressionTypes.Inventory_PullNewerVersion, null);
            if (!checkForUpdates)
            {
                ReadReleaseGroupsLevelsAndPackages();
            }
            SetReleaseGroupsNode();
            SetPackageGroupsNode();
            SetBOMShoppingCartsNode();
            ShowStructurePreview();

            // There is no need to modify the XML fields for the designs selection here;  the MgmtScheme will already
            // be reflective of the settings we had as soon as we made the selections
        }

        /// <summary>
        /// An import always re-reads the model file, then checks that the pattern used by the
        /// import still exists for the facility.
        /// </summary>
        private void HandleStructureImportedModelEvent(StructureImportedModelEventArgs eventArgs)
        {
            TemplateProviderDisplay = null;
            ReleaseTemplateProvider();

            ReadReleaseGroupsLevelsAndPackages();
            SetReleaseGroupsNode();
            SetPackageGroupsNode();
            SetBOMShoppingCartsNode();
            ShowStructurePreview();

            MgmtSchemeManagerBC mgmtSchemeManagerBC = ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>();

            MgmtScheme basePattern = mgmtSchemeManagerBC.GetStructureBasePattern(
                eventArgs.BasedOnPatternName,
                _project.FacilityId);

            // If the pattern we imported is no longer there, then we need to remove the reference to it
            // from the structure and clear out the XML.
            if (basePattern == null)
            {
                // Uses the empty scheme.
                foreach (MgmtScheme pattern in AvailablePatterns)
                {
                    // The blank entry added by GetActiveMgmtSchemesWithBlankItem has an empty
                    // name; selecting it clears the structure's pattern name and XML.
                    if (pattern.Name == string.Empty)
                    {
                        basePattern = pattern;
                        break;
                    }
                }

                UpdateImportPattern(basePattern);
            }
            else
            {
                // The pattern still exists, so the control shows the XML that the import actually
                // used.
                ImportPatternUCViewModel.XML = eventArgs.ImportedPatternXML;
                OnPropertyChanged(() => ImportPattern);
            }

            // A completed import leaves the structure in step with the model.
            IsSyncRequired = false;
        }

        /// <summary>
        /// Once the structure is removed from the model, the template-provider editor is offered
        /// again.
        /// </summary>
        private void HandleStructureRemovedModelEvent(StructureRemovedModelEventArgs eventArgs)
        {
            ShowTemplateProviderDisplay();
        }

        /// <summary>
        /// Detaches the DataChanged handler before disposal so a disposed plug-in cannot mark the
        /// level dirty.
        /// </summary>
        private void ReleaseTemplateProvider()
        {
            if (_modelTemplateProvider != null)
            {
                _modelTemplateProvider.DataChanged -= ModelTemplateProviderPlugin_DataChanged;
                _modelTemplateProvider.Dispose();
                _modelTemplateProvider = null;
            }
        }

        /// <summary>
        /// Serialises the edited release-group and BOM shopping-cart trees back to XML on the
        /// structure.
        /// </summary>
        private void ReleaseGroupCheckBoxChanged()
        {
            _structure.ReleaseGroupLevelFilterXML = MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(_releaseGroupNodesFromXML);
            _structure.BOMShoppingCartsFilterXML = MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(_bomShoppingCartsNode);

            // only respond if we've already previously synced at least once
            if (_structure.ModelSyncDateTime != DateTime.MinValue)
            {
                _structure.HasImportPatternChangedSinceLastSync = true;
                RespondToUserImportPatternChanges();
            }
        }

        /// <summary>
        /// Same flow as ReleaseGroupCheckBoxChanged, for the packages tree only.
        /// </summary>
        private void PackagesCheckboxChanged()
        {
            _structure.PackagesFilterXML = MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(_packagesNode);

            // only respond if we've already previously synced at least once
            if (_structure.ModelSyncDateTime != DateTime.MinValue)
            {
                _structure.HasImportPatternChangedSinceLastSync = true;
                RespondToUserImportPatternChanges();
            }
        }

        /// <summary>
        /// Sets every package to the tri-state checkbox's value, writes the XML and marks the level
        /// dirty.
        /// </summary>
        private void ToggleAllPackages(bool? isSelected)
        {
            foreach (ImportTemplateNode node in PackagesNode.ChildImportTemplateNodes)
            {
                node.IsSelected = isSelected.Value;
            }
            PackagesCheckboxChanged();
            HasChanges = true;
        }

        /// <summary>
        /// Whitespace-only XML counts as absent here, giving a null tree and a hidden section
        /// unless BOM carts have children.
        /// </summary>
        private void SetReleaseGroupsNode()
        {
            ReleaseGroupsNode = string.IsNullOrWhiteSpace(_structure.ReleaseGroupLevelFilterXML) ? null :
                MgmtSchemeManagerBC.GetReleaseGroupLevelSettingNodesFromString(_structure.ReleaseGroupLevelFilterXML);
            OnPropertyChanged(() => IsReleaseGroupSectionVisible);
            OnPropertyChanged(() => IsGroupSectionVisible);
            OnPropertyChanged(() => LevelsNode);
            OnPropertyChanged(() => ReleaseGroupsNode);
        }

        /// <summary>
        /// Rebuilds the packages tree from the structure's XML; an empty string gives null and
        /// hides the section.
        /// </summary>
        private void SetPackageGroupsNode()
        {
            _packagesNode = string.IsNullOrEmpty(_structure.PackagesFilterXML) ? null :
              MgmtSchemeManagerBC.GetPackageSettingsFromString(_structure.PackagesFilterXML);
            OnPropertyChanged(() => IsPackagesSectionVisible);
            OnPropertyChanged(() => IsGroupSectionVisible);
            OnPropertyChanged(() => PackagesNode);
        }

        /// <summary>
        /// BOM carts share the release-group section, so that section's visibility is refreshed
        /// too.
        /// </summary>
        private void SetBOMShoppingCartsNode()
        {
            _bomShoppingCartsNode = string.IsNullOrEmpty(_structure.BOMShoppingCartsFilterXML) ? null :
              MgmtSchemeManagerBC.GetBOMShoppingCartSettingsFromString(_structure.BOMShoppingCartsFilterXML);
            OnPropertyChanged(() => IsReleaseGroupSectionVisible);
            OnPropertyChanged(() => IsGroupSectionVisible);
            OnPropertyChanged(() => BOMShoppingCartsNode);
        }

        /// <summary>
        /// After a sync the pattern control receives the manual component settings and the trees
        /// are rebuilt; the model file is read without the feature check used elsewhere, and the
        /// preview is not refreshed.
        /// </summary>
        private void HandleModelSyncEvent(StructureSyncedWithModelEventArgs eventArgs)
        {
            ImportPatternUCViewModel.ManualComponentSettingsXML = eventArgs.ManualComponentSettingsXML;
            IsSyncRequired = false;
            ReadReleaseGroupsLevelsAndPackages();
            SetReleaseGroupsNode();
            SetPackageGroupsNode();
            SetBOMShoppingCartsNode();
        }

        /// <summary>
        /// Publishes the pattern change for other listeners, syncs immediately when auto-sync is on
        /// and the structure is out of sync, then recomputes the flag from the result.
        /// </summary>
        private void RespondToUserImportPatternChanges()
        {
            _eventAggregator.GetEvent<StructureImportPatternChangedEvent>().Publish(new StructureImportPatternChangedEventArgs(_structure.Id));

            if (_structure.IsAutoSync
                    && ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>()
                            .IsStructureOutOfSync(_structure))
            {
                _importSyncService.SyncModelToStructure(
                        _structure,
                        _orderTransaction,
                        _controller.PricingEngine,
                        _controller.ShellId);

                // Tells the controller the order transaction changed because the sync wrote into
                // it.
                _controller.SignalEntityAsUpdated(typeof(OrderTransaction));
            }

            SetSyncRequired();
        }

        private void SetSyncRequired()
        {
            IsSyncRequired = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>()
                             .IsStructureOutOfSync(_structure);
        }

        /// <summary>
        /// The first activation loads lazily. A model never saved (ModelSavedDateTime at MinValue)
        /// gets the template-provider editor; otherwise the filter trees are loaded and the preview
        /// shown. The IsActiveChanged event is raised on every change.
        /// </summary>
        protected virtual void OnIsActiveChanged(EventArgs e)
        {
            if (IsActive && !_hasBeenActivated)
            {
                //ensure this only happens once

                _hasBeenActivated = true;

                if (_structure.ModelSavedDateTime == DateTime.MinValue)
                {
                    ShowTemplateProviderDisplay();
                }
                else
                {
                    bool checkForUpdates = new FeatureSuppressionSettingsHelper().GetIsSuppressed(null, FeatureSuppressionTypes.Inventory_PullNewerVersion, null);
                    if (!checkForUpdates)
                    {
                        ReadReleaseGroupsLevelsAndPackages();
                    }
                    SetReleaseGroupsNode();
                    SetPackageGroupsNode();
                    SetBOMShoppingCartsNode();
                    ShowStructurePreview();
                }
            }

            IsActiveChanged.RaiseEvent(this, e);
        }

        /// <summary>
        /// Creates the plug-in only when none exists and the structure has a model, so repeated
        /// calls keep the same instance.
        /// </summary>
        private void ShowTemplateProviderDisplay()
        {
            if (_modelTemplateProvider == null && _structure.HasModel)
            {
                _modelTemplateProvider = TemplateProviderService.GetTemplateProviderPlugIn();
                _modelTemplateProvider.Initialize(_structure.ModelId.Value, _project.FacilityId, Mode.Edit);
                TemplateProviderDisplay = _modelTemplateProvider.ContentToDisplay;

                if (TemplateProviderDisplay != null)
                {
                    // The dirty-tracking handler is attached only when the plug-in supplies
                    // content to display.
                    _modelTemplateProvider.DataChanged += ModelTemplateProviderPlugin_DataChanged;
                }
            }
        }

        /// <summary>
        /// Only runs for structures with a model. The current filter XML is passed by ref so the
        /// reader can keep it when the model has no stored selections; whatever comes back is
        /// written onto the structure.
        /// </summary>
        private void ReadReleaseGroupsLevelsAndPackages()
        {
            if (_structure.HasModel)
            {
                // don't overwrite existing values if the model doesn't have any selections
                // saved to the data base
                string releaseGroups = _structure.ReleaseGroupLevelFilterXML;
                string packages = _structure.PackagesFilterXML;
                string bomShoppingCart = _structure.BOMShoppingCartsFilterXML;

                var xml = _structure.ModelImportPatternXML;
               
                // The model file path is resolved from the model id, and the reader uses the
                // structure's pattern XML and the transaction's alternate design path setting.
                StructureService.ReadLevelAndGroupInfoFromModel(ModelRetrievalAPI.GetModelPathByModelId(_structure.ModelId.Value).FilePath,
                                                                _orderTransaction.UseAlternateDesignPath,
                                                                xml,
                                                                ref releaseGroups,
                                                                ref packages,
                                                                ref bomShoppingCart);

                _structure.ReleaseGroupLevelFilterXML = releaseGroups;
                _structure.PackagesFilterXML = packages;
                _structure.BOMShoppingCartsFilterXML = bomShoppingCart;
            }
        }

        private void ShowStructurePreview()
        {
            OnPropertyChanged(() => StructureDbId);
        }

        /// <summary>
        /// saves the template provider changes once the current level has been saved
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="saveResult"></param>
        private void _controller_CurrentLevelSaved(object sender, ResultInfo saveResult)
        {
            // Acts only on successful level saves and only while the editor is live for a model.
            if (!saveResult.HasError)
            {
                ResultInfo result = ResultInfo.ValidResult;
                    // and save all the changes in the template provider as well...we don't want to put the user through the
                    // user experience of having to first click the 'Model Save' button or the 'Import Changes' button when all
                    // they want to do is save the structure to the database.
                    if (_modelTemplateProvider != null && _templateProviderDisplay != null && _structure.HasModel)
                {
                    result = new ResultInfo(
                            _modelTemplateProvider.SaveTemplates(new Guid[] { _structure.ModelId.Value }));

                    if (result.HasError)
                    {
                        // Save errors are shown to the user in a message box and are not returned
                        // to the controller.
                        MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingData, result.Errors);
                    }
                }
            }
        }
    }
}
