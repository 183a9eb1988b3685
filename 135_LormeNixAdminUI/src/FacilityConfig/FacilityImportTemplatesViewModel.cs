/*
 * Drives an editor for import templates (management schemes of type IPNameMap) and for the active
 * facilities that use each one. Refresh loads the stored templates and each facility's template
 * ids, builds a per-template list of facility rows, and works on deep clones, so originals stay
 * available for DiscardChanges. Moving the current item of ImportTemplatesView runs
 * TemplateSelectionChanged, which sets Mode, feeds the pattern and company-default sub view
 * models, and copies the selected template's facility rows. Saving and deleting go through the
 * base class's DoSave/PostSave and DoDelete/PostDelete; after a success the originals, the map and
 * the facilities' scheme lists are brought in line locally. Refresh must run before any command,
 * because it creates the view that the commands move.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessLogic.Integration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.Resources;
using LormeNix.Admin.UI.Services.Adapters;
using LormeNix.Admin.UI.Services;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Infrastructure.UI.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Common.UI.ViewModel;
using MA = LormeNix.Administration.BusinessEntities;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using Prism.Commands;
using Prism.Events;
using LormeNix.Management.Common.UI.UserControls;
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Common.UI.Interface;

namespace LormeNix.Admin.UI.FacilityConfig
{
    /// <summary>
    /// Handles one selected template at a time: HasChanges and Mode from the base class always
    /// describe the current selection, and most commands first ask CancelChanges before leaving
    /// pending changes.
    /// </summary>
    public class FacilityImportTemplatesViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable, ICleanupable
    {
        #region Fields
        /// <summary>
        /// Active facilities loaded by Refresh; PostSave and PostDelete edit their MgmtSchemes
        /// lists locally so they match what was just written.
        /// </summary>
        private readonly List<Facility> _allFacilities = new List<Facility>();
        /// <summary>
        /// Last loaded or saved state of each template; DiscardChanges deep-copies from here and
        /// PostSave replaces entries with clones of the saved template.
        /// </summary>
        private readonly EntityCollection<LormeNix.Administration.BusinessEntities.Integration.MgmtScheme> _originalImportTemplates = new EntityCollection<LormeNix.Administration.BusinessEntities.Integration.MgmtScheme>();
        /// <summary>
        /// Working templates: deep clones of the originals plus new and copied templates. Edits
        /// change these, and the list is also passed in for unique name generation and to the edit
        /// dialog.
        /// </summary>
        private readonly EntityCollection<LormeNix.Administration.BusinessEntities.Integration.MgmtScheme> _allImportTemplates = new EntityCollection<LormeNix.Administration.BusinessEntities.Integration.MgmtScheme>();
        /// <summary>
        /// DisplayScheme wrappers for the templates that pass the current filter; this collection
        /// backs ImportTemplatesView.
        /// </summary>
        private readonly EntityCollection<DisplayScheme> _visibleImportTemplates = new EntityCollection<DisplayScheme>();
        /// <summary>
        /// Facility rows for the selected template only, filled with a deep clone of its map entry,
        /// so ticking a row does not change the map until PostSave.
        /// </summary>
        private readonly EntityCollection<DisplayFacilityTemplate> _selectedTemplateDisplayFacilitiesList = new EntityCollection<DisplayFacilityTemplate>();
        /// <summary>
        /// Template id to one facility row per active facility.
        /// IsImportPatternInUseAtCurrentFacility reads it to filter the list, and CopyTemplate
        /// seeds a copy's rows from it.
        /// </summary>
        private readonly Dictionary<Guid, EntityCollection<DisplayFacilityTemplate>> _allTemplatesFacilitiesMap = new Dictionary<Guid, EntityCollection<DisplayFacilityTemplate>>();
        /// <summary>
        /// Facility id to the ids of its IPNameMap templates as loaded by Refresh.
        /// BuildListOfFacilitiesByTemplate indexes it with every id in _allFacilities, so each
        /// facility needs an entry, even an empty one.
        /// </summary>
        private readonly Dictionary<Guid, List<Guid>> _originalTemplatesInUseAtFacilityMap = new Dictionary<Guid, List<Guid>>();
        private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        private readonly IAdminController _controller;
        private readonly IAdminDialogService _adminDialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly AdminLockingInfo _lockingInfo;
        private readonly ImportPatternUCViewModel _importPatternUCViewModel;
        private readonly DelegateCommand _newTemplateCommand;
        private readonly DelegateCommand _editTemplateCommand;
        private readonly DelegateCommand _copyTemplateCommand;
        private readonly DelegateCommand _displayAllTemplatesCommand;
        private readonly DelegateCommand _activateTemplateCommand;
        private readonly DelegateCommand<DisplayFacilityTemplate> _templateInUseCommand;
        /// <summary>
        /// Clone of the controller's current organization; the filter and the default ticked row
        /// for new templates refer to this facility.
        /// </summary>
        private Facility _currentFacility;
        private DisplayScheme _selectedTemplate;
        private ListCollectionView _importTemplatesView;
        private ListCollectionView _selectedTemplateFacilitiesView;
        private bool _isDisplayAllTemplates;
        private CompanyDefaultImportPatternsListViewModel _companyDefaultPatternsViewModel;
        /// <summary>
        /// Set when the selected template itself has pending edits (new, copied, edited in the
        /// dialog or renamed), so that EditTemplate does not ask to cancel changes it belongs to.
        /// </summary>
        private bool _hasSelectedTemplateChanged;
        /// <summary>
        /// Asks PostSave to rebuild the visible list, because the saved change may move a template
        /// into or out of the filtered view.
        /// </summary>
        private bool _rebuildImportTemplatesDisplay;
        private bool _isFacilityToolWindowShown;
        /// <summary>
        /// Worked out once in the constructor for the current facility and passed to the dialog and
        /// the pattern sub view model; it is not refreshed later.
        /// </summary>
        private bool _isReportGroupsAvailable;
        #endregion

        #region Constructors
        public FacilityImportTemplatesViewModel(
            IEventAggregator eventAggregator,
            BusinessOrganizationConfigurationService businessOrganizationConfigurationService,
            IAdminController controller,
            IAdminDialogService adminDialogService,
            SavableViewModelDependencies dependencies) :
            base(dependencies)
        {
            _controller = controller;
            _eventAggregator = eventAggregator;
            _newTemplateCommand = new DelegateCommand(NewTemplate);
            _editTemplateCommand = new DelegateCommand(EditTemplate);
            _copyTemplateCommand = new DelegateCommand(CopyTemplate);
            _activateTemplateCommand = new DelegateCommand(ActivateTemplate);
            _displayAllTemplatesCommand = new DelegateCommand(DisplayAllTemplates);
            _templateInUseCommand = new DelegateCommand<DisplayFacilityTemplate>(TemplateInUseChanged);
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _adminDialogService = adminDialogService;
            _importPatternUCViewModel = new ImportPatternUCViewModel(_eventAggregator, _controller.ShellId)
            {
                ShowImportPatternName = true,
            };
            // The current organization must be a Facility: the `as` cast otherwise yields null,
            // and reading its Id two lines down would throw.
            _currentFacility = _controller.CurrentOrganization.Clone() as Facility;
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.FacilityImportTemplatesLockingId);
            // True when report groups are not suppressed above facility level for this facility.
            _isReportGroupsAvailable = !new FeatureSuppressionSettingsHelper().GetIsControlSuppressedAboveLevel(_currentFacility.Id, FeatureSuppressionTypes.ReportGroups, FeatureSuppressionLevel.Facility);
        }
        #endregion

        #region Properties
        public AdminLockingInfo LockingInfo => _lockingInfo;

        public ImportPatternUCViewModel ImportPatternUCViewModel => _importPatternUCViewModel;

        public DisplayScheme SelectedTemplate
        {
            get => _selectedTemplate;

            set
            {
                // Titles are only re-announced when the selection really changes.
                if (SetObject(ref _selectedTemplate, value, nameof(SelectedTemplate)))
                {
                    OnPropertyChanged(() => FacilityListTitle);
                    OnPropertyChanged(() => CustomerDefaultsTitle);
                }
            }
        }

        public ListCollectionView ImportTemplatesView
        {
            get => _importTemplatesView;

            private set => SetObject(ref _importTemplatesView, value, nameof(ImportTemplatesView));
        }

        public ListCollectionView SelectedTemplateFacilitiesView
        {
            get => _selectedTemplateFacilitiesView;

            private set => SetObject(ref _selectedTemplateFacilitiesView, value, nameof(SelectedTemplateFacilitiesView));
        }

        public bool IsDisplayAllTemplates
        {
            get => _isDisplayAllTemplates;

            set => Set(ref _isDisplayAllTemplates, value, nameof(IsDisplayAllTemplates));
        }

        public bool IsFacilityToolWindowShown
        {
            get => _isFacilityToolWindowShown;

            set => Set(ref _isFacilityToolWindowShown, value, nameof(IsFacilityToolWindowShown));
        }

        /// <summary>
        /// Puts the selected template's name into the resource text, or an empty string when
        /// nothing is selected.
        /// </summary>
        public string FacilityListTitle => string.Format(Resource.Facility_ImportTemplates_FacilityListTitle, _selectedTemplate == null ? string.Empty : _selectedTemplate.Name);

        public string CustomerDefaultsTitle => string.Format(Resource.Facility_ImportTemplate_CompanyDefaultsTitle, _selectedTemplate == null ? string.Empty : _selectedTemplate.Name);

        public EntityCollection<MA.Integration.MgmtScheme> AllImportTemplates => _allImportTemplates;

        public CompanyDefaultImportPatternsListViewModel CompanyDefaultPatternsViewModel
        {
            get => _companyDefaultPatternsViewModel;

            private set => SetObject(ref _companyDefaultPatternsViewModel, value, nameof(CompanyDefaultPatternsViewModel));
        }
        public ICommand NewTemplateCommand => _newTemplateCommand;

        public ICommand EditTemplateCommand => _editTemplateCommand;

        public ICommand CopyTemplateCommand => _copyTemplateCommand;

        public ICommand ActivateTemplateCommand => _activateTemplateCommand;

        public ICommand DisplayAllTemplatesCommand => _displayAllTemplatesCommand;

        public ICommand TemplateInUseCommand => _templateInUseCommand;

        /// <summary>
        /// Builds a new array with the two entity types, Facility and the scheme type, on every
        /// read.
        /// </summary>
        public Type[] EntityTypes
        {
            get
            {
                var types = new List<Type>
                {
                    typeof(Facility),
                    typeof(MA.Integration.MgmtScheme),
                };

                return types.ToArray();
            }
        }

        public bool InclusiveIndication => true;
        #endregion

        #region View data modification methods

        /// <summary>
        /// Cleanups all used resources and data
        /// </summary>
        public void Cleanup()
        {
            // Only the pattern sub view model is cleaned here; the collections and views stay as
            // they are.
            _importPatternUCViewModel.Cleanup();
        }

        /// <summary>
        /// Refresh the displayed data
        /// </summary>
        public void Refresh()
        {
            // Order matters: originals first, then the facility usage map, then the per-template
            // rows (which read that map), then the working clones, the view and the selection.
            _originalImportTemplates.Clear();
            _originalImportTemplates.AddRange(LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, LormeNix.Administration.BusinessEntities.Integration.MgmtScheme>().GetAllSchemesByType(SchemeType.IPNameMap));

            _originalTemplatesInUseAtFacilityMap.Clear();
            _allFacilities.Clear();
            // Every active facility gets a usage entry even when it has no templates, which
            // BuildListOfFacilitiesByTemplate relies on.
            foreach (Facility facility in ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetActiveFacilities(true))
            {
                _allFacilities.Add(facility);
                List<Guid> facilityImportTemplates = new List<Guid>();
                foreach (LormeNix.Administration.BusinessEntities.Integration.MgmtScheme ms in facility.MgmtSchemes.Where(pmap => pmap.SchemeType == SchemeType.IPNameMap))
                {
                    facilityImportTemplates.Add(ms.Id);
                }
                _originalTemplatesInUseAtFacilityMap[facility.Id] = facilityImportTemplates;
            }

            // The facility tool window is only turned on when there is more than one facility;
            // nothing in this code turns it off.
            if (_allFacilities.Count > 1)
            {
                IsFacilityToolWindowShown = true;
            }

            _allTemplatesFacilitiesMap.Clear();
            // Rows are built from the originals, so each InUse flag reflects the stored
            // association at load time.
            foreach (var ori in _originalImportTemplates)
            {
                _allTemplatesFacilitiesMap.Add(ori.Id, BuildListOfFacilitiesByTemplate(ori));
            }

            // Set all import templates
            _allImportTemplates.Clear();

            // The working list holds deep clones so dialog edits never reach the originals that
            // DiscardChanges restores from.
            _allImportTemplates.AddRange(_originalImportTemplates.DeepCloneList());

            InitializeTemplatesView();

            // Picks up whatever item the freshly built view has as current, which sets Mode and
            // the sub view models.
            TemplateSelectionChanged();

            // Request from server an update on templates
            var list = new List<LormeNix.Infrastructure.Entity.BaseEntity>();
            // The working templates are handed to the controller's RefreshModels together with
            // this view model.
            list.AddRange(_allImportTemplates);

            _controller.RefreshModels(list, this);
        }
        #endregion

        #region methods
        /// <summary>
        /// Gets the name of the view model used in the header section
        /// </summary>
        /// <returns>return the name in string format</returns>
        public virtual string GetModelDisplayName() => LormeNix.Fusion.Resources.Resource.ImportPattern_TypeName;

        /// <summary>
        ///     Discards any changes made and reverts the visible values to match the model values.
        /// </summary>
        public override void DiscardChanges()
        {
            // Without a selection there is nothing to discard, and the company defaults are left
            // alone too.
            if (_selectedTemplate != null)
            {
                if (Mode == Mode.AddNew)
                {
                    // Cleared before the removal, so any currency move the removal causes does not
                    // reach the prompt in ImportTemplatesView_CurrentChanging, which only prompts
                    // while HasChanges is true.
                    HasChanges = false;

                    _allImportTemplates.Remove(_selectedTemplate.Template);
                    _visibleImportTemplates.Remove(_selectedTemplate);

                    TemplateSelectionChanged();
                }
                else if (Mode == Mode.Edit)
                {
                    // Edit mode: finds the visible wrapper by id, deep-copies the original into a
                    // new entity, swaps it into the working list at the same index and repoints
                    // the wrapper, so the selected row object stays the same.
                    for (int i = 0; i < _visibleImportTemplates.Count; i++)
                    {
                        if (_visibleImportTemplates[i].Id == _selectedTemplate.Id)
                        {
                            var restored = false;

                            EntityCache<MA.Integration.MgmtScheme> cache = EntityCacheFactory.Instance.GetCache<MA.Integration.MgmtScheme>();

                            for (int j = 0; j < _originalImportTemplates.Count; j++)
                            {
                                // If we found the original model then create a deep copy for edit.
                                if (_originalImportTemplates[j].Id == _selectedTemplate.Id)
                                {
                                    var restoredTemplate = new MA.Integration.MgmtScheme();
                                    ManagerBCHelper.DeepCopy(_originalImportTemplates[j], restoredTemplate, cache);
                                    // IndexOf is -1 when the working list no longer holds this
                                    // instance; then only the wrapper is repointed.
                                    var position = _allImportTemplates.IndexOf(_selectedTemplate.Template);
                                    if (position >= 0)
                                    {
                                        _allImportTemplates.RemoveAt(position);
                                        _allImportTemplates.Insert(position, restoredTemplate);
                                    }

                                    _visibleImportTemplates[i].Template = restoredTemplate;
                                    restored = true;
                                    break;
                                }
                            }

                            // No original with this id, so the template exists only locally; it is
                            // removed and the previous row is selected. Example: rows A, B, C with
                            // B at position 1 selects A; position 0 selects nothing.
                            if (!restored)
                            {
                                var position = _visibleImportTemplates.IndexOf(_selectedTemplate);
                                _allImportTemplates.Remove(_selectedTemplate.Template);
                                _visibleImportTemplates.Remove(_selectedTemplate);

                                SelectedTemplate = position > 0 ? _visibleImportTemplates[position - 1] : null;
                            }

                            TemplateSelectionChanged();
                            break;
                        }
                    }
                }

                // The company-defaults sub view model is null when nothing is selected, hence the
                // null-conditional call.
                _companyDefaultPatternsViewModel?.DiscardChanges();
            }
        }

        /// <summary>
        ///     Returns the Entity the ViewModel is representing.
        /// </summary>
        /// <returns>
        ///     The Entity the ViewModel is representing.
        /// </returns>
        protected override object GetModel()
        {
            // Null when nothing is selected, otherwise the working template, not its wrapper.
            return (_selectedTemplate != null) ? _selectedTemplate.Template : null;
        }

        /// <summary>
        /// Performs the current cancel/delete action.
        /// </summary>
        protected override ResultInfo DoDelete()
        {
            // With no selection the delete reports success and touches nothing.
            var resultInfo = ResultInfo.ValidResult;

            if (_selectedTemplate != null)
            {
                resultInfo = new ResultInfo(ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, LormeNix.Administration.BusinessEntities.Integration.MgmtScheme>().Delete(_selectedTemplate.Template));

                // HasChanges is cleared even if the delete failed. PostDelete keeps a template whose
                // delete failed in the local lists.
                HasChanges = false;
            }

            return resultInfo;
        }

        /// <summary>
        /// Post Delete operations
        /// </summary>
        /// <param name="resultInfo"> resulting info from delete operation </param>
        protected override void PostDelete(ResultInfo resultInfo)
        {
            // Cleared whatever the result; the local lists below change only on success, so a
            // template whose delete failed stays listed.
            _hasSelectedTemplateChanged = false;
            if (_selectedTemplate != null && !resultInfo.HasError)
            {
                #region Remove Importtemplate from _allFacilities
                if (_allFacilities != null)
                {
                    // Drops the template from each facility's local scheme list so the facilities
                    // match the server after the delete.
                    foreach (Facility f in _allFacilities)
                    {
                        var impress = f.MgmtSchemes.FirstOrDefault(ip => ip.Id == _selectedTemplate.Id);
                        if (impress != null)
                        {
                            f.MgmtSchemes.Remove(impress);
                        }
                    }
                }
                #endregion Remove Importtemplate from _allFacilities

                _allImportTemplates.Remove(_selectedTemplate.Template);
                _visibleImportTemplates.Remove(_selectedTemplate);

                if (_selectedTemplate != null)
                {
                    // The original and the map entry go as well, so a later
                    // InitializeTemplatesView or selection cannot bring the deleted template back.
                    var ori = _originalImportTemplates.FirstOrDefault(ip => ip.Id.Equals(_selectedTemplate.Id));
                    if (ori != null)
                    {
                        _originalImportTemplates.Remove(ori);
                    }

                    _allTemplatesFacilitiesMap.Remove(_selectedTemplate.Id);
                }

                // Reselects whatever the view now has as current after the wrapper was removed.
                TemplateSelectionChanged();
            }

            // The base post-delete step runs whether or not the delete succeeded.
            base.PostDelete(resultInfo);
        }

        /// <summary>
        /// Performs the current save action.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            var resultInfo = ResultInfo.ValidResult;
            if (_selectedTemplate != null)
            {
                // Facility-to-template associations (FacilityScheme rows) are inserted and deleted
                // through this service, separately from the template itself.
                var commonService = new CommonService();
                if (Mode == Mode.AddNew)
                {
                    // New template: it is inserted first, and associations are only written after
                    // that succeeds, since each association carries the template id.
                    resultInfo = new ResultInfo(ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, LormeNix.Administration.BusinessEntities.Integration.MgmtScheme>().Insert(_selectedTemplate.Template));
                    if (!resultInfo.HasError)
                    {
                        // Add new facility associations
                        foreach (DisplayFacilityTemplate dft in _selectedTemplateFacilitiesView)
                        {
                            if (dft.InUse)
                            {
                                var facilitiesId = dft.Facility.Id;

                                var facilityScheme = new FacilityScheme(facilitiesId, dft.Template.Id, false);
                                resultInfo = commonService.Insert(facilityScheme);
                                if (resultInfo.HasError)
                                {
                                    break;
                                }
                            }
                        }

                        // Company defaults are saved once the template insert succeeded; the sub
                        // view model exists because TemplateSelectionChanged creates it for every
                        // selection.
                        _companyDefaultPatternsViewModel.SaveChanges();
                    }
                }
                else if (Mode == Mode.Edit)
                {
                    // Save the current changes for this model
                    resultInfo = new ResultInfo(ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, LormeNix.Administration.BusinessEntities.Integration.MgmtScheme>().Update(_selectedTemplate.Template));
                    if (!resultInfo.HasError)
                    {
                        #region CALCULATE NEW CHANGES
                        //After save, if there was any change like Facility added, get the new FacilityScheme list from DB
                        var newFacilitySchemeList = ManagerBCMapper.Instance.GetManagerBC<FacilitySchemeManagerBC, FacilityScheme>().GetAllItems(typeof(LormeNix.Administration.BusinessEntities.Integration.MgmtScheme), _selectedTemplate.Id).Cast<FacilityScheme>().ToList();

                        if (newFacilitySchemeList != null)
                        {
                            #region Facility REMOVED
                            // Remove Facility Scheme for removed Facility in Edit mode
                            foreach (FacilityScheme fp in newFacilitySchemeList)
                            {
                                foreach (DisplayFacilityTemplate dft in _selectedTemplateFacilitiesView)
                                {
                                    // Remove only removed Facility
                                    if (fp.FacilitiesId == dft.Facility.Id && !dft.InUse)
                                    {
                                        resultInfo = commonService.Delete(fp);

                                        break;
                                    }
                                }
                            }
                            #endregion Facility REMOVED

                            // Inserts run only when the delete step ended without error; a ticked
                            // row with no stored association gets one. Continuing the example, a
                            // newly ticked F3 is inserted and F1 is skipped.
                            if (!resultInfo.HasError)
                            {
                                // Add new facility associations
                                foreach (DisplayFacilityTemplate template in _selectedTemplateFacilitiesView)
                                {
                                    // Add new Facility which got just Checked
                                    if (template.InUse && !newFacilitySchemeList.Any(fp => fp.FacilitiesId == template.Facility.Id))
                                    {
                                        var facilityScheme = new FacilityScheme(template.Facility.Id, template.Template.Id, false);
                                        resultInfo = commonService.Insert(facilityScheme);
                                        if (resultInfo.HasError)
                                        {
                                            break;
                                        }
                                    }
                                }
                                // In edit mode the company defaults are saved only when the delete
                                // step ended without error.
                                _companyDefaultPatternsViewModel.SaveChanges();
                            }
                        }
                        #endregion CALCULATE NEW CHANGES
                    }
                }
            }

            return resultInfo;
        }

        /// <summary>
        ///  The operations to execute after Save is completed.
        /// </summary>
        /// <param name="info"> resulting info from save operation </param>
        protected override void PostSave(ResultInfo info)
        {
            // Local bookkeeping is updated only after a successful save with a selection.
            if (_selectedTemplate != null && !info.HasError)
            {
                HasChanges = false;
                _hasSelectedTemplateChanged = false;

                if (Mode != Mode.None)
                {
                    // Update original to reflect saved changes
                    var ori = _originalImportTemplates.FirstOrDefault(ip => ip.Id == _selectedTemplate.Id);
                    if (ori != null)
                    {
                        _originalImportTemplates.Remove(ori);
                    }

                    _originalImportTemplates.Add(_selectedTemplate.Template.Clone() as MA.Integration.MgmtScheme);

                    // Remove-then-add replaces the entry, or adds it for a new template; the deep
                    // clone keeps the map independent of the rows the user goes on editing.
                    _allTemplatesFacilitiesMap.Remove(_selectedTemplate.Id);
                    _allTemplatesFacilitiesMap.Add(_selectedTemplate.Id, _selectedTemplateDisplayFacilitiesList.DeepCloneList());

                    // Facilities whose row is unticked lose their local copy of the template.
                    foreach (DisplayFacilityTemplate template in _selectedTemplateDisplayFacilitiesList.Where(dft => !dft.InUse))
                    {
                        Facility facility = _allFacilities.FirstOrDefault(f => f.Id == template.Facility.Id);
                        if (facility != null)
                        {
                            MA.Integration.MgmtScheme mgmtScheme = facility.MgmtSchemes.FirstOrDefault(ip => ip.Id == _selectedTemplate.Id);
                            if (mgmtScheme != null)
                            {
                                facility.MgmtSchemes.Remove(mgmtScheme);
                            }
                        }
                    }

                    // Ticked facilities get their copy replaced by a fresh clone, so their local
                    // lists carry the saved name and settings and never hold two copies of it.
                    foreach (DisplayFacilityTemplate template in _selectedTemplateDisplayFacilitiesList.Where(dft => dft.InUse))
                    {
                        Facility facility = _allFacilities.FirstOrDefault(f => f.Id == template.Facility.Id);
                        if (facility != null)
                        {
                            MA.Integration.MgmtScheme remove = facility.MgmtSchemes.FirstOrDefault(ip => ip.Id == _selectedTemplate.Id);
                            if (remove != null)
                            {
                                facility.MgmtSchemes.Remove(remove);
                            }

                            facility.MgmtSchemes.Add(_selectedTemplate.Template.Clone() as MA.Integration.MgmtScheme);
                        }
                    }

                    // A template saved from AddNew now exists, so it is edited from here on;
                    // TemplateSelectionChanged below works out Mode again from the entity cache.
                    Mode = Mode.Edit;

                    // Rebuilt only when activation or the current facility's row changed, since
                    // only those affect the filter.
                    if (_rebuildImportTemplatesDisplay)
                    {
                        InitializeTemplatesView();
                    }

                    TemplateSelectionChanged();
                }
            }
        }

        /// <summary>
        /// Rebuilds the wrappers from the working list, applies the filter, restores the previous
        /// selection by id and reattaches the view's currency handlers.
        /// </summary>
        private void InitializeTemplatesView()
        {
            // Taken before the clear, because clearing the collection can change the view's
            // current item.
            var oriSelected = _selectedTemplate;
            _visibleImportTemplates.Clear();
            foreach (var template in _allImportTemplates)
            {
                // This one fixed pattern id is never listed, whatever the filter.
                if (template.Id == MgmtSchemeManagerBC.TractGroupsImportPatternId)
                {
                    continue;
                }

                // Shows every template when display-all is on; otherwise only active ones that the
                // map marks in use at the current facility.
                if (_isDisplayAllTemplates || (!_isDisplayAllTemplates && template.IsActive && IsImportPatternInUseAtCurrentFacility(template)))
                {
                    // New wrappers are made on every rebuild, each with the rename handler
                    // attached.
                    var trackedTemplate = new DisplayScheme(template);
                    trackedTemplate.PropertyChanged += ImportTemplate_PropertyChanged;

                    _visibleImportTemplates.Add(trackedTemplate);
                }
            }

            // The default view is kept per collection instance, and this collection is reused, so
            // this usually returns the same view object as before.
            ImportTemplatesView = (ListCollectionView)CollectionViewSource.GetDefaultView(_visibleImportTemplates);
            if (oriSelected != null)
            {
                // Looks up the previous selection by id among the new wrappers; when it was
                // filtered out, the view keeps its own current item.
                var sameAsBefore = _visibleImportTemplates.SingleOrDefault(it => it.Id == oriSelected.Id);
                if (sameAsBefore != null)
                {
                    ImportTemplatesView.MoveCurrentTo(sameAsBefore);
                }
            }

            // Remove then add, so each handler is attached exactly once even when the same view
            // object comes back on every rebuild.
            _importTemplatesView.CurrentChanged -= ImportTemplatesView_CurrentChanged;
            _importTemplatesView.CurrentChanging -= ImportTemplatesView_CurrentChanging;
            _importTemplatesView.CurrentChanged += ImportTemplatesView_CurrentChanged;
            _importTemplatesView.CurrentChanging += ImportTemplatesView_CurrentChanging;

            // The request is consumed here whatever triggered the rebuild.
            _rebuildImportTemplatesDisplay = false;
        }

        private void ImportTemplatesView_CurrentChanged(object sender, EventArgs e)
        {
            TemplateSelectionChanged();
        }

        private void ImportTemplatesView_CurrentChanging(object sender, CurrentChangingEventArgs e)
        {
            // When there are pending changes on a real item and CancelChanges returns true, the
            // move is cancelled and the selection stays.
            if (HasChanges && _importTemplatesView.CurrentPosition >= 0 && this.CancelChanges())
            {
                e.Cancel = true;
            }
        }

        private bool IsImportPatternInUseAtCurrentFacility(MA.Integration.MgmtScheme pattern)
        {
            // Reads the map only, so the result reflects loaded or saved usage, not rows ticked
            // since; false when the template has no entry or no row for the current facility.
            if (_allTemplatesFacilitiesMap.ContainsKey(pattern.Id))
            {
                foreach (DisplayFacilityTemplate item in _allTemplatesFacilitiesMap[pattern.Id])
                {
                    if (item.Facility.Id == _currentFacility.Id)
                    {
                        return item.InUse;
                    }
                }
            }

            return false;
        }

        private void NewTemplate()
        {
            // Stops when pending changes exist on a selection and CancelChanges returns true.
            if (HasChanges && _selectedTemplate != null && CancelChanges())
            {
                return;
            }

            MA.Integration.MgmtScheme newTemplate = MgmtSchemeBC.CreateMgmtScheme(SchemeType.IPNameMap);

            // The name is made unique against all working templates, including ones hidden by the
            // filter.
            newTemplate.Name = _businessOrganizationConfigurationService.GenerateUniqueTemplateName(newTemplate.Name, _allImportTemplates);
            _allImportTemplates.Add(newTemplate);

            // Add new template to list of all DisplayScheme
            var displayScheme = new DisplayScheme(newTemplate);
            displayScheme.PropertyChanged += ImportTemplate_PropertyChanged;

            // Added without the filter check, so a new template is visible even when it would
            // otherwise be filtered out.
            _visibleImportTemplates.Add(displayScheme);

            // Set before the move, because selecting a not-yet-stored template puts it in AddNew
            // with HasChanges true, and EditTemplate would otherwise prompt about that.
            _hasSelectedTemplateChanged = true;

            // Moving the view raises CurrentChanged, so TemplateSelectionChanged has selected the
            // new wrapper before EditTemplate opens the dialog.
            _ = _importTemplatesView.MoveCurrentTo(displayScheme);

            EditTemplate();
        }

        private void EditTemplate()
        {
            // Prompts only for pending changes that do not belong to the selected template.
            if (HasChanges && !_hasSelectedTemplateChanged && CancelChanges())
            {
                return;
            }

            if (_selectedTemplate != null)
            {
                // A null dialog result counts as cancelled; the flag passed after the template
                // list tells the dialog whether the template is new.
                var done = _adminDialogService.ShowEditImportTemplateDialog(_selectedTemplate, AllImportTemplates, Mode == Mode.AddNew, _isReportGroupsAvailable, _currentFacility) ?? false;

                if (done)
                {
                    HasChanges = true;
                    _hasSelectedTemplateChanged = true;

                    TemplateSelectionChanged();
                }
                else if (Mode == Mode.AddNew)
                {
                    // Cancelling the dialog for a template that was never stored removes it
                    // entirely.
                    DiscardChanges();

                    // Cleared again because the TemplateSelectionChanged run inside DiscardChanges
                    // sets it to true when the selection it lands on is not in the cache.
                    HasChanges = false;
                }
            }
        }

        private void CopyTemplate()
        {
            // Unlike NewTemplate, this prompts on any pending changes, even with no selection.
            if (HasChanges && CancelChanges())
            {
                return;
            }

            if (_selectedTemplate == null)
            {
                return;
            }

            // Copy Property Template
            MA.Integration.MgmtScheme copiedTemplate = MgmtSchemeBC.CopyMgmtScheme(_selectedTemplate.Template);
            // Generate unique name
            copiedTemplate.Name = _businessOrganizationConfigurationService.GenerateUniqueTemplateName(copiedTemplate.Name, _allImportTemplates);
            _allImportTemplates.Add(copiedTemplate);

            // Add new template to list of all displayschemes
            var displayScheme = new DisplayScheme(copiedTemplate);
            displayScheme.PropertyChanged += ImportTemplate_PropertyChanged;

            _visibleImportTemplates.Add(displayScheme);

            // Add the new copied templates to the map and have it shown in All Customers pane
            var allCompanyList = new EntityCollection<DisplayFacilityTemplate>();

            if (_allTemplatesFacilitiesMap.ContainsKey(_selectedTemplate.Id))
            {
                foreach (DisplayFacilityTemplate dft in _allTemplatesFacilitiesMap[_selectedTemplate.Id])
                {
                    allCompanyList.Add(new DisplayFacilityTemplate(copiedTemplate, dft.Facility, dft.InUse));
                }
            }

            // Because the copy now has a map entry, TemplateSelectionChanged clones these rows
            // instead of building defaults for it.
            _allTemplatesFacilitiesMap.Add(copiedTemplate.Id, allCompanyList);

            _hasSelectedTemplateChanged = true;

            // As in NewTemplate, the move selects the copy in AddNew mode before the dialog opens.
            _ = _importTemplatesView.MoveCurrentTo(displayScheme);

            EditTemplate();
        }

        private void ActivateTemplate()
        {
            if (_selectedTemplate == null)
            {
                return;
            }

            // No template field is changed here; it only marks pending changes and asks PostSave
            // to rebuild the list, since being active is part of the filter.
            HasChanges = true;
            _rebuildImportTemplatesDisplay = true;
        }

        private void DisplayAllTemplates()
        {
            // When CancelChanges returns true the flag is toggled back and the list is not
            // rebuilt; otherwise the list is rebuilt with the flag's current value.
            if (HasChanges && _selectedTemplate != null && CancelChanges())
            {
                IsDisplayAllTemplates = !_isDisplayAllTemplates;

                return;
            }

            InitializeTemplatesView();
        }

        private void TemplateSelectionChanged()
        {
            // Null when the view has no current item, including when the list is empty.
            SelectedTemplate = _importTemplatesView.CurrentItem as DisplayScheme;


            if (_selectedTemplate == null)
            {
                Mode = Mode.None;
                HasChanges = false;
            }
            else
            if (_selectedTemplate.Template == null || EntityCacheFactory.Instance.GetCache<MA.Integration.MgmtScheme>().GetValue(_selectedTemplate.Template.Id) == null)
            {
                Mode = Mode.AddNew;
                HasChanges = true;
            }
            else
            {
                Mode = Mode.Edit;
            }


            // Receives null when nothing is selected.
            _importPatternUCViewModel.Initialize(_selectedTemplate == null ? null : _selectedTemplate.Template, _isReportGroupsAvailable, _currentFacility);

            if (_selectedTemplate == null)
            {
                _selectedTemplateDisplayFacilitiesList.Clear();
            }
            else
            {
                // Known templates get a deep clone of their map rows, so ticking rows leaves the
                // map untouched until PostSave.
                if (_allTemplatesFacilitiesMap.ContainsKey(_selectedTemplate.Id))
                {
                    _selectedTemplateDisplayFacilitiesList.Clear();
                    _selectedTemplateDisplayFacilitiesList.AddRange(_allTemplatesFacilitiesMap[_selectedTemplate.Id].DeepCloneList());
                }
                else
                {
                    _selectedTemplateDisplayFacilitiesList.Clear();
                    // Templates with no map entry get rows from the load-time usage, all unticked
                    // for a new id, then the current facility is ticked. Example: facilities F1
                    // (current) and F2 give F1 ticked and F2 unticked.
                    _selectedTemplateDisplayFacilitiesList.AddRange(BuildListOfFacilitiesByTemplate(_selectedTemplate.Template));

                    var dft = _selectedTemplateDisplayFacilitiesList.FirstOrDefault(f => f.Facility.Id == _currentFacility.Id);
                    if (dft != null)
                    {
                        dft.InUse = true;
                    }
                }
            }

            // The rows view is fetched again on every selection change.
            SelectedTemplateFacilitiesView = (ListCollectionView)CollectionViewSource.GetDefaultView(_selectedTemplateDisplayFacilitiesList);

            // A new company-defaults sub view model is created on each selection change, and null
            // when nothing is selected.
            CompanyDefaultPatternsViewModel = _selectedTemplate == null ? null : new CompanyDefaultImportPatternsListViewModel(_selectedTemplate.Template, _controller);
        }

        private void TemplateInUseChanged(DisplayFacilityTemplate parameter)
        {
            // Any ticked or unticked facility row counts as a pending change.
            HasChanges = true;

            // Only the current facility's row decides whether a template passes the filter, so
            // only that row, and only while the list is filtered, asks for a rebuild on save.
            if (_isDisplayAllTemplates == false && parameter.Facility.Id == _currentFacility.Id)
            {
                _rebuildImportTemplatesDisplay = true;
            }
        }

        private EntityCollection<DisplayFacilityTemplate> BuildListOfFacilitiesByTemplate(MA.Integration.MgmtScheme template)
        {
            var displayFacilityList = new EntityCollection<DisplayFacilityTemplate>();
            // One row per loaded facility in load order; InUse comes from the usage map filled by
            // Refresh, not from later edits.
            foreach (Facility fcl in _allFacilities)
            {
                var resultInUse = _originalTemplatesInUseAtFacilityMap[fcl.Id].Exists(id => id == template.Id);
                displayFacilityList.Add(new DisplayFacilityTemplate(template, fcl, resultInUse));
            }

            return displayFacilityList;
        }

        private void ImportTemplate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only renames matter here; other property changes on the wrapper are ignored.
            if (e.PropertyName == nameof(DisplayScheme.Name))
            {
                HasChanges = true;
                _hasSelectedTemplateChanged = true;

                OnPropertyChanged(() => FacilityListTitle);
                OnPropertyChanged(() => CustomerDefaultsTitle);

                if (_selectedTemplate != null)
                {
                    // Keeps the name shown by the pattern sub view model in step with the renamed
                    // wrapper.
                    _importPatternUCViewModel.ImportPatternName = _selectedTemplate.Name;
                }

                // The pending edit is committed first, because a ListCollectionView refuses
                // Refresh while an edit is open; the refresh then shows the new name.
                _importTemplatesView.CommitEdit();
                _importTemplatesView.Refresh();
            }
        }

        #endregion
    }
}
