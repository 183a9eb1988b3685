/*
 * Backs the editor for one saved query. It holds the QueryModel being edited, a working
 * QueryPacket parsed from the model's XML Content, a filtered view of business object metadata,
 * and flags that control which options the view shows and enables. Commands bound by the view send
 * user actions to private handlers, which edit the packet or the model, open dialogs through
 * ICommonDialogService, or save. While editing, the packet is the live copy: BuildXML writes it
 * back into QueryModel.Content only in DoSave and ValidateAndBuildQueryModel. Changing the
 * selected filter types or the business object recomputes the open-to options, the portal type and
 * the visibility flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SecurityLogic;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using Resource = LormeNix.Common.Resources.Resource;

namespace LormeNix.Common.UI.Shared.FilterConfiguration
{
    /// <summary>
    /// Save, SaveAndClose, HasChanges and OnRequestClose are inherited from SavableBaseViewModel,
    /// and DoSave and PostSave below are its save hooks.
    /// </summary>
    public class QueryBuilderViewModel : SavableBaseViewModel
    {
        /// <summary>
        /// The constructor removes the business object metadata entry with this id from
        /// BusinessObjectsView, so it can never be selected.
        /// </summary>
        private readonly System.Guid _multiQuoteID = new System.Guid("8E948F1E-C8BA-4B4F-A07B-E7B7DF6AA91C");

        private readonly ICommonDialogService _commonDialogService;
        private readonly IQueryManagerBC _queryManagerBC;
        private readonly ICommand _importSettingsCommand;
        private readonly ICommand _cancelCommand;
        private readonly ICommand _previewCommand;
        private readonly ICommand _reviewComplexityCommand;
        private readonly ICommand _showAlertMessageCommand;
        private readonly ICommand _filterBaseBusinessObjectChangedCommand;
        private readonly ICommand _gadgetPropertyChangedCommand;
        /// <summary>
        /// Used only as an argument to the import settings dialog.
        /// </summary>
        private readonly Guid _currentlyLoggedUserId;
        /// <summary>
        /// Supplies the filter applied to BusinessObjectsView and the dashboard suppression check
        /// that decides whether FilterTypes offers Gadget.
        /// </summary>
        private readonly FeatureSuppressionSettingsHelper _featureSuppressionSettingsHelper = new FeatureSuppressionSettingsHelper();
        private readonly QueryModel _queryModel;
        /// <summary>
        /// Replaced when settings are imported and emptied when the business object changes, so
        /// callers should read WorkingQueryPacket rather than keep their own reference.
        /// </summary>
        private QueryPacket _workingQueryPacket;
        private readonly ListCollectionView _businessObjectsView;
        /// <summary>
        /// The same instance is kept and rebuilt in place by PopulateOpenToBusinessObjectType, so
        /// controls bound to OpenToList stay attached.
        /// </summary>
        private readonly ObservableCollection<OpenToBusinessObjectType> _openToList = new ObservableCollection<OpenToBusinessObjectType>();
        private readonly ICommand _resetUserRefreshRatesCommand;
        private bool _isOpenToVisible;
        /// <summary>
        /// Holds the selected FilterType values as objects; the Filters setter folds them back into
        /// QueryModel.FilterType.
        /// </summary>
        private List<object> _filterList;
        private readonly ICommand _promptForSaveCommand;
        private readonly ICommand _interactiveChangedCommand;
        private readonly ICommand _sortableChangedCommand;
        /// <summary>
        /// License type passed to IsFeatureEnabled in the constructor; the result gates
        /// IsMultiInstanceVisible.
        /// </summary>
        private readonly int _multiInstanceLicenseNumber = 3005;
        private readonly string _managementProgramVersion = "Management";
        /// <summary>
        /// Computed once in the constructor and never rechecked while the editor is open.
        /// </summary>
        private readonly bool _isLicensedForMultiInstance;
        private readonly List<ApplicationSelectionListItem> _maximumNumberOfResultsToReturnList;
        /// <summary>
        /// Set to false while a non-grid gadget display type is chosen, which locks the query type
        /// selection.
        /// </summary>
        private bool _isQueryTypeEnabled = true;

        /// <summary>
        /// The order matters: the FilterType flags are split into Filters, Content is parsed into
        /// the working packet, and the metadata is resolved before
        /// PopulateOpenToBusinessObjectType, which reads QueryModel.BusinessObjectMetadata.
        /// </summary>
        public QueryBuilderViewModel(ICommonDialogService commonDialogService, IQueryManagerBC queryManagerBC, SavableViewModelDependencies dependencies, QueryModel filterBase, Guid currentlyLoggedUserId, Mode mode) : base(dependencies)
        {
            Mode = mode;
            _commonDialogService = commonDialogService;
            _queryManagerBC = queryManagerBC;
            _importSettingsCommand = new DelegateCommand (OnImportSettings);
            _cancelCommand = new DelegateCommand (() => OnRequestClose(false));
            _promptForSaveCommand = new DelegateCommand<bool?>(PromptForSave);
            _interactiveChangedCommand = new DelegateCommand<bool?>(InteractiveChanged);
            _sortableChangedCommand = new DelegateCommand<bool?>(SortableChanged);
            _previewCommand = new DelegateCommand(OnPreview);
            _reviewComplexityCommand = new DelegateCommand(OnReviewComplexity);
            _showAlertMessageCommand = new DelegateCommand(OnShowAlertMessage);
            _filterBaseBusinessObjectChangedCommand = new DelegateCommand(OnFilterBaseBusinessObjectChanged);
            _gadgetPropertyChangedCommand = new DelegateCommand<GadgetType?>(OnGadgetTypeChange);
            _resetUserRefreshRatesCommand = new DelegateCommand(OnResetUserRefreshRates);
            _queryModel = filterBase;
            // A new query starts public only when the user holds update rights on the public
            // custom query permission.
            if(this.Mode == Mode.AddNew && HasSystemPermission)
            {
                _queryModel.IsPublic = true;
            }
            _currentlyLoggedUserId = currentlyLoggedUserId;
            // Splits the flags value into its members, so a FilterType of Gadget plus Portal gives
            // a two-item list. Any enum member whose value is zero would also pass, because
            // HasFlag of zero is always true.
            _filterList = Enum.GetValues(typeof(FilterType)).Cast<FilterType>()
                .Where(x => _queryModel.FilterType.HasFlag(x)).Cast<object>().ToList();

            // Calculated values are passed to the parser together with the XML, because the packet
            // is built from both.
            _workingQueryPacket = MetadataParser.GetPacketFromXML(_queryModel.Content, false, null, _queryModel.CalculatedValues);

            _businessObjectsView = MetadataHelper.GetAllBusinessObjectMetadata();
            // The view is built first and then filtered for feature suppression, so the removed
            // entry stays out whatever the suppression settings are.
            _businessObjectsView = RemoveMetadataItem(_businessObjectsView, _multiQuoteID);
            _businessObjectsView.Filter = _featureSuppressionSettingsHelper.FilterBusinessObjectTypes;
            _maximumNumberOfResultsToReturnList = new List<ApplicationSelectionListItem>(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.MaximumNumberOfResultsToReturn, false));

            // A query with no business object set defaults to order transaction.
            if (_queryModel.BusinessObjectMetadataId == Guid.Empty)
            {
                _queryModel.BusinessObjectMetadataId = Metadata.BusinessObjectOrderTransaction;
            }
            // Uses the metadata object already on the model when there is one; otherwise it loads
            // it by id and stores it back. It is then made the view's current item, so the
            // selector starts on it.
            _businessObjectsView.MoveCurrentTo((_queryModel.BusinessObjectMetadata) ?? (_queryModel.BusinessObjectMetadata = Metadata.GetBusinessObjectMetadata(_queryModel.BusinessObjectMetadataId)));

            // This must run before ChangeOpenToBusinessObjectType, because that method reads the
            // IsOpenToVisible value set here.
            PopulateOpenToBusinessObjectType();
            if (QueryModel != null && GadgetModel != null)
            {
                // An open-to type the gadget already has is kept; one is derived only when the
                // type is None.
                if (GadgetModel.OpenToBusinessObjectType == OpenToBusinessObjectType.None)
                        ChangeOpenToBusinessObjectType();
            }

            _isLicensedForMultiInstance = IsFeatureEnabled(_multiInstanceLicenseNumber, false, _managementProgramVersion);
        }

        /// <summary>
        /// Include history is visible only for Order Transaction and Structure
        /// </summary>
        public bool IsIncludeHistoryVisible => QueryModel.BusinessObjectMetadata.Id == Metadata.BusinessObjectOrderTransaction || QueryModel.BusinessObjectMetadata.Id == Metadata.BusinessObjectStructure;

        public ICommand ImportSettingsCommand => _importSettingsCommand;

        /// <summary>
        /// Gets the QueryModel.
        /// </summary>
        public QueryModel QueryModel => _queryModel;

        /// <summary>
        /// Gets the GadgetModel.
        /// </summary>
        public GadgetModel GadgetModel => _queryModel.GadgetModel;

        /// <summary>
        /// Gets or sets the Filters.
        /// </summary>
        public List<object> Filters
        {
            get => _filterList;
            set
            {
                // The body runs only when Set reports a change, so assigning an equal value leaves
                // the model untouched.
                if (Set(ref _filterList, value, nameof(Filters)))
                {
                    // Must run before FilterType is overwritten, because it compares the model's
                    // previous FilterType with the new list.
                    SetIsMultiFacilityByFilterType(_queryModel, _filterList);
                    // When the listed values share no bits, XOR gives the same result as OR; for
                    // example, Navigational and Reporting give both flags. A null list gives the
                    // default FilterType.
                    _queryModel.FilterType = _filterList?.OfType<FilterType>().Aggregate((x, y) => x ^ y) ?? default(FilterType);
                    // The test is equality, not HasFlag, so Gadget selected together with any
                    // other type also resets the display to Grid. Only Gadget on its own keeps a
                    // gadget display type.
                    if(QueryModel.FilterType != FilterType.Gadget)
                    {//need to set the display type to table if it is not the gadget type
                        QueryModel.GadgetModel.GadgetDisplayType = GadgetType.Grid;
                    }

                    // The name of the selected business object must parse as an
                    // OpenToBusinessObjectType for the open-to choices to show.
                    IsOpenToVisible = _queryModel.FilterType.HasFlag(FilterType.Gadget) &&
                        Enum.TryParse(QueryModel.BusinessObjectMetadata.ToString(), out OpenToBusinessObjectType result);
                    HasChanges = true;

                    // These three properties read FilterType, so the view must re-query them after
                    // FilterType changes.
                    OnPropertyChanged(() => IsInteractiveVisible);
                    OnPropertyChanged(() => IsEditableVisible);
                    OnPropertyChanged(() => IsMultiInstanceVisible);
                }
            }
        }

        /// <summary>
        /// Gets the FilterTypes visible based on a feature suppression setting.
        /// </summary>
        public IEnumerable<FilterType> FilterTypes
        {
            get
            {
                // Suppressing the dashboard for the home facility removes only the Gadget option;
                // the other four are always offered, in this order.
                if (_featureSuppressionSettingsHelper.GetIsSuppressed(CommonApplicationModel.HomeFacilityId, FeatureSuppressionTypes.Dashboard) == false)
                {
                    yield return FilterType.Gadget;
                };

                yield return FilterType.Navigational;
                yield return FilterType.Reporting;
                yield return FilterType.Mobile;
                yield return FilterType.Portal;
            }
        }

        public IEnumerable<ApplicationSelectionListItem> MaximumNumberOfResultsToReturnList => _maximumNumberOfResultsToReturnList;

        /// <summary>
        /// Gets or sets the QueryPacket.
        /// </summary>
        public QueryPacket WorkingQueryPacket
        {
            get => _workingQueryPacket;
            // The private setter raises change notification, so the view rebinds when import
            // replaces the packet.
            private set => Set(ref _workingQueryPacket, value, nameof(WorkingQueryPacket));
        }

        public ICommonDialogService CommonDialogService => _commonDialogService;

        /// <summary>
        /// Gets or sets when the different open fields for interactive search component IsVisible.
        /// </summary>
        public bool IsOpenToVisible
        {
            get => _isOpenToVisible;
            private set => Set(ref _isOpenToVisible, value, nameof(IsOpenToVisible));
        }

        /// <summary>
        /// Gets the BusinessObjectsView.
        /// </summary>
        public ListCollectionView BusinessObjectsView => _businessObjectsView;

        /// <summary>
        /// Gets when the IsPrivate is enabled.
        /// </summary>
        public bool IsPrivateEnabled =>
            IsGadgetPrivateOrHasUnsetFeature(g => true) && HasSystemPermission && HasUserPermission();

        /// <summary>
        /// Gets when the IsInteractive is enabled.
        /// </summary>
        public bool IsInteractiveEnabled => IsGadgetPrivateOrHasUnsetFeature(g => g.GadgetModel.IsInteractive);

        /// <summary>
        /// Gets when the IsInteractive content is visible.
        /// </summary>
        public bool IsInteractiveVisible => HasInteractiveEditableFilterType();

        /// <summary>
        /// Gets when the IsEditable content is visible.
        /// </summary>
        public bool IsEditableVisible => HasInteractiveEditableFilterType();

        /// <summary>
        /// Gets when the IsEditable is enabled.
        /// </summary>
        public bool IsEditableEnabled => IsGadgetPrivateOrHasUnsetFeature(g => g.GadgetModel.IsEditable);

        /// <summary>
        /// Gets when the IsMultiInstance is visible.
        /// </summary>
        public bool IsMultiInstanceVisible => QueryModel.FilterType.HasFlag(FilterType.Portal) && _isLicensedForMultiInstance;

        public ICommand CancelCommand => _cancelCommand;
        public ICommand PromptForSaveCommand => _promptForSaveCommand;
        public ICommand InteractiveChangedCommand => _interactiveChangedCommand;
        public ICommand SortableChangedCommand => _sortableChangedCommand;
        public ICommand PreviewCommand => _previewCommand;
        public ICommand ReviewComplexityCommand => _reviewComplexityCommand;
        public ICommand ShowAlertMessageCommand => _showAlertMessageCommand;
        public ICommand FilterBaseBusinessObjectChangedCommand => _filterBaseBusinessObjectChangedCommand;
        public ICommand GadgetPropertyChangedCommand => _gadgetPropertyChangedCommand;

        public ICommand ResetUserRefreshRatesCommand => _resetUserRefreshRatesCommand;

        public ObservableCollection<OpenToBusinessObjectType> OpenToList => _openToList;

        public bool IsMultiInstance
        {
            // Setting false gives SingleInstance, not None; only SetIsMultiFacilityByFilterType
            // clears the portal type to None.
            get => QueryModel.PortalType == PortalType.MultiInstance;
            set
            {
                QueryModel.PortalType = value ? PortalType.MultiInstance : PortalType.SingleInstance;
                OnPropertyChanged(nameof(IsMultiInstance));
            }
        }

        public bool IsQueryTypeEnabled
        {
            get => _isQueryTypeEnabled;
            set => Set(ref _isQueryTypeEnabled, value, nameof(IsQueryTypeEnabled));
        }

        protected override object GetModel()
        {
            return _queryModel;
        }

        /// <summary>
        /// The packet is written to Content before the model goes to the manager, and the manager's
        /// broken rules become the save result. The syntax check in IsValidFilter is not run on
        /// this path.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            QueryModel.Content = WorkingQueryPacket.BuildXML();

            IList<BrokenRule> brokenRuleList = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.BusinessManagers.FilterConfiguration.QueryModelManagerBC, QueryModel>().AddOrUpdateQueryModel(_queryModel);

            return new ResultInfo(brokenRuleList);
        }

        protected override void PostSave(ResultInfo resultInfo)
        {
            base.PostSave(resultInfo);
            // The enable flags read IsPublic, IsInteractive and IsEditable, which may have changed
            // before the save, so they are refreshed only when the save succeeded.
            if (!resultInfo.HasError)
            {
                OnPropertyChanged(() => IsInteractiveEnabled);
                OnPropertyChanged(() => IsEditableEnabled);
                OnPropertyChanged(() => IsPrivateEnabled);
            }
        }

        public bool HasSystemPermission => LormeNix.Common.SecurityLogic.SecurityLogicAPI.GetCurrentUserPrivilege(CommonPermission.CustomQueryPublic).HasFlag(LormeNix.Infrastructure.Entity.Privilege.Update);

        public bool HasRefreshRatePermission => LormeNix.Common.SecurityLogic.SecurityLogicAPI.GetCurrentUserPrivilege(CommonPermission.CustomQueryRefreshRate).HasFlag(LormeNix.Infrastructure.Entity.Privilege.Update);

        /// <summary>
        /// True when any of Gadget, Mobile or Portal is set, whatever other flags are present.
        /// </summary>
        private bool HasInteractiveEditableFilterType()
        {
            return _queryModel.FilterType.HasFlag(FilterType.Gadget) || _queryModel.FilterType.HasFlag(FilterType.Mobile) || _queryModel.FilterType.HasFlag(FilterType.Portal);
        }

        /// <summary>
        /// Compares the cached stored copy of the query with the edited one. A query not in the
        /// cache, such as a new one, never raises the warning.
        /// </summary>
        private void PromptForSave(bool? closeWindow)
        {
            QueryModel dbQueryModel = EntityCacheFactory.Instance.GetCache<QueryModel>().GetValue(_queryModel.Id);
            List<string> gadgetTypeRemovedList = new List<string>();
            // Only removing Gadget, Navigational or Reporting is warned about; removing Mobile or
            // Portal saves without a prompt. For example, stored Gadget plus Reporting edited to
            // Reporting lists Gadget.
            if (dbQueryModel is not null && dbQueryModel.FilterType != _queryModel.FilterType)
            {
                if (!_queryModel.FilterType.HasFlag(FilterType.Gadget) && dbQueryModel.FilterType.HasFlag(FilterType.Gadget))
                {
                    gadgetTypeRemovedList.Add(Resource.FilterType_Gadget);
                }
                if (!_queryModel.FilterType.HasFlag(FilterType.Navigational) && dbQueryModel.FilterType.HasFlag(FilterType.Navigational))
                {
                    gadgetTypeRemovedList.Add(Resource.FilterType_Navigational);
                }
                if (!_queryModel.FilterType.HasFlag(FilterType.Reporting) && dbQueryModel.FilterType.HasFlag(FilterType.Reporting))
                {
                    gadgetTypeRemovedList.Add(Resource.FilterType_Reporting);
                }
            }

            // When the list is empty the save goes ahead without a dialog; choosing Cancel in the
            // dialog skips the save entirely.
            if (!gadgetTypeRemovedList.Any() ||
                MessageBoxEx.ShowWarningMessages(Resource.QueryModel_DeleteUse, gadgetTypeRemovedList, MessageBoxEx.MessageBoxExButton.OKCancel) ==
                MessageBoxEx.ResultValue.OK)
            {
                // Only an explicit true closes the window; null or false save and keep the editor
                // open.
                if (closeWindow.HasValue && closeWindow.Value)
                    SaveAndClose();
                else 
                    Save();
            }
        }

        private void InteractiveChanged(bool? isChecked)
        {
            // Unchecking interactive turns off the quick filter on every filter in the packet;
            // checking it, or passing null, changes nothing.
            if (isChecked.HasValue && !isChecked.Value)
            {
                foreach (IConditionFilter filter in WorkingQueryPacket.Filters)
                {
                    filter.UseQuickFilter = false;
                }
            }
        }

        private void SortableChanged(bool? isChecked)
        {
            // Null leaves IsSortable unchanged.
            if(isChecked.HasValue)
            {
                GadgetModel.IsSortable = isChecked.Value;
            }
        }

        private void OnGadgetTypeChange(GadgetType? selectedValue)
        {
            // Any choice, including Grid, marks the editor dirty.
            HasChanges = true;

            if (selectedValue.HasValue && selectedValue != GadgetType.Grid)
            {
                // Assigning through the Filters setter also updates the portal type, the open-to
                // visibility and the dependent flags. Because the resulting FilterType equals
                // Gadget, the setter does not reset the display back to Grid.
                Filters = new List<object>() { FilterType.Gadget };
                IsQueryTypeEnabled = false;
                OnPropertyChanged(nameof(Filters));
                OnPropertyChanged(nameof(IsQueryTypeEnabled));
            }
            else
            {
                // Null or Grid unlocks the query type selection again without changing the
                // selected filter types.
                IsQueryTypeEnabled = true;
                OnPropertyChanged(nameof(IsQueryTypeEnabled));
            }
        }

        private void OnResetUserRefreshRates()
        {
            // The user refresh rates for this query id are cleared as soon as the user answers
            // Yes, separately from saving the query.
            if (MessageBoxEx.ShowWarningMessage(Resource.ResetUserRefreshRates_Warning, Infrastructure.Resources.Resource.Message_Confirm, MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.Yes)
            {
                ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.BusinessManagers.FilterConfiguration.QueryModelManagerBC, QueryModel>().ClearUserRefreshRatesForQuery(_queryModel.Id);
            }
        }

        private IList<BrokenRule> IsValidFilter()
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            // IsValidPacket reports bad syntax by throwing InvalidSyntaxException, which becomes a
            // broken rule carrying its message. Other exceptions propagate, and an empty list
            // means the packet is valid.
            try
            {
                MetadataParser.IsValidPacket(_workingQueryPacket);
            }
            catch (InvalidSyntaxException ex)
            {
                brokenRules.Add(new BrokenRule("Metatdata_Parser_InvalidSyntax", new[] { ex.Message }, null));
            }
            return brokenRules;
        }

        private void OnImportSettings()
        {
            QueryModel qm = _commonDialogService.ShowImportSettingsDialog(_queryModel, _currentlyLoggedUserId);
            // A null result leaves the editor untouched.
            if (qm != null)
            {
                _queryModel.Content = qm.Content;
                // Clearing first makes the import replace the existing calculated values rather
                // than merge with them. Each value is copied into a new object, so the imported
                // model's instances are not shared.
                _queryModel.CalculatedValues.Clear();
                foreach (CalculatedValue importCalcVal in qm.CalculatedValues)
                {
                    _queryModel.CalculatedValues.Add(new CalculatedValue()
                                                        {
                                                            DataType = importCalcVal.DataType,
                                                            QueryId = importCalcVal.QueryId,
                                                            IsEditable = importCalcVal.IsEditable,
                                                            IsSelected = importCalcVal.IsSelected,
                                                            Alias = importCalcVal.Alias,
                                                            Expression = importCalcVal.Expression,
                                                            DecimalPlaces = importCalcVal.DecimalPlaces,
                                                            ItemOrderInQuery = importCalcVal.ItemOrderInQuery
                                                        });
                }
                // The packet is parsed again from the imported content and calculated values, and
                // the old packet is discarded along with any unsaved edits to it.
                WorkingQueryPacket = MetadataParser.GetPacketFromXML(_queryModel.Content, false, null, _queryModel.CalculatedValues);
                HasChanges = true;
            }
        }

        private bool IsGadgetPrivateOrHasUnsetFeature(Func<QueryModel, bool> property)
        {
            // AddNew always enables. Edit enables when the query is private or the given property
            // is false. Any other mode, or a null model, disables.
            return _queryModel != null && (Mode == Mode.AddNew ||
                Mode == Mode.Edit && (!_queryModel.IsPublic || !property(_queryModel)));
        }

        private bool HasUserPermission()
        {
            return SecurityLogicAPI.GetCurrentUserPrivilege(CommonPermission.CustomQueryPrivate).HasFlag(LormeNix.Infrastructure.Entity.Privilege.Update);
        }

        private void OnPreview()
        {
            // Nothing opens when validation fails or the query selects no properties.
            if (ValidateAndBuildQueryModel())
            {
                _commonDialogService.ShowPreviewWindowDialog(_queryModel);
            }
        }
        private void OnReviewComplexity()
        {
            if (ValidateAndBuildQueryModel())
            {
                _commonDialogService.ShowReviewComplexityWindowDialog(_queryModel, _workingQueryPacket);
            }
        }

        private void OnShowAlertMessage()
        {
            MessageBoxEx.ShowMessage(Resource.MaximumNumberOfResultsToReturn_AlertMessage, Resource.MaximumNumberOfResultsToReturn_AlertTitle, null, null, MessageBoxEx.MessageBoxExButton.OK, SystemIcons.Information);
        }

        private bool ValidateAndBuildQueryModel()
        {
            // Only a dirty editor is validated and serialized again; an unchanged query keeps its
            // existing Content.
            if (HasChanges)
            {
                IList<BrokenRule> brokenRules = IsValidFilter();
                if (brokenRules != null && brokenRules.Any())
                {
                    MessageBoxEx.ShowErrorMessages(Infrastructure.Resources.Resource.Validation_InvalidFormat, brokenRules);
                    return false;
                }

                //update the query packet on model
                _queryModel.Content = WorkingQueryPacket.BuildXML();
            }

            // A valid packet with no query properties returns false without showing a message.
            return WorkingQueryPacket.QueryProperties.Any();
        }

        private void OnFilterBaseBusinessObjectChanged()
        {
            // The selected properties and filters belong to the previous business object, so they
            // are emptied along with Content.
            _workingQueryPacket.QueryProperties.Clear();
            _workingQueryPacket.QueryFilters.Clear();
            _queryModel.Content = string.Empty;

            // The open-to options and include history are adjusted only for gadget queries; other
            // queries keep their current open-to list until the Filters setter or the constructor
            // runs.
            if (_queryModel.FilterType.HasFlag(FilterType.Gadget))
            {
                PopulateOpenToBusinessObjectType();
                // Populate must come first, because the open-to choice depends on the
                // IsOpenToVisible value it sets.
                ChangeOpenToBusinessObjectType();

                //include history is cleared when the new business object does not support it
                if (!IsIncludeHistoryVisible)
                {
                    _queryModel.IncludeHistory = false;
                }
                OnPropertyChanged(() => IsIncludeHistoryVisible);
            }
        }

        private void PopulateOpenToBusinessObjectType()
        {
            _openToList.Clear();
            // Only objects whose name maps to a non-empty open-to type get options. Project
            // and order transaction are always offered. The item is offered except for order
            // transaction, supplier group and production group. Structures, supplier groups and
            // production groups can also open to themselves.
            if (Enum.TryParse(QueryModel.BusinessObjectMetadata.ToString(), out OpenToBusinessObjectType result) && result != OpenToBusinessObjectType.None)
            {
                _openToList.Add(OpenToBusinessObjectType.Project);
                _openToList.Add(OpenToBusinessObjectType.OrderTransaction);
                // Example: Structure yields Project, OrderTransaction, Item and Structure;
                // SupplierGroup yields Project, OrderTransaction and SupplierGroup;
                // OrderTransaction yields just Project and OrderTransaction.
                switch (result)
                {
                    case OpenToBusinessObjectType.OrderTransaction:
                    case OpenToBusinessObjectType.SupplierGroup:
                    case OpenToBusinessObjectType.ProductionGroup:
                        break;
                    default:
                        _openToList.Add(OpenToBusinessObjectType.Item);
                        break;
                }
                switch (result)
                {
                    case OpenToBusinessObjectType.Structure:
                    case OpenToBusinessObjectType.SupplierGroup:
                    case OpenToBusinessObjectType.ProductionGroup:
                        _openToList.Add(result);
                        break;
                    default:
                        break;
                }

                // Even when options exist, the selector is shown only for gadget queries.
                IsOpenToVisible = QueryModel.FilterType.HasFlag(FilterType.Gadget);
            }
            else
            {
                IsOpenToVisible = false;
            }
        }

        private void ChangeOpenToBusinessObjectType()
        {
            // The gadget opens to its own business object, for example Structure for a Structure
            // query, when the selector is visible and the name parses; otherwise it opens to None.
            _queryModel.GadgetModel.OpenToBusinessObjectType = !IsOpenToVisible || !Enum.TryParse(QueryModel.BusinessObjectMetadata.ToString(), out OpenToBusinessObjectType result) ? OpenToBusinessObjectType.None : result;
        }

        private ListCollectionView RemoveMetadataItem(ListCollectionView businessObjectsListCollection, Guid id)
        {
            BusinessObjectMetadata businessObjectMetadata = null;
            // Stops at the first entry with a matching id, removes it from the view it was given,
            // and returns that same view.
            foreach (BusinessObjectMetadata metadata in businessObjectsListCollection)
            {
                if (metadata.Id == id)
                {
                    businessObjectMetadata = metadata;
                    break;
                }
            }
            if (businessObjectMetadata is not null && _businessObjectsView.Contains(businessObjectMetadata))
            {
                businessObjectsListCollection.Remove(businessObjectMetadata);
            }
            return businessObjectsListCollection;
        }

        /// <summary>
        /// Sets the IsMultiInstance based on its filtertype.
        /// </summary>
        /// <param name="queryModel">The query model parameter.</param>
        /// <param name="filterTypesToSet">The parameter filterType to set.</param>
        private void SetIsMultiFacilityByFilterType(QueryModel queryModel, List<object> filterTypesToSet)
        {
            // The model's FilterType here is still the old value. Portal being added sets
            // SingleInstance, Portal being removed or a null list sets None, and any other change
            // keeps the current PortalType. For example, Reporting changed to Reporting plus
            // Portal gives SingleInstance.
            if (filterTypesToSet != null && !queryModel.FilterType.HasFlag(FilterType.Portal) && filterTypesToSet.Contains(FilterType.Portal))
            {
                queryModel.PortalType = PortalType.SingleInstance;
            }
            else if (filterTypesToSet == null || queryModel.FilterType.HasFlag(FilterType.Portal) && !filterTypesToSet.Contains(FilterType.Portal))
            {
                queryModel.PortalType = PortalType.None;
            }

            // Raised in every case, even when the portal type did not change.
            OnPropertyChanged(nameof(IsMultiInstance));
        }

        /// <summary>
        /// Determines if license return true or false.
        /// </summary>
        /// <param name="licenseType">The parameter licenseType.</param>
        /// <param name="withWarning">The parameter withWarning.</param>
        private bool IsFeatureEnabled(int licenseType, bool withWarning, string programVersion)
        {
            // The warning variant is allowed only when the entry module matches one of two module
            // names. The constructor passes false, so &= keeps it false and the check without
            // warning is used.
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != null)
            {
                String scope = entryAssembly.ManifestModule.ScopeName.ToUpper();
                withWarning &= scope == "MANAGEMENT.EXE" || scope == "LORMENIX.INTEGRATION.MESSENGERSERVICE.SVCHOST.EXE";
            }

            int om = 0;
            // om is passed by ref and filled in by the licensing call before the comparison below.
            LormeNixLicensing.LicenseArgs licenseArgs = SuiteLicenseHelper.CreateLicenseArgs(licenseType);

            long cs = withWarning ? LormeNixLicensing.AlmedexLicensing.CheckLormeNixSecurity(licenseArgs, programVersion, ref om) :
                        LormeNixLicensing.AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(licenseArgs, programVersion, ref om);

            // The feature counts as licensed only when the returned value is nonzero and equals
            // the first number drawn from a Random seeded with om.
            return cs != 0 && cs == new Random(om).Next();
        }
    }
}
