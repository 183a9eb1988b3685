/*
 * Manages accumulation-group schemes for the current facility: Refresh loads every scheme of that
 * type and every active facility, keeps the loaded schemes as originals, and edits deep-cloned
 * working copies. For each scheme it builds a per-facility list with in-use and default flags, and
 * the list shown to the user is filtered from that state. Selecting a scheme copies its facility
 * list into an editable collection, and the commands create, copy, activate, configure or reassign
 * a scheme through that selection. DoSave writes the scheme, its facility links and the default
 * flags, and PostSave folds the result back into the originals, the maps and each facility's
 * scheme list. Refresh must run before selection or saving, because the facility-list builder
 * indexes the in-use map by every known facility.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Admin.UI;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessLogic.Integration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Management.Common.UI.Services;
using Prism.Commands;

namespace LormeNix.Admin.UI.FacilityConfig.Products
{
	/// <summary>
	/// View model behind the accumulation-group scheme screen; its save, delete and discard
	/// overrides all act on the single selected scheme.
	/// </summary>
	public class AccumulationGroupSchemesViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable, ICleanupable
	{
		/// <summary>
		/// Lock scoped to the accumulation-groups lock id and the cloned current facility.
		/// </summary>
		private readonly AdminLockingInfo _lockingInfo;
		private readonly ICommonService _commonService;
		private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
		private readonly IAdminController _controller;
		private readonly AccumulationSchemeService _accumulationSchemeService;
		/// <summary>
		/// Clone of the controller's current organization; its Id decides the filtered view, the
		/// locking scope and the feature-suppression check.
		/// </summary>
		private readonly Facility _currentFacility;
		/// <summary>
		/// Application category id/name pairs, read once here and handed to the accumulation group
		/// settings editor.
		/// </summary>
		private readonly List<(Guid accGroup_id, string accGroup_Name)> _allAppCats;

		private readonly DelegateCommand _newSchemeCommand;
		private readonly DelegateCommand _copySchemeCommand;
		private readonly DelegateCommand<DisplayScheme> _activateSchemeCommand;
		private readonly DelegateCommand _displayAllSchemesCommand;
		private readonly DelegateCommand<DisplayFacilityTemplate> _schemeInUseCommand;
		private readonly DelegateCommand<DisplayScheme> _configureAccumulationGroupsCommand;

		private DisplayScheme _selectedScheme;
		/// <summary>
		/// Kept so a rejected selection can be put back and so discarding an unsaved new scheme can
		/// return to the earlier selection.
		/// </summary>
		private DisplayScheme _previouslySelectedScheme;
		private DisplayFacilityTemplate _displayFacilityTemplate;
		private bool _isDisplayAllSchemes;
		/// <summary>
		/// Set when activation or the current facility's in-use flag changes what the filtered list
		/// would show; PostSave rebuilds the list only when it is set.
		/// </summary>
		private bool _rebuildAccumulationGroupSchemesDisplay;
		private bool _isSchemeNameTextBoxFocused;
		private readonly MgmtSchemeManagerBC _mgmtSchemeManagerBC = ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>();
		/// <summary>
		/// False when reporting features are suppressed above organization level at the current
		/// facility.
		/// </summary>
		private bool _isReportGroupsAvailable;

		/// <summary>
		/// Associates a scheme to all facilities that the scheme is available at
		/// </summary>
		private readonly Dictionary<Guid, EntityCollection<DisplayFacilityTemplate>> _allSchemesFacilitiesMap = new Dictionary<Guid, EntityCollection<DisplayFacilityTemplate>>();

		/// <summary>
		/// Associates a facility to all schemes that are in use at the facility
		/// </summary>
		private readonly Dictionary<Guid, List<Guid>> _originalSchemesInUseAtFacilityMap = new Dictionary<Guid, List<Guid>>();

		/// <summary>
		/// Active facilities including home; PostSave and PostDelete keep each one's MgmtSchemes
		/// list in step with saved links.
		/// </summary>
		private readonly IList<Facility> _allFacilities = new List<Facility>();
		/// <summary>
		/// Working copies that the user edits; deep clones of the originals.
		/// </summary>
		private readonly EntityCollection<MgmtScheme> _allAccumulationGroupSchemes = new EntityCollection<MgmtScheme>();
		/// <summary>
		/// Schemes as last loaded or saved, used to restore an edited scheme on discard.
		/// </summary>
		private readonly EntityCollection<MgmtScheme> _originalAccumulationGroupSchemes = new EntityCollection<MgmtScheme>();
		/// <summary>
		/// Display wrappers over the working copies that pass the current filter; each one has the
		/// Name handler attached.
		/// </summary>
		private readonly ObservableCollection<DisplayScheme> _accumulationGroupSchemes = new ObservableCollection<DisplayScheme>();
		/// <summary>
		/// Editable deep clone of the selected scheme's facility list, so edits stay out of the
		/// saved map until PostSave.
		/// </summary>
		private readonly EntityCollection<DisplayFacilityTemplate> _selectedSchemeDisplayFacilities = new EntityCollection<DisplayFacilityTemplate>();

		public AccumulationGroupSchemesViewModel(ICommonService commonService, BusinessOrganizationConfigurationService businessOrganizationConfigurationService, IAdminController controller, SavableViewModelDependencies dependencies)
			: base(dependencies)
		{
			_controller = controller;
			_commonService = commonService;
			_businessOrganizationConfigurationService = businessOrganizationConfigurationService;
			_accumulationSchemeService = new AccumulationSchemeService();

			_currentFacility = _controller.CurrentOrganization.Clone() as Facility;

			_newSchemeCommand = new DelegateCommand(() => CreateDisplayScheme(MgmtSchemeBC.CreateMgmtScheme(SchemeType.AccumulationGroup)));

			// Copy is enabled only while a scheme is selected; the setter re-raises CanExecute
			// when the selection changes.
			_copySchemeCommand = new DelegateCommand(() => CreateDisplayScheme(MgmtSchemeBC.CopyMgmtScheme(_selectedScheme.Template)), () => _selectedScheme != null);

			_activateSchemeCommand = new DelegateCommand<DisplayScheme>(ActivateScheme);

			_displayAllSchemesCommand = new DelegateCommand(DisplayAllSchemes);

			_schemeInUseCommand = new DelegateCommand<DisplayFacilityTemplate>(SchemeInUseChanged);
			_configureAccumulationGroupsCommand = new DelegateCommand<DisplayScheme>(ConfigureAccumulationGroups);

			_lockingInfo = new AdminLockingInfo(AdminLockingInfo.AccumulationGroupsLockingId, _currentFacility);
			// Negated, so report groups are offered only when the reporting feature is not
			// suppressed above organization level.
			_isReportGroupsAvailable = !(new FeatureSuppressionSettingsHelper().GetIsControlSuppressedAboveLevel(_currentFacility.Id, FeatureSuppressionTypes.ReportingFeatures, FeatureSuppressionLevel.Organization));
			_allAppCats = new List<(Guid accGroup_id, string accGroup_Name)>();
			foreach(var accGroup in _mgmtSchemeManagerBC.GetAllApplicationCategories())
			{
				_allAppCats.Add((accGroup.Key, accGroup.Value));
			}
		}

		#region Properties

		public AdminLockingInfo LockingInfo
		{
			get { return _lockingInfo; }
		}

		public bool IsSchemeNameTextBoxFocused
		{
			get { return _isSchemeNameTextBoxFocused; }
			set { Set(ref _isSchemeNameTextBoxFocused, value); }
		}

		public DisplayScheme SelectedScheme
		{
			get { return _selectedScheme; }
			set
			{
				// Setting the same reference returns at once, so CancelChanges is not consulted
				// for a no-op.
				if (value == _selectedScheme)
					return;

				// When CancelChanges returns true, the new value is shown briefly and then put
				// back at idle priority, so the selection does not change.
				if (CancelChanges())
				{
					// we protect against the change below because the History document is not
					// ready to handle the change to the selected accumulation group
					_previouslySelectedScheme = _selectedScheme;
					_selectedScheme = value;
					OnPropertyChanged(() => SelectedScheme);

					// we delay the reset to the original accumulation group because we
					// are really going to reject the change and we don't want to break
					// the normal change flow
					Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
						{
							_selectedScheme = _previouslySelectedScheme;
							OnPropertyChanged(() => SelectedScheme);
						}),
						System.Windows.Threading.DispatcherPriority.ApplicationIdle);

				}
				else
				{
					_previouslySelectedScheme = _selectedScheme;
					// SetObject returns true only when the value changed; the title, the facility
					// list and the copy command's availability then follow the new selection.
					if (SetObject(ref _selectedScheme, value))
					{
						OnPropertyChanged(() => FacilityListTitle);
						SchemeSelectionChanged();
						_copySchemeCommand.RaiseCanExecuteChanged();
					}
				}
			}
		}

		public EntityCollection<MgmtScheme> AllAccumulationGroupSchemes
		{
			get { return _allAccumulationGroupSchemes; }
		}

		public ObservableCollection<DisplayScheme> AccumulationGroupSchemes
		{
			get { return _accumulationGroupSchemes; }
		}

		public EntityCollection<DisplayFacilityTemplate> SelectedSchemeDisplayFacilities
		{
			get { return _selectedSchemeDisplayFacilities; }
		}

		public bool IsDisplayAllSchemes
		{
			get { return _isDisplayAllSchemes; }
			set { Set(ref _isDisplayAllSchemes, value); }
		}

		public string FacilityListTitle
		{
			// With no selection, an empty name is formatted into the title.
			get { return string.Format(Resource.Facility_AccumulationGroupSchemes_FacilityListTitle, _selectedScheme == null ? "" : _selectedScheme.Name); }
		}

		public ICommand NewSchemeCommand
		{
			get { return _newSchemeCommand; }
		}

		public ICommand CopySchemeCommand
		{
			get { return _copySchemeCommand; }
		}

		public ICommand ActivateSchemeCommand
		{
			get { return _activateSchemeCommand; }
		}

		public ICommand DisplayAllSchemesCommand
		{
			get { return _displayAllSchemesCommand; }
		}

		public ICommand SchemeInUseCommand
		{
			get { return _schemeInUseCommand; }
		}

		public ICommand ConfigureAccumulationGroupsCommand
		{
			get { return _configureAccumulationGroupsCommand; }
		}

		#endregion Properties
		#region ISynch Members

		/// <summary>
		/// Facility and MgmtScheme are the entity types reported for on-demand sync.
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

		#endregion ISynch Members
		#region ICleanupable Members

		public void Cleanup()
		{
			// Wrappers that were removed earlier were unsubscribed when they were removed, so only
			// the displayed ones need it here.
			foreach (var scheme in _accumulationGroupSchemes)
			{
				scheme.PropertyChanged -= AccumulationGroupScheme_PropertyChanged;
			}
		}

		#endregion ICleanupable Members

		/// <summary>
		/// The order of steps matters: the facility-list builder reads both _allFacilities and the
		/// in-use map, so both are filled before the scheme-to-facilities map is built.
		/// </summary>
		public void Refresh()
		{
			_originalAccumulationGroupSchemes.Clear();
			// Sorted by name, so the working and displayed lists follow alphabetical order.
			_originalAccumulationGroupSchemes.AddRange(_mgmtSchemeManagerBC.GetAllSchemesByType(SchemeType.AccumulationGroup).OrderBy(x => x.Name));

			_allFacilities.Clear();
			foreach (var facility in ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetActiveFacilities(includeHome: true))
			{
				_allFacilities.Add(facility);
			}

			foreach (var facility in _allFacilities)
			{
				var schemeIds = new List<Guid>();
				foreach (var scheme in facility.MgmtSchemes.Where(ms => ms.SchemeType == SchemeType.AccumulationGroup))
				{
					schemeIds.Add(scheme.Id);
				}

				// Entries are overwritten per facility id rather than the map being cleared first.
				_originalSchemesInUseAtFacilityMap[facility.Id] = schemeIds;
			}

			_allSchemesFacilitiesMap.Clear();
			foreach (var scheme in _originalAccumulationGroupSchemes)
			{
				_allSchemesFacilitiesMap.Add(scheme.Id, BuildListOfFacilitiesByScheme(scheme));
			}

			_allAccumulationGroupSchemes.Clear();
			// Deep clones, so edits never reach the originals that DiscardChanges copies back
			// from.
			_allAccumulationGroupSchemes.AddRange(_originalAccumulationGroupSchemes.DeepCloneList());

			InitializeSchemesView();

			var entities = new List<BaseEntity>();
			entities.AddRange(_allAccumulationGroupSchemes);
			// The controller receives the working copies, not the originals.
			_controller.RefreshModels(entities, this);
		}

		public override void DiscardChanges()
		{
			if (_selectedScheme == null)
				return;

			// An unsaved new scheme is dropped from the working and displayed lists, and the
			// earlier selection is written to the field directly, which bypasses the setter and
			// its CancelChanges check.
			if (Mode == Mode.AddNew)
			{
				_allAccumulationGroupSchemes.Remove(_selectedScheme.Template);
				var newScheme = _selectedScheme;
				_selectedScheme = _previouslySelectedScheme;
				OnPropertyChanged(() => SelectedScheme);
				newScheme.PropertyChanged -= AccumulationGroupScheme_PropertyChanged;
				_accumulationGroupSchemes.Remove(newScheme);
				SchemeSelectionChanged();
				OnPropertyChanged(() => FacilityListTitle);
			}
			else if (Mode == Mode.Edit)
			{
				// The MgmtScheme cache is passed to DeepCopy for the restore below.
				var cache = EntityCacheFactory.Instance.GetCache<MgmtScheme>();

				for (int i = 0; i < _accumulationGroupSchemes.Count; i++)
				{
					if (_accumulationGroupSchemes[i].Id == _selectedScheme.Id)
					{
						for (int j = 0; j < _originalAccumulationGroupSchemes.Count; j++)
						{
							if (_originalAccumulationGroupSchemes[j].Id == _selectedScheme.Id)
							{
								var scheme = new MgmtScheme();
								ManagerBCHelper.DeepCopy(_originalAccumulationGroupSchemes[j], scheme, cache);
								// The old template's position is looked up before the wrapper gets
								// the new one, so both lists hold the same restored object.
								var allIndex = _allAccumulationGroupSchemes.IndexOf(_accumulationGroupSchemes[i].Template);
								if (allIndex >= 0)
								{
									_allAccumulationGroupSchemes[allIndex] = scheme;
								}

								_accumulationGroupSchemes[i].Template = scheme;
								break;
							}
						}

						break;
					}
				}

				// Rebuilds the editable facility list from the saved map, discarding facility
				// edits too.
				SchemeSelectionChanged();
			}
		}

		protected override object GetModel()
		{
			return _selectedScheme == null ? null : _selectedScheme.Template;
		}

		protected override ResultInfo DoDelete()
		{
			var result = ResultInfo.ValidResult;
			// With no selection, the result is valid and nothing is sent to the manager.
			if (_selectedScheme != null)
			{
				result = new ResultInfo(_mgmtSchemeManagerBC.Delete(_selectedScheme.Template));
			}

			return result;
		}

		protected override void PostDelete(ResultInfo resultInfo)
		{
			base.PostDelete(resultInfo);

			// After a successful delete, the scheme is removed from every facility's scheme list,
			// the working, displayed and original lists, and the facility map.
			if (_selectedScheme != null && !resultInfo.HasError)
			{
				if (_allFacilities != null)
				{
					foreach (var f in _allFacilities)
					{
						var schemePair = f.MgmtSchemes.FirstOrDefault(ip => ip.Id == _selectedScheme.Id);

						if (schemePair != null)
						{
							f.MgmtSchemes.Remove(schemePair);
						}
					}
				}

				// The index is read before the removal so a neighbour can be selected; for
				// example, deleting item 3 selects item 2, and deleting item 0 selects the new
				// first item.
				var selectedIndex = _accumulationGroupSchemes.IndexOf(_selectedScheme);

				_allAccumulationGroupSchemes.Remove(_selectedScheme.Template);
				_selectedScheme.PropertyChanged -= AccumulationGroupScheme_PropertyChanged;
				_accumulationGroupSchemes.Remove(_selectedScheme);

				if (_selectedScheme != null)
				{
					var scheme = _originalAccumulationGroupSchemes.FirstOrDefault(ip => ip.Id.Equals(_selectedScheme.Id));
					if (scheme != null)
					{
						_originalAccumulationGroupSchemes.Remove(scheme);
					}

					_allSchemesFacilitiesMap.Remove(_selectedScheme.Id);
				}

				if (_accumulationGroupSchemes.Count == 0)
				{
					// Assigning through the property runs the setter's CancelChanges check and
					// SchemeSelectionChanged.
					SelectedScheme = null;
					_selectedSchemeDisplayFacilities.Clear();
				}
				else if (selectedIndex <= 0)
				{
					SelectedScheme = _accumulationGroupSchemes.FirstOrDefault();
				}
				else if (_accumulationGroupSchemes.Count > selectedIndex - 1)
				{
					SelectedScheme = _accumulationGroupSchemes[selectedIndex - 1];
				}
			}
		}

		protected override ResultInfo DoSave()
		{
			var result = ResultInfo.ValidResult;
			// The scheme is inserted or updated first, and default flags are only adjusted when
			// that step succeeded; in Mode.None only the default adjustment runs.
			if (_selectedScheme != null)
			{
				if (Mode == Mode.AddNew)
				{
					result = AddAccumulationGroupScheme();
				}
				else if (Mode == Mode.Edit)
				{
					result = UpdateAccumulationGroupScheme();
				}

				if (!result.HasError)
				{
					result = UpdateFacilitySchemes();
				}
			}

			return result;
		}

		protected override void PostSave(ResultInfo info)
		{
			if (_selectedScheme != null && !info.HasError)
			{
				// Changes are cleared first; everything below copies the saved state into the
				// originals and maps.
				HasChanges = false;

				if (Mode != Mode.None)
				{
					var scheme = _originalAccumulationGroupSchemes.FirstOrDefault(ip => ip.Id == _selectedScheme.Id);

					if (scheme != null)
					{
						_originalAccumulationGroupSchemes.Remove(scheme);
					}

					// A clone is stored, so later edits to the template do not alter the saved
					// original.
					_originalAccumulationGroupSchemes.Add((MgmtScheme)_selectedScheme.Template.Clone());
					_allSchemesFacilitiesMap.Remove(_selectedScheme.Id);
					// The map entry is replaced with a clone of the edited facility list, so later
					// selections start from the saved flags.
					_allSchemesFacilitiesMap.Add(_selectedScheme.Id, _selectedSchemeDisplayFacilities.DeepCloneList());

					// Facilities no longer using the scheme lose it from their scheme list.
					foreach (var scheme2 in _selectedSchemeDisplayFacilities.Where(dft => !dft.InUse))
					{
						var f = _allFacilities.FirstOrDefault(f2 => f2.Id == scheme2.Facility.Id);

						if (f != null)
						{
							var schemePair = f.MgmtSchemes.FirstOrDefault(ip => ip.Id == _selectedScheme.Id);

							if (schemePair != null)
							{
								f.MgmtSchemes.Remove(schemePair);
							}
						}
					}

					// Facilities using the scheme get a fresh clone, replacing any older copy.
					foreach (var scheme2 in _selectedSchemeDisplayFacilities.Where(dft => dft.InUse))
					{
						var f = _allFacilities.FirstOrDefault(f2 => f2.Id == scheme2.Facility.Id);
						if (f != null)
						{
							var schemePair = f.MgmtSchemes.FirstOrDefault(ip => ip.Id == _selectedScheme.Id);
							if (schemePair != null)
							{
								f.MgmtSchemes.Remove(schemePair);
							}

							f.MgmtSchemes.Add((MgmtScheme)_selectedScheme.Template.Clone());
						}
					}

					// After a first save, the scheme counts as existing, so the next save goes
					// through the update path.
					Mode = Mode.Edit;

					if (_rebuildAccumulationGroupSchemesDisplay)
					{
						InitializeSchemesView();
					}
				}
			}
		}

		private void InitializeSchemesView()
		{
			// Handlers are detached before the wrappers are dropped, so discarded wrappers do not
			// keep raising the title change.
			foreach (var scheme in _accumulationGroupSchemes)
			{
				scheme.PropertyChanged -= AccumulationGroupScheme_PropertyChanged;
			}

			_accumulationGroupSchemes.Clear();
			foreach (var scheme in _allAccumulationGroupSchemes)
			{
				// With display-all on, every working scheme is shown; otherwise only active
				// schemes in use at the current facility.
				if (IsDisplayAllSchemes || (!IsDisplayAllSchemes && scheme.IsActive && IsAccumulationGroupSchemeInUseAtCurrentFacility(scheme)))
				{
					var accGroupTemplate = new DisplayScheme(scheme);
					accGroupTemplate.PropertyChanged += AccumulationGroupScheme_PropertyChanged;
					_accumulationGroupSchemes.Add(accGroupTemplate);
				}
			}

			// An existing selection is left as is; the first item is selected only when nothing
			// was selected.
			if (_selectedScheme == null && _accumulationGroupSchemes.Any())
			{
				SelectedScheme = _accumulationGroupSchemes[0];
			}

			_rebuildAccumulationGroupSchemesDisplay = false;
		}

		/// <summary>
		/// Reads the saved map, not the editable list; false when the scheme has no entry or the
		/// current facility has no row.
		/// </summary>
		private bool IsAccumulationGroupSchemeInUseAtCurrentFacility(MgmtScheme scheme)
		{
			if (_allSchemesFacilitiesMap.ContainsKey(scheme.Id))
			{
				foreach (var facilityTemplate in _allSchemesFacilitiesMap[scheme.Id])
				{
					if (facilityTemplate.Facility.Id == _currentFacility.Id)
					{
						return facilityTemplate.InUse;
					}
				}
			}

			return false;
		}

		private ResultInfo AddAccumulationGroupScheme()
		{
			// The scheme is inserted first; links are created only when that succeeded.
			ResultInfo result = new ResultInfo(_mgmtSchemeManagerBC.Insert(_selectedScheme.Template));

			if (!result.HasError)
			{
				// One FacilityScheme link per facility marked in use, carrying its default flag;
				// the loop stops at the first error.
				foreach (var scheme in _selectedSchemeDisplayFacilities)
				{
					if (scheme.InUse)
					{
						var facilityGroup = new FacilityScheme(scheme.Facility.Id, scheme.Template.Id, scheme.IsDefault);
						result = _commonService.Insert(facilityGroup);
						if (result.HasError)
						{
							break;
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Updates the scheme, then deletes links for facilities now unmarked and inserts links for
		/// newly marked facilities that have none; default flags on existing links are handled in
		/// UpdateFacilitySchemes.
		/// </summary>
		private ResultInfo UpdateAccumulationGroupScheme()
		{
			ResultInfo result = new ResultInfo(_mgmtSchemeManagerBC.Update(_selectedScheme.Template));

			if (!result.HasError)
			{
				var FacSchemes = ManagerBCMapper.Instance.GetManagerBC<FacilitySchemeManagerBC, FacilityScheme>().GetAllItems(typeof(MgmtScheme), _selectedScheme.Id).Cast<FacilityScheme>().ToList();

				if (FacSchemes != null)
				{
					foreach (var f in FacSchemes)
					{
						foreach (var scheme in _selectedSchemeDisplayFacilities)
						{
							if (f.FacilitiesId == scheme.Facility.Id && !scheme.InUse)
							{
								result = _commonService.Delete(f);
								// Each existing link matches at most one facility row, so the
								// inner search stops at the first match.
								break;
							}
						}

						if (result.HasError)
						{
							break;
						}
					}

					if (!result.HasError)
					{
						foreach (var scheme in _selectedSchemeDisplayFacilities)
						{
							if (scheme.InUse && FacSchemes.Any(fp => fp.FacilitiesId == scheme.Facility.Id) == false)
							{
								var facilityScheme = new FacilityScheme(scheme.Facility.Id, scheme.Template.Id, scheme.IsDefault);
								result = _commonService.Insert(facilityScheme);
								if (result.HasError)
								{
									break;
								}
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// For each facility row, loads that facility's links as deep clones and syncs this
		/// scheme's default flag, then keeps one default per facility among schemes in the scheme
		/// map. For example, with links A (default) and B, marking B as default sets B true and
		/// then A false; unmarking A with no other default promotes B.
		/// </summary>
		private ResultInfo UpdateFacilitySchemes()
		{
			var result = ResultInfo.ValidResult;

			foreach (var scheme in _selectedSchemeDisplayFacilities)
			{
				var facilitySchemeCollection = new EntityCollection<FacilityScheme>();
				ManagerBCMapper.Instance.GetManagerBC<FacilitySchemeManagerBC, FacilityScheme>().GetByParent(scheme.Facility, facilitySchemeCollection);
				facilitySchemeCollection = facilitySchemeCollection.DeepCloneList();

				var fs = facilitySchemeCollection.FirstOrDefault(fs2 => fs2.MgmtSchemesId == scheme.Template.Id);

				// No link means the scheme is not linked at that facility, so there is nothing to
				// update for it here.
				if (fs != null && fs.IsDefault != scheme.IsDefault)
				{
					// UpdateFacilityScheme changes the clone inside the collection, so the default
					// searches below already see the new flag.
					result = UpdateFacilityScheme(fs, scheme.IsDefault);
					if (result.HasError)
					{
						break;
					}
				}

				if (scheme.IsDefault)
				{
					// Only schemes present in the scheme map are considered, which limits this to
					// accumulation-group schemes; this scheme's own link is excluded.
					fs = facilitySchemeCollection.FirstOrDefault(fs2 => fs2.IsDefault && _allSchemesFacilitiesMap.ContainsKey(fs2.MgmtSchemesId) && fs2.MgmtSchemesId != scheme.Template.Id);
					if (fs != null)
					{
						result = UpdateFacilityScheme(fs, false);
					}
				}
				else
				{
					// When no accumulation-group default is left at the facility, the first other
					// accumulation-group link found becomes the default.
					if (!facilitySchemeCollection.Any(fs2 => fs2.IsDefault && _allSchemesFacilitiesMap.ContainsKey(fs2.MgmtSchemesId)))
					{
						fs = facilitySchemeCollection.FirstOrDefault(fs2 => _allSchemesFacilitiesMap.ContainsKey(fs2.MgmtSchemesId) && fs2.MgmtSchemesId != scheme.Template.Id);
						if (fs != null)
						{
							result = UpdateFacilityScheme(fs, true);
						}
					}
				}

				if (result.HasError)
				{
					break;
				}
			}

			return result;
		}

		private ResultInfo UpdateFacilityScheme(FacilityScheme facilityScheme, bool isDefault)
		{
			// The saved map's row is updated as well, so the displayed flags match what is
			// written.
			var dispFacility = _allSchemesFacilitiesMap[facilityScheme.MgmtSchemesId].FirstOrDefault(ft => ft.Facility.Id == facilityScheme.FacilitiesId);
			if (dispFacility != null)
			{
				dispFacility.IsDefault = isDefault;
			}

			facilityScheme.IsDefault = isDefault;

			return _commonService.Update(facilityScheme);
		}

		/// <summary>
		/// Shared by the new and copy commands; returns without adding anything when CancelChanges
		/// returns true.
		/// </summary>
		private void CreateDisplayScheme(MgmtScheme newScheme)
		{
			if (CancelChanges())
				return;

			// The name is made unique against the working list before the scheme is added to it.
			newScheme.Name = _businessOrganizationConfigurationService.GenerateUniqueTemplateName(newScheme.Name, _allAccumulationGroupSchemes);
			_allAccumulationGroupSchemes.Add(newScheme);

			var displayScheme = new DisplayScheme(newScheme);
			displayScheme.PropertyChanged += AccumulationGroupScheme_PropertyChanged;
			_accumulationGroupSchemes.Add(displayScheme);

			Mode = Mode.AddNew;
			// Mode is set first; the setter then runs SchemeSelectionChanged, which builds a fresh
			// facility list for the unsaved scheme and marks the current facility in use.
			SelectedScheme = displayScheme;
			HasChanges = true;
		}

		private void ActivateScheme(DisplayScheme displayScheme)
		{
			if (displayScheme == null)
				return;

			// When pending changes are kept, the IsActive value the user just changed is flipped
			// back and nothing else happens.
			if (HasChanges && _selectedScheme != null && CancelChanges())
			{
				displayScheme.IsActive = !displayScheme.IsActive;
				return;
			}

			if (!displayScheme.IsActive)
			{
				// we need all of the facilities to be set False to use the scheme because a facility is always
				// in use when the template is not active
				foreach (var scheme in _selectedSchemeDisplayFacilities)
				{
					scheme.InUse = false;
				}
			}

			// The filtered list depends on IsActive, so a rebuild is flagged for after the save.
			HasChanges = true;
			_rebuildAccumulationGroupSchemesDisplay = true;
		}

		private void DisplayAllSchemes()
		{
			// Same revert pattern: a kept edit flips the display-all toggle back instead of
			// rebuilding.
			if (HasChanges && _selectedScheme != null && CancelChanges())
			{
				IsDisplayAllSchemes = !IsDisplayAllSchemes;
				return;
			}

			InitializeSchemesView();
		}

		private void SchemeSelectionChanged()
		{
			_displayFacilityTemplate = null;
			_selectedSchemeDisplayFacilities.Clear();

			if (_selectedScheme != null)
			{
				// A saved scheme starts from a clone of its map entry; an unsaved one gets a
				// freshly built list.
				if (_allSchemesFacilitiesMap.ContainsKey(_selectedScheme.Id))
				{
					_selectedSchemeDisplayFacilities.AddRange(_allSchemesFacilitiesMap[_selectedScheme.Id].DeepCloneList());
					_displayFacilityTemplate = _selectedSchemeDisplayFacilities.FirstOrDefault(dft => dft.Facility.Id == _currentFacility.Id);
				}
				else
				{
					_selectedSchemeDisplayFacilities.AddRange(BuildListOfFacilitiesByScheme(_selectedScheme.Template));
					_displayFacilityTemplate = _selectedSchemeDisplayFacilities.FirstOrDefault(dft => dft.Facility.Id == _currentFacility.Id);
					if (_displayFacilityTemplate != null)
					{
						// current facility is always inUse
						_displayFacilityTemplate.InUse = true;
					}
				}

				// A scheme missing from the entity cache is treated as new; this also decides
				// whether the name box takes focus.
				Mode = _selectedScheme.Template == null || EntityCacheFactory.Instance.GetCache<MgmtScheme>().GetValue(_selectedScheme.Template.Id) == null ? Mode.AddNew : Mode.Edit;
				IsSchemeNameTextBoxFocused = Mode == Mode.AddNew;
			}
		}

		private void SchemeInUseChanged(DisplayFacilityTemplate displayFacilityTemplate)
		{
			HasChanges = true;

			// Only the current facility's row affects the filtered list, and only while
			// display-all is off.
			if (!IsDisplayAllSchemes && displayFacilityTemplate.Facility.Id == _currentFacility.Id
				)
			{
				_rebuildAccumulationGroupSchemesDisplay = true;
			}
		}

		private void ConfigureAccumulationGroups(DisplayScheme displayScheme)
		{
			if (displayScheme is null)
			{
				return;
			}

			// The scheme's XML is parsed into nodes; the first node is used as the accumulation
			// group scheme node, and one is created and appended when it is not that type.
			var templateNodes = MgmtSchemeManagerBC.GetImportPatternNodesFromString(displayScheme.Template.XML);
			var accGroupScheme = templateNodes.FirstOrDefault() as AccumulationGroupSchemeNode;
			if (accGroupScheme is null)
			{
				accGroupScheme = new AccumulationGroupSchemeNode(MgmtSchemeManagerBC.NodeTypeId_AccumulationGroupScheme, typeof(AccumulationGroupSchemeNode).Name, true);
				templateNodes.Add(accGroupScheme);
			}

			// The settings are edited on the node itself; the XML is rewritten and changes flagged
			// only when the editor returns true.
			if (_accumulationSchemeService.EditAccumulationGroupSettings(accGroupScheme.AccumulationGroupSettings, _allAppCats, _isReportGroupsAvailable))
			{
				HasChanges = true;
				displayScheme.Template.XML = MgmtSchemeManagerBC.GetStringFromImportPatternNodes(templateNodes);
			}
		}

		private EntityCollection<DisplayFacilityTemplate> BuildListOfFacilitiesByScheme(MgmtScheme scheme)
		{
			// Existing links for this scheme, used to read each facility's default flag.
			var FacSchemes = ManagerBCMapper.Instance.GetManagerBC<FacilitySchemeManagerBC, FacilityScheme>().GetAllItems(typeof(MgmtScheme), scheme.Id).Cast<FacilityScheme>().ToList();
			var displayFacilityTemplates = new EntityCollection<DisplayFacilityTemplate>();

			foreach (Facility facility in _allFacilities)
			{
				// Uses the in-use map built in Refresh; a facility with no entry there would make
				// this lookup throw.
				bool areSchemesInUseAtFacility = _originalSchemesInUseAtFacilityMap[facility.Id].Exists(id => id == scheme.Id);

				bool isDefaulted = false;

				//facilityScheme.IsDefault is not defaulted to false
				if (areSchemesInUseAtFacility)
				{
					var fs = FacSchemes.FirstOrDefault(fp => fp.FacilitiesId == facility.Id);
					if (fs != null)
					{
						isDefaulted = fs.IsDefault;
					}
				}

				displayFacilityTemplates.Add(new DisplayFacilityTemplate(scheme, facility, areSchemesInUseAtFacility, isDefaulted)
				);
			}

			return displayFacilityTemplates;
		}

		private void AccumulationGroupScheme_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any wrapper's name change refreshes the title, since the title shows the selected
			// scheme's name.
			if (e.PropertyName == "Name")
			{
				OnPropertyChanged(() => FacilityListTitle);
			}
		}
	}
}
