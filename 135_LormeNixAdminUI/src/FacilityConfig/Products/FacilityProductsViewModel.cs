/*
 * Lets an administrator create, copy, edit, activate and delete process-type MgmtScheme records,
 * and set for each active facility whether a scheme is in use there and whether it is that
 * facility's default. Refresh loads the saved schemes and facilities into original copies, a
 * per-template map of facility rows, and a working list that edits touch; the visible list is
 * filtered from the working list. Selecting a template copies its facility rows from the map and
 * passes them, with the scheme, to EditProductsTemplateViewModel, whose DataChangedEvent feeds
 * edits back here. DoSave writes the scheme, then its FacilityScheme links, then default flags,
 * and PostSave folds the saved state back into the originals, the map and the cached facilities.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessLogic.Integration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.Resources;
using LormeNix.Admin.UI.ViewModel;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Infrastructure.UI.Services;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Admin.UI.Services;

namespace LormeNix.Admin.UI.FacilityConfig.Products
{
	public class FacilityProductsViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable, ICleanupable
	{
		#region Private Member Variables
		private readonly IEventAggregator _eventAggregator;

		private readonly AdminLockingInfo _lockingInfo;

		private readonly ICommonService _commonService;
		private readonly SystemConfigurationService _systemConfigurationService;
		private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;

		private readonly IAdminController _controller;

		private readonly EditProductsTemplateViewModel _editProductsTemplateViewModel;

        private readonly Facility _currentFacility;

        // A lookup of facilities to products templates
        private readonly Dictionary<Guid, EntityCollection<DisplayFacilityTemplate>> _allTemplatesFacilitiesMap = new Dictionary<Guid, EntityCollection<DisplayFacilityTemplate>>();

        // A map of the original templates that were in use at this facility. This is needed for the _allTemplatesFacilitiesMap 
        // to determine if the templates that were originally in use have changed
        private readonly Dictionary<Guid, List<Guid>> _originalTemplatesInUseAtFacilityMap = new Dictionary<Guid, List<Guid>>();

		// List of all facilities in the database, updated on refresh
        private readonly IList<Facility> _allFacilities = new List<Facility>();

		// List of all process patterns in the database, updated on refresh
		private readonly EntityCollection<MgmtScheme> _allProductsTemplates = new EntityCollection<MgmtScheme>();

        // Copy of original process patterns list
        private readonly EntityCollection<MgmtScheme> _originalProductsTemplates = new EntityCollection<MgmtScheme>();

		// Stores the collection of ProductsTemplates based on the filtering
		private readonly ObservableCollection<DisplayScheme> _productTemplates = new ObservableCollection<DisplayScheme>();
			
		// Stores a list of all facilities and the status of the selected product template for each
        private readonly EntityCollection<DisplayFacilityTemplate> _selectedTemplateDisplayFacilities = new EntityCollection<DisplayFacilityTemplate>();

		private readonly DelegateCommand _newTemplateCommand;
		private readonly DelegateCommand _copyTemplateCommand;
		private readonly DelegateCommand<DisplayScheme> _activateTemplateCommand;
		private readonly DelegateCommand _displayAllTemplatesCommand;
		private readonly DelegateCommand<DisplayFacilityTemplate> _templateInUseCommand;
		
		/// <summary>
		/// The wrapper shown as selected; its Template is what GetModel, DoDelete and DoSave act
		/// on.
		/// </summary>
		private DisplayScheme _selectedTemplate;
		/// <summary>
		/// The selection held before the latest change. The SelectedTemplate setter restores it
		/// when a switch is abandoned, and DiscardChanges returns to it when an unsaved new
		/// template is dropped.
		/// </summary>
		private DisplayScheme _previouslySelectedTemplate;
		/// <summary>
		/// The current facility's row within _selectedTemplateDisplayFacilities, or null when that
		/// facility is not among the active facilities. OnDataChanged writes the editor's default
		/// flag into it, and DoSave later reads it from there.
		/// </summary>
		private DisplayFacilityTemplate _displayFacilityTemplate;
		private bool _isDisplayAllTemplates;
		/// <summary>
		/// Set when an active or in-use change could move a template into or out of the filtered
		/// list. PostSave rebuilds the list only after a save, and InitializeTemplatesView clears
		/// the flag.
		/// </summary>
		private bool _rebuildProductTemplatesDisplay;
		#endregion

		public FacilityProductsViewModel(IEventAggregator eventAggregator,
            ICommonService commonService,
            BusinessOrganizationConfigurationService businessOrganizationConfigurationService, SystemConfigurationService systemConfigurationService,
			IAdminController controller, EditProductsTemplateViewModel editProductsTemplateViewModel,
			SavableViewModelDependencies dependencies) :
			base(dependencies)
		{
            _controller = controller;

            _eventAggregator = eventAggregator;

            _commonService = commonService;
	        _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
	        _systemConfigurationService = systemConfigurationService;
            // A copy of the controller's current organization. Its Id picks out this facility's
            // row among the facility rows and drives the filter that shows only templates in use
            // here.
            _currentFacility = _controller.CurrentOrganization.Clone() as Facility;

			_editProductsTemplateViewModel = editProductsTemplateViewModel;

            // New templates start as empty process-type schemes. CreateDisplayTemplate then gives
            // them a unique name and selects them.
            _newTemplateCommand = new DelegateCommand(() => CreateDisplayTemplate(MgmtSchemeBC.CreateMgmtScheme(SchemeType.Process)));
			// Copy is enabled only while a template is selected. The SelectedTemplate setter
			// raises RaiseCanExecuteChanged so the button follows the selection.
			_copyTemplateCommand = new DelegateCommand(() => CreateDisplayTemplate(MgmtSchemeBC.CopyMgmtScheme(_selectedTemplate.Template)), () => _selectedTemplate != null);
			_activateTemplateCommand = new DelegateCommand<DisplayScheme>(ActivateTemplate);
			_displayAllTemplatesCommand = new DelegateCommand(DisplayAllTemplates);
			_templateInUseCommand = new DelegateCommand<DisplayFacilityTemplate>(TemplateInUseChanged);

			// This Prism subscription runs on the publisher thread. keepSubscriberReferenceAlive
			// is false, so the aggregator holds only a weak reference. The filter passes only
			// events sent by this view model's own editor, so other editors never mark this screen
			// dirty.
			_eventAggregator.GetEvent<DataChangedEvent>().Subscribe(OnDataChanged, ThreadOption.PublisherThread, false, args => _editProductsTemplateViewModel == args.Sender);

			// Setting this id for the sake of the AdminLockManager
			_lockingInfo = new AdminLockingInfo(AdminLockingInfo.ProductsLockingId, _currentFacility);
		}

		#region Public Methods and Properties
		
		public AdminLockingInfo LockingInfo
		{
			get { return _lockingInfo; }
		}

		public EditProductsTemplateViewModel EditProductsTemplateViewModel
		{
			get { return _editProductsTemplateViewModel; }
		}

		public DisplayScheme SelectedTemplate
		{
			get { return _selectedTemplate; }
			set
			{
				if (value != _selectedTemplate)
				{
                   // When CancelChanges returns true the switch is abandoned. The new value is
                   // still assigned and announced, then a dispatcher call at ApplicationIdle puts
                   // the old one back and announces again, so the bound selector returns to the
                   // old item after the current selection change has been handled. No facility
                   // rows or editor work happen on this path.
                   if (CancelChanges())
                {
				        _previouslySelectedTemplate = _selectedTemplate;
				        _selectedTemplate = value;
				        OnPropertyChanged(() => SelectedTemplate);
						Dispatcher.CurrentDispatcher.BeginInvoke((Action) delegate
						                                                  {
						                                                  	_selectedTemplate = _previouslySelectedTemplate;
						                                                  	OnPropertyChanged(() => SelectedTemplate);
						                                                  }, DispatcherPriority.ApplicationIdle);
						return;
					}

					// On an accepted switch, the outgoing template is remembered first. Facility
					// rows, the title and the Copy command are refreshed only when SetObject
					// reports a real change.
					_previouslySelectedTemplate = _selectedTemplate;
					if (SetObject(ref _selectedTemplate, value, "SelectedTemplate"))
					{
						OnPropertyChanged(() => FacilityListTitle);
						TemplateSelectionChanged();
						_copyTemplateCommand.RaiseCanExecuteChanged();
					}
				}
			}
		}

		public ObservableCollection<DisplayScheme> ProductTemplates
		{
			get { return _productTemplates; }
		}

        public EntityCollection<DisplayFacilityTemplate> SelectedTemplateDisplayFacilities
		{
            get { return _selectedTemplateDisplayFacilities; }
		}

		public bool IsDisplayAllTemplates
		{
			get { return _isDisplayAllTemplates; }
			set { Set(ref _isDisplayAllTemplates, value); }
		}

		public string FacilityListTitle
		{
			// With no selection, the title is formatted with an empty name.
			get { return string.Format(Resource.Facility_ImportTemplates_FacilityListTitle, _selectedTemplate == null ? "" : _selectedTemplate.Name); }
		}
		
		#region Commands
		public ICommand NewTemplateCommand
		{
			get { return _newTemplateCommand; }
		}

		public ICommand CopyTemplateCommand
		{
			get { return _copyTemplateCommand; }
		}

		public ICommand ActivateTemplateCommand
		{
			get { return _activateTemplateCommand; }
		}

		public ICommand DisplayAllTemplatesCommand
		{
			get { return _displayAllTemplatesCommand; }
		}

		public ICommand TemplateInUseCommand
		{
			get { return _templateInUseCommand; }
		}
		#endregion

		/// <summary>
		/// Reports exactly two entity types, Facility and MgmtScheme, building a new array on every
		/// get.
		/// </summary>
		public Type[] EntityTypes
		{
			get
			{
				var types = new List<Type>();

				types.Add(typeof(Facility));
				types.Add(typeof(MgmtScheme));

				return types.ToArray();
			}
		}

		public bool InclusiveIndication
		{
			get { return true; }
		}

		/// <summary>
		/// Declared with new, so it hides the base Cleanup, and a call through a base-class
		/// reference runs the base version instead. Because ICleanupable is listed again on this
		/// class, the interface maps to this method. Only the editor view model is cleaned up here.
		/// </summary>
		public new void Cleanup()
		{
			EditProductsTemplateViewModel.Cleanup();
		}

		/// <summary>
		/// Rebuilds all cached state from the database in a fixed order. Facilities and their
		/// original process-scheme ids come first, because BuildListOfFacilitiesByTemplate indexes
		/// _originalTemplatesInUseAtFacilityMap by every facility id. The per-template rows come
		/// next, because InitializeTemplatesView filters through
		/// IsProductPatternInUseAtCurrentFacility, which reads that map.
		/// </summary>
		public void Refresh()
		{
			_originalProductsTemplates.Clear();
            // Saved templates sorted by name. This list stands for the saved state that
            // DiscardChanges restores from and PostSave updates.
            _originalProductsTemplates.AddRange(
                ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>()
                    .GetAllSchemesByType(SchemeType.Process).OrderBy(x => x.Name));

			_allFacilities.Clear();
			_originalTemplatesInUseAtFacilityMap.Clear();
			foreach (var facility in ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetActiveFacilities(true))
			{
				_allFacilities.Add(facility);
			}

			// Build a map of the process patterns in use at each facility
			// This is needed so when a facility's list of pattens changes, we can tell if the product template that changed was
			// in use originally and needs removed
			foreach (var facility in _allFacilities)
			{
				var processTemplateIdsInUse = new List<Guid>();
				// Only process-type schemes count; a facility's other schemes are left out of its
				// in-use list.
				foreach (var processTemplate in facility.MgmtSchemes.Where(ms => ms.SchemeType == SchemeType.Process))
				{
					processTemplateIdsInUse.Add(processTemplate.Id);
				}

			    // Indexer assignment, so a facility id returned twice keeps its last list instead
			    // of throwing.
			    _originalTemplatesInUseAtFacilityMap[facility.Id] = processTemplateIdsInUse;
			}

			_allTemplatesFacilitiesMap.Clear();
            foreach (var pattern in _originalProductsTemplates)
			{
                // Dictionary.Add throws if two saved schemes share an Id.
                _allTemplatesFacilitiesMap.Add(pattern.Id, BuildListOfFacilitiesByTemplate(pattern));
			}

			_allProductsTemplates.Clear();
			// Editing works on the list produced by DeepCloneList, not on
			// _originalProductsTemplates, which DiscardChanges reads back from.
			_allProductsTemplates.AddRange(_originalProductsTemplates.DeepCloneList());
			// The selection is not cleared here, so an existing selection is kept; only an empty
			// selection falls back to the first visible template.
			InitializeTemplatesView();

			var modelsToGet = new List<BaseEntity>();
			modelsToGet.AddRange(_allProductsTemplates);

			_controller.RefreshModels(modelsToGet, this);
		}

		/// <summary>
		/// Reverts only the selected template, and only in AddNew or Edit mode. With no selection,
		/// or in any other mode, nothing changes.
		/// </summary>
		public override void DiscardChanges()
		{
			if (_selectedTemplate == null)
			{
				return;
			}

			// An unsaved new template is dropped from the working and visible lists. The previous
			// selection comes back by writing the field directly, which skips the setter's
			// CancelChanges check. TemplateSelectionChanged then rebuilds the rows for it, or just
			// clears them if there was none.
			if (Mode == Mode.AddNew)
			{
				_allProductsTemplates.Remove(_selectedTemplate.Template);
				var dpp = _selectedTemplate;
				_selectedTemplate = _previouslySelectedTemplate;
                OnPropertyChanged(() => SelectedTemplate);
                _productTemplates.Remove(dpp);
				TemplateSelectionChanged();
				OnPropertyChanged(() => FacilityListTitle);
			}
            else if (Mode == Mode.Edit)
            {
                // In Edit mode, the saved copy with the same Id is deep-copied into a fresh
                // MgmtScheme and swapped into both the working list and the visible wrapper, so
                // the next edit starts from the saved values. If no saved copy has that Id,
                // nothing is swapped.
                var cache = EntityCacheFactory.Instance.GetCache<MgmtScheme>();
                for (var i = 0; i < _productTemplates.Count; ++i)
                {
                    if (_productTemplates[i].Id == _selectedTemplate.Id)
                    {
                        for (var j = 0; j < _originalProductsTemplates.Count; j++)
                        {
                            if (_originalProductsTemplates[j].Id == _selectedTemplate.Id)
                            {
                                var template = new MgmtScheme();
                                ManagerBCHelper.DeepCopy(_originalProductsTemplates[j], template, cache);
                                for (var k = 0; k < _allProductsTemplates.Count; k++)
                                {
                                    if (_allProductsTemplates[k].Id == _selectedTemplate.Id)
                                    {
                                        _allProductsTemplates[k] = template;
                                        break;
                                    }
                                }
                                _productTemplates[i].Template = template;
                                break;
                            }
                        }
                        break;
                    }
                }

                // Facility rows are rebuilt from _allTemplatesFacilitiesMap, which only PostSave
                // changes, so unsaved in-use and default edits are dropped as well.
                TemplateSelectionChanged();
            }
		}

		#endregion

		#region Protected Methods
		protected override object GetModel()
		{
			return _selectedTemplate != null ? _selectedTemplate.Template : null;
		}

		/// <summary>
		/// With no selection, this reports success without deleting anything.
		/// </summary>
		protected override ResultInfo DoDelete()
		{
			var ret = ResultInfo.ValidResult;

			if (_selectedTemplate != null)
			{
				ret = new ResultInfo(ManagerBCMapper.Instance
					.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>().Delete(_selectedTemplate.Template));
			}

			return ret;
		}

		protected override void PostDelete(ResultInfo resultInfo)
		{
			base.PostDelete(resultInfo);

			// Runs only after a successful delete of a selected template. Its id is purged from
			// every cached facility, every template list and the map, so a later selection or
			// discard cannot bring it back.
			if (_selectedTemplate != null && !resultInfo.HasError)
			{
				// Remove product Pattern from facilities if necessary,
				// need to do this because the cache that we store facilities in needs to reflect the fact that the process pattern was deleted too when
				// we change selection locations (DiscardChanges() -> TemplateSelctionChanged())
                if (_allFacilities != null)
                {
                    foreach (var facility in _allFacilities)
                    {
                        var itemToRemove = facility.MgmtSchemes.FirstOrDefault(ip => ip.Id == _selectedTemplate.Id);
                        if (itemToRemove != null)
                        {
                            facility.MgmtSchemes.Remove(itemToRemove);
                        }
                    }
                }

                //identifying next Product to highlight after delete. 
                var productTemplateIndex = _productTemplates.IndexOf(_selectedTemplate);
				_allProductsTemplates.Remove(_selectedTemplate.Template);
                EditProductsTemplateViewModel.AllProductsTemplates.Remove(_selectedTemplate.Template);
                _productTemplates.Remove(_selectedTemplate);

                if (_selectedTemplate != null)
                {
                    var itemToRemove = _originalProductsTemplates.FirstOrDefault(ip => ip.Id.Equals(_selectedTemplate.Id));
				    if (itemToRemove != null)
				    {
                        _originalProductsTemplates.Remove(itemToRemove);
				    }

                    _allTemplatesFacilitiesMap.Remove(_selectedTemplate.Id);
                }

                // With nothing left, the selection is cleared, the editor is initialized with no
                // template, and the facility rows are emptied.
                if (_productTemplates.Count == 0)
                {
                    SelectedTemplate = null;
                    EditProductsTemplateViewModel.Initialize(null, _allProductsTemplates, null, false);
                    _selectedTemplateDisplayFacilities.Clear();
                }
                else
                {
                    if(productTemplateIndex <= 0)
                        SelectedTemplate = _productTemplates.FirstOrDefault();
                    else if (_productTemplates.Count > productTemplateIndex-1)
                        SelectedTemplate = _productTemplates[productTemplateIndex-1];
                }
			}
		}

		protected override ResultInfo DoSave()
		{
			var ret = ResultInfo.ValidResult;

            var validateErrors = EditProductsTemplateViewModel != null ? EditProductsTemplateViewModel.Validate() : null;
			// Validation errors from the editor stop the save before anything is written and are
			// returned as the result.
			if (validateErrors != null && validateErrors.Any())
			{
				return new ResultInfo(validateErrors);
			}
		
			if (_selectedTemplate != null)
			{
				var service = new CommonService();
				if (Mode == Mode.AddNew)
				{
					ret = AddProductTemplate(service);
				}
				else if (Mode == Mode.Edit)
				{
					ret = UpdateProductTemplate(service);
				}

				// Runs whenever the scheme step did not fail. This includes the case where Mode is
				// neither AddNew nor Edit and ret is still the valid result.
				if (!ret.HasError)
				{
					// Need to loop through the collections because these changes are for a different scheme
					ret = UpdateFacilitySchemes(service);
				}
			}

			return ret;
		}

		protected override void PostSave(ResultInfo info)
		{
            // Only a successful save with a selection updates cached state, and only outside View
            // mode does it become the new baseline.
            if (_selectedTemplate != null && !info.HasError)
            {
                HasChanges = false;
                if (Mode != Mode.View)
                {
				    // The saved copy is replaced by a Clone of the saved template and appended at
				    // the end, so name order holds only until the next Refresh.
				    var originalTemplate = _originalProductsTemplates.FirstOrDefault(ip => ip.Id == _selectedTemplate.Id);
				    if (originalTemplate != null)
				    {
					_originalProductsTemplates.Remove(originalTemplate);
				    }
				    _originalProductsTemplates.Add((MgmtScheme)_selectedTemplate.Template.Clone());

                	_allTemplatesFacilitiesMap.Remove(_selectedTemplate.Id);
                	// The map takes a DeepCloneList of the rows just saved, so later selections
                	// copy from saved values.
                	_allTemplatesFacilitiesMap.Add(_selectedTemplate.Id, _selectedTemplateDisplayFacilities.DeepCloneList());

                	// Cached facilities are brought in line with the saved rows. The template is
                	// taken off facilities no longer using it, and on facilities using it any old
                	// copy is replaced by a fresh Clone, so each in-use facility holds one copy.
                	foreach (var template in _selectedTemplateDisplayFacilities.Where(dft => !dft.InUse))
                    {
                        var facility = _allFacilities.FirstOrDefault(f => f.Id == template.Facility.Id);
                        if (facility != null)
                        {
                            var itemToRemove = facility.MgmtSchemes.FirstOrDefault(ip => ip.Id == _selectedTemplate.Id);
                            if (itemToRemove != null)
                            {
                                facility.MgmtSchemes.Remove(itemToRemove);
                            }
                        }
                    }

                    foreach (var template in _selectedTemplateDisplayFacilities.Where(dft => dft.InUse))
                    {
                        var facility = _allFacilities.FirstOrDefault(f => f.Id == template.Facility.Id);
                        if (facility != null)
                        {
                            var itemToRemove = facility.MgmtSchemes.FirstOrDefault(ip => ip.Id == _selectedTemplate.Id);
                            if (itemToRemove != null)
                            {
                                facility.MgmtSchemes.Remove(itemToRemove);
                            }
                            facility.MgmtSchemes.Add((MgmtScheme) _selectedTemplate.Template.Clone());
                        }
                    }
                
                	// After a save the scheme exists, so the next save updates it instead of
                	// inserting it again.
                	Mode = Mode.Edit;
					// If we need to rebuild the list on save (mainly for IsActive and InUse changes that would affect the process pattern list, 
					// we do it here because at this point things have been saved
					if (_rebuildProductTemplatesDisplay)
					{
						// The rebuild waits until here because the filter reads the map, which was
						// just updated above.
						InitializeTemplatesView();
					}
				}
            }
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Rebuilds the visible list with new DisplayScheme wrappers each time. A template shows
		/// when display-all is on; otherwise it shows only when it is active and in use at the
		/// current facility. For example, an active template unchecked for this facility disappears
		/// from the filtered list after the rebuild.
		/// </summary>
		private void InitializeTemplatesView()
		{
			_productTemplates.Clear();
            foreach (var template in _allProductsTemplates)
			{
                if (IsDisplayAllTemplates || !IsDisplayAllTemplates && template.IsActive && IsProductPatternInUseAtCurrentFacility(template))
				{
					var displayScheme = new DisplayScheme(template);
					// Each wrapper is wired so that renaming it in the list marks the screen
					// dirty.
					displayScheme.PropertyChanged += ProductTemplate_PropertyChanged;
					_productTemplates.Add(displayScheme);
				}
			}

			// Default to just first template if one exists
			// Matching the process template list fix.  The reason this works is because SelectedTemplate gets cleared out as soon as we transfer to another tab. 
			if (_selectedTemplate == null && _productTemplates.Any())
			{
				SelectedTemplate = _productTemplates[0];
			}

			// Rebuild process template view variable to false after it is built
			_rebuildProductTemplatesDisplay = false;
		}

		/// <summary>
		///     Verifies to see if the selected template is in use at the currently logged on facility
		/// </summary>
        private bool IsProductPatternInUseAtCurrentFacility(MgmtScheme pattern)
		{
			// If template is used by current facility then it is in use
            if (_allTemplatesFacilitiesMap.ContainsKey(pattern.Id))
			{
                // Returns false for a template with no map entry, such as one created since
                // Refresh and not yet saved. It also returns false when the current facility has
                // no row because it is not among the active facilities.
                foreach (var template in _allTemplatesFacilitiesMap[pattern.Id])
				{
					if (template.Facility.Id == _currentFacility.Id)
					{
						return template.InUse;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Inserts the scheme, then one FacilityScheme link per in-use row, carrying that row's
		/// default flag. The first failing insert stops the loop and is returned; links already
		/// inserted are not removed here.
		/// </summary>
		private ResultInfo AddProductTemplate(CommonService service)
		{
		    ResultInfo resultInfo = new ResultInfo(ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>().Insert(_selectedTemplate.Template));

		    if (!resultInfo.HasError)
		    {
                foreach (var displayFacility in this._selectedTemplateDisplayFacilities)
                {
                    if (displayFacility.InUse)
                    {
                        FacilityScheme facilityScheme = new FacilityScheme(
                            displayFacility.Facility.Id, displayFacility.Template.Id,
                            displayFacility.IsDefault);
                        resultInfo = service.Insert(facilityScheme);

                        if (resultInfo.HasError)
                        {
                            break;
                        }
                    }
                }
            }

            return resultInfo;
		}

		/// <summary>
		/// Updates the scheme, then reconciles its links with the rows. Example: links exist for
		/// facilities A and B, and the rows say A in use, B not, C in use. B's link is deleted, C's
		/// is inserted, and A's is left as is. Default changes on existing links are left to
		/// UpdateFacilitySchemes.
		/// </summary>
		private ResultInfo UpdateProductTemplate(CommonService service)
		{
		    ResultInfo resultInfo = new ResultInfo(
		        ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>().Update(
		            _selectedTemplate.Template));

		    if (!resultInfo.HasError)
		    {
		        List<FacilityScheme> facilitySchemes =
		            ManagerBCMapper.Instance.GetManagerBC<FacilitySchemeManagerBC, FacilityScheme>().GetAllItems(
		                typeof (MgmtScheme), this._selectedTemplate.Id).Cast<FacilityScheme>().ToList();

		        if (facilitySchemes != null)
		        {
		            // Deletes links for facilities now marked not in use; the first failing
		            // delete stops the loop and the inserts below.
		            foreach (var facilityScheme in facilitySchemes)
		            {
		                foreach (var displayFacility in this._selectedTemplateDisplayFacilities)
		                {
		                    if (facilityScheme.FacilitiesId == displayFacility.Facility.Id && !displayFacility.InUse)
		                    {
		                        resultInfo = service.Delete(facilityScheme);
		                        break;
		                    }
		                }

		                if (resultInfo.HasError)
		                {
		                    break;
		                }
		            }

		            if (!resultInfo.HasError)
		            {
		                foreach (var displayFacility in this._selectedTemplateDisplayFacilities)
		                {
		                    // Only facilities with no link of any kind to this template get a new
		                    // one.
		                    if (displayFacility.InUse &&
		                        !facilitySchemes.Any(fp => fp.FacilitiesId == displayFacility.Facility.Id))
		                    {
		                        FacilityScheme facilityScheme = new FacilityScheme(
		                            displayFacility.Facility.Id, displayFacility.Template.Id,
		                            displayFacility.IsDefault);
		                        resultInfo = service.Insert(facilityScheme);

		                        if (resultInfo.HasError)
		                        {
		                            break;
		                        }
		                    }
		                }
		            }
		        }
		    }

		    return resultInfo;
		}

		/// <summary>
		/// Runs for every facility row, in use or not, against that facility's current links, so
		/// the facility's default moves when this template's default flag or in-use state changes.
		/// Only schemes whose ids are keys of _allTemplatesFacilitiesMap count, so other scheme
		/// types at the facility are never touched.
		/// </summary>
		private ResultInfo UpdateFacilitySchemes(CommonService service)
		{
			var ret = ResultInfo.ValidResult;

			foreach (var template in _selectedTemplateDisplayFacilities)
			{
			    var existingFacilitySchemes = new EntityCollection<FacilityScheme>();
			    ManagerBCMapper.Instance.GetManagerBC<FacilitySchemeManagerBC, FacilityScheme>().GetByParent(template.Facility, existingFacilitySchemes);
				existingFacilitySchemes = existingFacilitySchemes.DeepCloneList();

				// This template's own link, if the facility still has one. A row not in use has
				// none after UpdateProductTemplate deleted it.
				var facilityScheme = existingFacilitySchemes.FirstOrDefault(fs => fs.MgmtSchemesId == template.Template.Id);
				// Updated template whose default status is changing
				if (facilityScheme != null && facilityScheme.IsDefault != template.IsDefault)
				{
					// A failed update stops the loop at once.
					ret = UpdateFacilityScheme(facilityScheme, template.IsDefault, service);
					if (ret.HasError)
					{
						break;
					}
				}

                // If the template is default for this facility then we need to make sure all other templates are set
                // to not be the default
                if (template.IsDefault)
                {
                    // Only the first other default process link found is cleared.
                    facilityScheme = existingFacilitySchemes.FirstOrDefault(fs => fs.IsDefault && _allTemplatesFacilitiesMap.ContainsKey(fs.MgmtSchemesId) && fs.MgmtSchemesId != template.Template.Id);
					if (facilityScheme != null)
					{
						ret = UpdateFacilityScheme(facilityScheme, false, service);
					}
                }

                // If there are other product templates in use at this facility then we want to make one of those to be 
                // the default template because we just removed it from being it
                else if (!existingFacilitySchemes.Any(fs => fs.IsDefault && _allTemplatesFacilitiesMap.ContainsKey(fs.MgmtSchemesId)))
                {
                    // Example: a facility had P1 as its default and P2 in use. P1 is unchecked
                    // there, so its link is gone and no process link is default. P2, the first
                    // other process link, becomes the default.
                    facilityScheme = existingFacilitySchemes.FirstOrDefault(fs => _allTemplatesFacilitiesMap.ContainsKey(fs.MgmtSchemesId) && fs.MgmtSchemesId != template.Template.Id);
                    if (facilityScheme != null)
                    {
                        ret = UpdateFacilityScheme(facilityScheme, true, service);
                    }
                }

			    // A failure in either default adjustment ends the loop here; earlier updates stay
			    // in place.
			    if (ret.HasError)
			    {
                    break;
			    }
			}

			return ret;
		}

		/// <summary>
		/// Callers pass only links whose scheme id is a key of _allTemplatesFacilitiesMap;
		/// otherwise the indexer throws KeyNotFoundException. The cached row is updated too, so
		/// later default checks and selections see the new flag before any Refresh.
		/// </summary>
		private ResultInfo UpdateFacilityScheme(FacilityScheme facilityScheme, bool isDefault, CommonService service)
		{
            var displayTemplate = _allTemplatesFacilitiesMap[facilityScheme.MgmtSchemesId].FirstOrDefault(ft => ft.Facility.Id == facilityScheme.FacilitiesId);
			if (displayTemplate != null)
			{
				displayTemplate.IsDefault = isDefault;
			}
			facilityScheme.IsDefault = isDefault;

			return service.Update(facilityScheme);
		}

		private void CreateDisplayTemplate(MgmtScheme newTemplate)
		{
			// When CancelChanges returns true, the new or copied scheme is discarded before it is
			// added anywhere.
			if (CancelChanges())
			{
				return;
			}

			// The name is made unique against the working list, which also holds unsaved and
			// filtered-out templates.
			newTemplate.Name = _businessOrganizationConfigurationService.GenerateUniqueTemplateName(newTemplate.Name,_allProductsTemplates);

			_allProductsTemplates.Add(newTemplate);
			var dpp = new DisplayScheme(newTemplate);
			dpp.PropertyChanged += ProductTemplate_PropertyChanged;
			_productTemplates.Add(dpp);
			// Mode is set before selecting. TemplateSelectionChanged then sets it again from the
			// entity cache, where an unsaved scheme is absent, which gives AddNew.
			Mode = Mode.AddNew;
			SelectedTemplate = dpp;
			// Marked dirty last, after selection has run, so the unsaved template counts as a
			// pending change.
			HasChanges = true;
		}

		private void ActivateTemplate(DisplayScheme displayScheme)
		{
			if (displayScheme == null)
			{
				return;
			}

			// If changes are pending and CancelChanges returns true, IsActive is flipped back and
			// nothing else happens.
			if (HasChanges && _selectedTemplate != null && CancelChanges())
			{
				displayScheme.IsActive = !displayScheme.IsActive;
				return;
			}

			// Deactivating clears InUse on every row of the selected template's facility list, so
			// saving removes those links.
			if (!displayScheme.IsActive)
			{
				// Turn off all associations to facilities if the template is being de-activated
				foreach (var template in _selectedTemplateDisplayFacilities)
				{
					template.InUse = false;
				}
			}
			// Set here because ProductTemplate_PropertyChanged ignores IsActive changes.
			HasChanges = true;

			// Can not just change visibility because of how the active flag can change to true/false, therefore templates will need rebuilt after save
			_rebuildProductTemplatesDisplay = true;
		}

		private void DisplayAllTemplates()
		{
			// If changes are pending and CancelChanges returns true, the flag is flipped back and
			// the list left as it was. Otherwise the list is rebuilt for the current flag.
			if (HasChanges && _selectedTemplate != null && CancelChanges())
			{
				IsDisplayAllTemplates = !IsDisplayAllTemplates;
				return;
			}

			InitializeTemplatesView();
		}

		/// <summary>
		/// Loads the facility rows and the editor for the current selection. A template found in
		/// the map gets a DeepCloneList of its rows, so edits stay out of the map until PostSave.
		/// One not in the map, such as a new or copied one, gets rows built from the database, with
		/// the current facility marked in use. It is also marked default when the map is empty,
		/// meaning no saved process template existed at Refresh, and the editor is then told to
		/// update existing process parameters. With no selection, the rows are just cleared.
		/// </summary>
		private void TemplateSelectionChanged()
		{
            _displayFacilityTemplate = null;
	
            bool updateExistingProcessParameters = false;
			// Initialize the selected templates list
			_selectedTemplateDisplayFacilities.Clear();
			if (_selectedTemplate != null)
			{
                if (_allTemplatesFacilitiesMap.ContainsKey(_selectedTemplate.Id))
				{
                    _selectedTemplateDisplayFacilities.AddRange(_allTemplatesFacilitiesMap[_selectedTemplate.Id].DeepCloneList());
                    _displayFacilityTemplate = _selectedTemplateDisplayFacilities.FirstOrDefault(dft => dft.Facility.Id == _currentFacility.Id);
				}
				else
				{
					updateExistingProcessParameters = true;
                    _selectedTemplateDisplayFacilities.AddRange(BuildListOfFacilitiesByTemplate(_selectedTemplate.Template));
                    _displayFacilityTemplate = _selectedTemplateDisplayFacilities.FirstOrDefault(dft => dft.Facility.Id == _currentFacility.Id);
                    if (_displayFacilityTemplate != null)
                    {
                        _displayFacilityTemplate.InUse = true;
                        if (!_allTemplatesFacilitiesMap.Any())
						{
							_displayFacilityTemplate.IsDefault = true;
                    }
                }
				}

				// Edit when the entity cache holds the scheme's Id, AddNew otherwise. This decides
				// whether DoSave inserts or updates.
				Mode = _selectedTemplate.Template != null && EntityCacheFactory.Instance.GetCache<MgmtScheme>().GetValue(_selectedTemplate.Template.Id) != null
					       ? Mode.Edit
					       : Mode.AddNew;

                EditProductsTemplateViewModel.Initialize((_selectedTemplate == null ? null : _selectedTemplate.Template),
                                                         _allProductsTemplates, _displayFacilityTemplate, updateExistingProcessParameters);
			}
		}

		/// <summary>
		/// Any in-use change dirties the screen. Only a change on the current facility's row while
		/// filtered can alter which templates show, so only that flags a rebuild.
		/// </summary>
		private void TemplateInUseChanged(DisplayFacilityTemplate displayFacilityTemplate)
		{
		    HasChanges = true;
            if (!IsDisplayAllTemplates && displayFacilityTemplate.Facility.Id == _currentFacility.Id)
            {
                _rebuildProductTemplatesDisplay = true;
            }
		}

        /// <summary>
        /// Builds one row per active facility. In-use comes from the map taken at Refresh, and
        /// default comes from this template's saved link at that facility; a row not in use is
        /// never default. Every facility in _allFacilities needs an entry in
        /// _originalTemplatesInUseAtFacilityMap, which Refresh provides, or the indexer throws.
        /// </summary>
        private EntityCollection<DisplayFacilityTemplate> BuildListOfFacilitiesByTemplate(MgmtScheme template)
        {
            List<FacilityScheme> existingFacilitySchemes =
                ManagerBCMapper.Instance.GetManagerBC<FacilitySchemeManagerBC, FacilityScheme>().GetAllItems(
                    typeof (MgmtScheme), template.Id).Cast<FacilityScheme>().ToList();

            var retList = new EntityCollection<DisplayFacilityTemplate>();

            foreach (var facility in _allFacilities)
            {
                bool inUse = _originalTemplatesInUseAtFacilityMap[facility.Id].Exists(id => id == template.Id);
                bool isDefault = false;
                if (inUse)
                {
                    var facilityScheme =
                        existingFacilitySchemes.FirstOrDefault(fp => fp.FacilitiesId == facility.Id);
                    if (facilityScheme != null)
                    {
                        isDefault = facilityScheme.IsDefault;
                    }
                }

                retList.Add(new DisplayFacilityTemplate(template, facility, inUse, isDefault));
            }

            return retList;
        }

        private void ProductTemplate_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Name") // Since we don't save transactional changes out for the overview list of process templates we don't dirty the form when changing the state of active.
			{
				HasChanges = true;
				// The list title shows the template name, so it is raised again.
				OnPropertyChanged(() => FacilityListTitle);
			}
		}

        /// <summary>
        /// Handles DataChangedEvent from this screen's editor only, as the subscription filter
        /// allows. It copies the editor's name and structure onto the selected wrapper, and its
        /// default flag onto the current facility's row, which DoSave later reads.
        /// </summary>
        private void OnDataChanged(DataChangedEventArgs args)
		{
			HasChanges = true;

			// Reflect edits in the list
			if (EditProductsTemplateViewModel != null)
			{
				if (_selectedTemplate != null)
				{
					SelectedTemplate.Name = EditProductsTemplateViewModel.TemplateName;
					SelectedTemplate.XML = EditProductsTemplateViewModel.TemplateStructure;
				}

				if (_displayFacilityTemplate != null)
				{
					_displayFacilityTemplate.IsDefault = EditProductsTemplateViewModel.TemplateIsDefault;
				}
			}
		}

		#endregion
	}
}
