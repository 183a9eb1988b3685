/*
 * Edits part codes for the materials of one chosen material category, holding a system entry plus
 * one entry per facility, and can add a second grid that lists part codes by stock length for one
 * active material. InitModel(MaterialPartCodeGrid) must run before the category and consider-group
 * setters are used, because they call into that grid and into the list builder it creates.
 * Choosing a category, consider group or facility updates the PartCodeListBuilder filters and
 * replaces FilteredMaterials. Changing the active material or turning on stock lengths rebuilds
 * LumberPartCodes by merging stock lengths from the model with those in each part-code set.
 * Lumber-grid edits flow back into the system and facility sets through property-change handlers,
 * and DoSave commits the model and turns any exception into a broken rule.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.UI.Validation;
using RuleManager = LormeNix.Foundation.UI.Validation.RuleManager;
using LormeNix.Foundation.UI.Validation.Configuration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.Materials.View.Properties;
using LormeNix.Materials.View.SoftLocking;
using Prism.Commands;
using Prism.Events;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Security;
using LormeNix.Common.BusinessManagers.SystemConfiguration;

namespace LormeNix.Materials.View.PartCode
{
	/// <summary>
	/// Soft-locks the PartCodes zone through its base class and implements ICreatesCustomLengths
	/// through CreateCustomLengths below.
	/// </summary>
	public sealed class PartCodeViewModel :
		MaterialSoftLockingAwareViewModel,
		ICreatesCustomLengths
	{
		/// <summary>
		/// Read once per process because the field is static readonly. This tolerance feeds both
		/// comparers below and every stock-length match in this class, so two lengths closer than
		/// it share one lumber row.
		/// </summary>
		private static readonly float _tolerance = MaterialsGeneralSettings.Instance.SizeTolerance;
		private static readonly StockLength.EqualityComparer _stockLengthEqualityComparer = new StockLength.EqualityComparer(_tolerance);
		private static readonly StockLength.Comparer _stockLengthComparer = new StockLength.Comparer(_tolerance);

		/// <summary>
		/// LoadMaterialPartCodes never removes columns below this index and inserts category
		/// property columns starting at it.
		/// </summary>
		private readonly int _numberOfColumnsToKeepOnLeft = 4;

		private PartCodeListBuilder _partCodeListBuilder;

		#region Private Fields

		private MaterialPartCodeGrid _viewMaterial;
		private LumberPartCodeGrid _viewLumber;
		/// <summary>
		/// Sorted by Value. When the list is not empty, InitializeMaterialCategories also puts an
		/// empty entry at index 0 and hands the same list to PartCodeValueHandle.FormulaUnits.
		/// </summary>
		private List<ApplicationSelectionListItem> _formulaUnits;
		private MaterialCategoryHandle[] _materialCategories;
		private MaterialCategoryHandle _selectedMaterialCategory;
		private bool _useMultiFacilityMode;
		private FacilityItem _selectedFacility;
		private List<ConsiderGroupItem> _considerGroups;
		private ConsiderGroupItem _selectedConsiderGroup;

		/// <summary>
		/// The one material whose stock lengths the lumber grid shows.
		/// </summary>
		private MaterialPartCodeItem _activeMaterialItem;
		private ObservableCollection<FacilityItem> _facilities = new ObservableCollection<FacilityItem>();
		#endregion Private Fields

		public DelegateCommand<FacilityItem> FacilitySelectionChangedCommand { get; private set; }
		/// <summary>
		/// This list is exposed through SelectedMaterialItems and is changed in place. After
		/// changing it, call SetSelectedMaterialItems so the delayed snapshot and the command
		/// states catch up.
		/// </summary>
		private readonly List<MaterialPartCodeItem> _selectedMaterialItems = new List<MaterialPartCodeItem>();
		/// <summary>
		/// A copy taken by SetSelectedMaterialItems. It is replaced on each call, not updated in
		/// place.
		/// </summary>
		private List<MaterialPartCodeItem> _selectedMaterialItemsDelayed;
		/// <summary>
		/// Refilled in place by OnLumberSelectionChanged. The change dialog, IsSpecialOrder edits
		/// and Remove Custom Length act on every item in it.
		/// </summary>
		private readonly ObservableCollection<LumberPartCodeItem> _selectedLumberItems = new ObservableCollection<LumberPartCodeItem>();
		public DelegateCommand ChangePartCodesCommand { get; private set; }
		public DelegateCommand AddCustomLengthCommand { get; private set; }
		public DelegateCommand RemoveCustomLengthCommand { get; private set; }

		private bool _useStockLengths;
		public DelegateCommand<object> SelectedLumberChangedCommand { get; private set; }
		public DelegateCommand<GridControl> ResetGridCommand { get; private set; }
		public override MaterialNavigationEnum MaterialNavigationId => MaterialNavigationEnum.PartCodes;

		public IEnumerable<Guid> Qualifiers => Data.Qualifiers;

		/// <summary>
		/// This View's displayable name for Reporting.
		/// </summary>
		public string ModelDisplayName => Resource.Navigation_PartCodes;

		public override string TelemetryScreenName => "Part Codes";

		public List<ApplicationSelectionListItem> FormulaUnits
		{
			get => _formulaUnits;
			// Stores a new sorted list instead of the caller's list, so later changes to the
			// argument are not seen here. A null value throws from OrderBy.
			set =>
				// Alpha, blank on top
				_formulaUnits = value.OrderBy(f => f.Value)
					.ToList();
		}

		/// <summary>
		/// Reads the static MMSController.DataHandle on every access; the constructor refuses to
		/// run while it is null.
		/// </summary>
		internal DataHandle Data => MMSController.DataHandle;
		internal BlockHandle Block => Data.SelectedBlockHandle;

		public IEnumerable<MaterialCategoryHandle> MaterialCategories => _materialCategories;
		public MaterialCategoryHandle SelectedMaterialCategory
		{
			get => _selectedMaterialCategory;
			// A null value throws, and assigning the current category returns early without
			// touching the grid layouts. Layouts are persisted before the switch and restored only
			// after OnSelectedMaterialCategoryChanged has rebuilt the columns. The lumber grid
			// takes part only while UseStockLengths is on.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(SelectedMaterialCategory));
				}

				if (value == _selectedMaterialCategory)
				{
					return;
				}

				_viewMaterial.PersistCustomizationControlsByMaterialCategory();
				if (UseStockLengths)
				{
					_viewLumber.PersistCustomizationControlsByMaterialCategory();
				}
				_selectedMaterialCategory = value;
				// Also updates the model's own selection, which DoSave checks again before
				// committing.
				Data.MaterialCategoryCollection.Selected = _selectedMaterialCategory;
				_partCodeListBuilder.MaterialCategory = _selectedMaterialCategory;

				OnSelectedMaterialCategoryChanged();

				OnPropertyChanged(nameof(SelectedMaterialCategory));
				OnPropertyChanged(nameof(ColumnSpan));

				_viewMaterial.RestoreCustomizationControlsByMaterialCategory();
				if (UseStockLengths)
				{
					_viewLumber.RestoreCustomizationControlsByMaterialCategory();
				}
			}
		}

		public PropertyTypeCollection PropertyTypes => Data.PropertyTypeCollection;
		public bool UseMultipleFacilityMode
		{
			get => _useMultiFacilityMode;
			// Only LoadFacilities sets this. It is true when the businesses together have more
			// than one facility.
			private set => Set(ref _useMultiFacilityMode, value);
		}
		public FacilityItem SelectedFacility
		{
			get => _selectedFacility;
			set => SetObject(ref _selectedFacility, value);
		}

		public ObservableCollection<FacilityItem> Facilities
		{
			get => _facilities;
			// A null value is stored as an empty collection. Handlers move from the old items to
			// the new ones, so only current items raise SelectedFacilities, and only when
			// SetObject reports a change.
			private set
			{
				var oldValue = _facilities;
				if (SetObject(ref _facilities, value ?? new ObservableCollection<FacilityItem>()))
				{
					if (oldValue != null)
					{
						foreach (var item in oldValue)
						{
							item.PropertyChanged -= OnFacilityItemPropertyChanged;
						}
						oldValue.CollectionChanged -= OnFacilitiesCollectionChanged;
					}

					if (_facilities != null)
					{
						foreach (var item in _facilities)
						{
							item.PropertyChanged += OnFacilityItemPropertyChanged;
						}
						_facilities.CollectionChanged += OnFacilitiesCollectionChanged;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the per-item IsSelected subscription in step with items added to or removed from
		/// Facilities after it was assigned.
		/// </summary>
		private void OnFacilitiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			if (args.NewItems != null)
			{
				foreach (FacilityItem newFac in args.NewItems)
				{
					newFac.PropertyChanged += OnFacilityItemPropertyChanged;
				}
			}
			if (args.OldItems != null)
			{
				foreach (FacilityItem oldFac in args.OldItems)
				{
					oldFac.PropertyChanged -= OnFacilityItemPropertyChanged;
				}
			}
		}

		/// <summary>
		/// Only IsSelected changes matter here; re-raising SelectedFacilities makes bindings query
		/// the filter again.
		/// </summary>
		private void OnFacilityItemPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if (args.PropertyName == nameof(FacilityItem.IsSelected))
			{
				OnPropertyChanged(nameof(SelectedFacilities));
			}
		}

		/// <summary>
		/// A deferred Where over Facilities. What it yields depends on selection at the moment it
		/// is enumerated, not when the property was read.
		/// </summary>
		public IEnumerable<FacilityItem> SelectedFacilities => GetSelectedFacilities();

		public List<ConsiderGroupItem> ConsiderGroups
		{
			get => _considerGroups;
			set => SetObject(ref _considerGroups, value);
		}

		public ConsiderGroupItem SelectedConsiderGroup
		{
			get => _selectedConsiderGroup;
			// Runs its body only on a real change. It pushes the group, or null, to the block's
			// selection and to the builder, then replaces FilteredMaterials with the builder's
			// items for the new filter.
			set
			{
				if (SetObject(ref _selectedConsiderGroup, value))
				{
					Block.ConsiderGroupCollection.Selected = _selectedConsiderGroup?.ConsiderGroup;
					_partCodeListBuilder.ConsiderGroup = _selectedConsiderGroup;
					FilteredMaterials = new ObservableCollection<MaterialPartCodeItem>(_partCodeListBuilder.Items);
				}
			}
		}

		public MaterialPartCodeItem ActiveMaterialItem
		{
			get => _activeMaterialItem;
			// Runs its body only on a real change, then reloads the lumber rows.
			// LoadLumberPartCodes returns early while the stock grid is hidden.
			set
			{
				if (SetObject(ref _activeMaterialItem, value))
				{
					if (IsStockControlVisible)
					{
						// Queued at background priority so the grid finishes its own selection
						// handling first. The count is read when the action runs. If several
						// materials are selected then, the grid selection shrinks to the active
						// item, because the lumber grid serves one material.
						Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
							{
								if (_selectedMaterialItems.Count > 1)
								{
									_viewMaterial._materialPartCodesGridControl.UnselectAll();
									_viewMaterial._materialPartCodesGridControl.SelectedItem = _activeMaterialItem;
								}
							}));
					}
					LoadLumberPartCodes();

				}

				// Material Partcodes selected item has changed, load Lumber Part Codes to match new system material item
			}
		}

		public List<MaterialPartCodeItem> SelectedMaterialItems => _selectedMaterialItems;
		internal List<MaterialPartCodeItem> SelectedMaterialItemsDelayed => _selectedMaterialItemsDelayed;

		/// <summary>
		/// With the stock grid visible the material grid selects whole rows one at a time.
		/// Otherwise it allows cell selection across several rows, and the change dialog relies on
		/// that.
		/// </summary>
		public TableViewSelectMode TableViewSelectMode => !IsStockControlVisible ? TableViewSelectMode.Cell : TableViewSelectMode.Row;

		public MultiSelectMode MultiSelectMode => !IsStockControlVisible ? MultiSelectMode.Row : MultiSelectMode.None;

		public ObservableCollection<LumberPartCodeItem> SelectedLumberItems => _selectedLumberItems;

		public bool UseStockLengths
		{
			get => _useStockLengths;
			// Turning this off saves the lumber layout first. Turning it on keeps only the last
			// selected material, reloads the lumber rows and restores the lumber layout. Enabling
			// it on a category that is not a stock-length category changes only the flags, because
			// LoadLumberPartCodes returns while IsStockControlVisible is false.
			set
			{
				if (_useStockLengths != value)
				{
					if (!value)
					{
						_viewLumber.PersistCustomizationControlsByMaterialCategory();
					}

					_useStockLengths = value;

					OnPropertyChanged(nameof(UseStockLengths));
					OnPropertyChanged(nameof(IsStockControlVisible));
					OnPropertyChanged(nameof(ColumnSpan));
					OnPropertyChanged(nameof(MultiSelectMode));
					OnPropertyChanged(nameof(TableViewSelectMode));

					if (_useStockLengths)
					{
						if (_selectedMaterialItems.Count > 1)
						{
							// For example, with materials A, B and C selected in that order, only
							// C stays selected and becomes the active item.
							var lastSelectedItem = _selectedMaterialItems.Last();
							_selectedMaterialItems.Clear();
							_selectedMaterialItems.Add(lastSelectedItem);
							SetSelectedMaterialItems();
							ActiveMaterialItem = lastSelectedItem;
						}

						LoadLumberPartCodes();

						_viewLumber.RestoreCustomizationControlsByMaterialCategory();
					}
				}
			}
		}

		/// <summary>
		/// Needs both the user switch and a stock-length category. Grid modes, lumber loading and
		/// the command checks follow this flag, not UseStockLengths alone.
		/// </summary>
		public bool IsStockControlVisible => _useStockLengths && _selectedMaterialCategory.IsStockLength;

		public ObservableCollection<MaterialPartCodeItem> FilteredMaterials
		{
			get => _filteredMaterials;
			// Same pattern as Facilities: null becomes an empty collection, and each item's
			// PropertyChanged is routed to the list builder's OnMaterialPartCodePropertyChanged.
			set
			{
				var oldValue = _filteredMaterials;
				if (SetObject(ref _filteredMaterials, value ?? new ObservableCollection<MaterialPartCodeItem>()))
				{
					if (oldValue != null)
					{
						foreach (var item in oldValue)
						{
							item.PropertyChanged -= _partCodeListBuilder.OnMaterialPartCodePropertyChanged;
						}
						oldValue.CollectionChanged -= FilteredMaterialsCollectionChanged;
					}

					if (_filteredMaterials != null)
					{
						foreach (var item in _filteredMaterials)
						{
							item.PropertyChanged += _partCodeListBuilder.OnMaterialPartCodePropertyChanged;
						}
						_filteredMaterials.CollectionChanged += FilteredMaterialsCollectionChanged;
					}
				}
			}
		}
		public ObservableCollection<LumberPartCodeItem> LumberPartCodes
		{
			get => _lumberPartCodes;
			// Same pattern again, routing item edits to OnLumberPartCodePropertyChanged. Assigning
			// null is how callers clear the grid, and it still leaves a usable empty collection.
			set
			{
				var oldValue = _lumberPartCodes;
				if (SetObject(ref _lumberPartCodes, value ?? new ObservableCollection<LumberPartCodeItem>()))
				{
					if (oldValue != null)
					{
						foreach (var item in oldValue)
						{
							item.PropertyChanged -= OnLumberPartCodePropertyChanged;
						}
						oldValue.CollectionChanged -= LumberPartCodesCollectionChanged;
					}

					if (_lumberPartCodes != null)
					{
						foreach (var item in _lumberPartCodes)
						{
							item.PropertyChanged += OnLumberPartCodePropertyChanged;
						}
						_lumberPartCodes.CollectionChanged += LumberPartCodesCollectionChanged;
					}
				}
			}
		}

		/// <summary>
		/// 1 when the stock-length grid is visible, 2 otherwise. It is raised wherever
		/// IsStockControlVisible can change.
		/// </summary>
		public int ColumnSpan => IsStockControlVisible ? 1 : 2;

		#region Change Code properties

		/// <summary>
		/// Values from the last accepted Change Part Codes dialog, used to prefill the next one.
		/// InitializeMaterialCategories clears only the inventory unit.
		/// </summary>
		private ApplicationSelectionListItem _changeInventoryUnit;
		private string _changePartCode;

		#endregion Change Code properties

		#region Validation

		/// <summary>
		/// Loaded on demand by GetLocalValidationSettings. It stays null when RuleManager has no
		/// entry for this assembly, so the lookup runs again on the next call.
		/// </summary>
		private ValidationSettings _validationSettings;

		#endregion Validation

		private ObservableCollection<MaterialPartCodeItem> _filteredMaterials;
		private ObservableCollection<LumberPartCodeItem> _lumberPartCodes;

		public PartCodeViewModel(IEventAggregator eventAggregator, BusinessLevelModifierViewModel modifier, Guid shellId, SavableViewModelDependencies dependencies)
			: base(eventAggregator, dependencies, modifier, shellId)
		{
			if (MMSController.DataHandle == null)
			{
				throw new ArgumentNullException($"{nameof(MMSController)}.{nameof(MMSController.DataHandle)}");
			}

			AddCustomLengthCommand = new DelegateCommand(OnAddCustomLength);
			// Enabled only while the stock grid is visible and at least one lumber row is
			// selected. It is re-checked when the lumber or material selection changes.
			RemoveCustomLengthCommand = new DelegateCommand(OnRemoveCustomLength, () => IsStockControlVisible && SelectedLumberItems?.Any() == true);
			ChangePartCodesCommand = new DelegateCommand(OnChangePartCodes, CanChangePartCodes);
			FacilitySelectionChangedCommand = new DelegateCommand<FacilityItem>(OnFacilitySelectionChanged);
			SelectedLumberChangedCommand = new DelegateCommand<object>(OnLumberSelectionChanged);
			ResetGridCommand = new DelegateCommand<GridControl>(OnResetGrid);

			// Going through the setter installs an empty collection with its CollectionChanged
			// handler, so later code can add rows without a null check.
			LumberPartCodes = null;

			// Must follow command creation, because it raises CanExecuteChanged on
			// RemoveCustomLengthCommand and ChangePartCodesCommand.
			SetSelectedMaterialItems();

			InitializeMaterialCategories();
			// Starts with a single All entry until OnSelectedMaterialCategoryChanged loads the
			// real groups for a category.
			_considerGroups = new List<ConsiderGroupItem> { new ConsiderGroupItem(MaterialManagementUIHelpers.GetComboBoxOptionString(ComboBoxOptions.All)) };
			// A builder tied only to this view model. InitModel replaces it with one that also
			// knows the facilities and the category.
			_partCodeListBuilder = new PartCodeListBuilder(this);

			LockZone = MaterialSoftLock.LockingZone.PartCodes;
		}

		#region Validation Configuration

		/// <summary>
		/// Clones the validation object, the property, each rule group and each rule, and links
		/// each clone to its cloned parent. Each cloned rule is stamped with messageHeader, so the
		/// shared settings stay unchanged. The result is empty when the settings, the object or the
		/// property is missing.
		/// </summary>
		private Collection<RuleBase> GetRules(string messageHeader, RulesPathInfo rulesPathInfo)
		{
			var rules = new Collection<RuleBase>();

			var validationObj = _validationSettings?[rulesPathInfo.ValidationObjectName];

			if (validationObj != null)
			{
				var clonedValidatableObj = validationObj.Clone() as ValidationObject;
				var property = validationObj[rulesPathInfo.PropertyName];
				if (property != null)
				{
					var clonedProperty = property.Clone() as Property;
					clonedProperty.ValidationObject = clonedValidatableObj;

					var ruleGroups = property.RuleGroups;
					foreach (RuleGroup ruleGroup in ruleGroups)
					{
						var clonedRuleGroup = ruleGroup.Clone() as RuleGroup;
						clonedRuleGroup.Property = clonedProperty;

						foreach (RuleBase rule in ruleGroup.Rules)
						{
							var clonedRule = rule.Clone() as RuleBase;
							clonedRule.Group = clonedRuleGroup;
							clonedRule.MessageHeader = messageHeader;
							rules.Add(clonedRule);
						}
					}
				}
			}

			return rules;
		}

		/// <summary>
		/// Null entries are skipped; each remaining rule gives one BrokenRule.
		/// </summary>
		private List<BrokenRule> Parse(IEnumerable<RuleBase> errors)
		{
			var parsedErrors = new List<BrokenRule>();
			foreach (var error in errors.Where(x => x != null))
			{
				parsedErrors.Add(ParseInvalidRule(error));
			}

			return parsedErrors;
		}

		/// <summary>
		/// There are three cases. A formatted ID with parameters keeps those parameters. A
		/// formatted ID with a null or empty parameter array uses MessageHeader as its only
		/// parameter. Without a formatted ID, the plain MessageId is used.
		/// </summary>
		private BrokenRule ParseInvalidRule(RuleBase rule)
		{
			// ReSharper disable once PossibleNullReferenceException
			if (!string.IsNullOrEmpty(rule.FormattedMessageId))
			{
				if (rule.FormattedMessageParameters == null || rule.FormattedMessageParameters.Length == 0)
				{
					return new BrokenRule(rule.FormattedMessageId, new List<string> { rule.MessageHeader });
				}
				return new BrokenRule(rule.FormattedMessageId, rule.FormattedMessageParameters);
			}

			return new BrokenRule(rule.MessageId);
		}

		private void GetLocalValidationSettings()
		{
			if (_validationSettings != null)
			{
				return;
			}

			// Keyed by the full name of this assembly. On a miss the field stays null.
			_validationSettings = RuleManager.Instance.Rules.TryGetValue(typeof(PartCodeViewModel).Assembly.FullName, out var output) ? output : null;
		}

		#endregion Validation Configuration

		/// <summary>
		/// Commits the whole model and then records a PartCodes change for the organization in the
		/// exporter cache. Both calls share one try block, so a failed commit skips the cache
		/// update. Any exception is returned as a broken rule and is not rethrown.
		/// </summary>
		protected override ResultInfo DoSave()
		{
			var brokenRules = new List<BrokenRule>();

			try
			{
				// Verify the selected MaterialCategory has been synced with the Model.
				// Why? MaterialsListModifiers use MaterialCategoryCollection.Selected (code smell)

				if (_selectedMaterialCategory != Data.MaterialCategoryCollection.Selected)
				{
					Data.MaterialCategoryCollection.Selected = _selectedMaterialCategory;
				}

				MMSController.CommitChanges();

				MaterialsExporterCache.AddChangesToCache(_modifier.OrganizationId, UpdatedMaterialsSectionFlags.PartCodes);
			}
			catch (Exception ex)
			{
				var exceptionMessage = ex.Message;
				// Only one level is unwrapped: an inner exception's message replaces the outer
				// one, and an empty result falls back to fixed text.
				if (ex.InnerException != null)
				{
					exceptionMessage = ex.InnerException.Message;
				}
				if (string.IsNullOrEmpty(exceptionMessage))
				{
					exceptionMessage = "Missing excpetion text";
				}
				brokenRules.Add(new BrokenRule(exceptionMessage));
			}

			return new ResultInfo(brokenRules);
		}

		/// <summary>
		/// Does nothing until both grids have registered through InitModel. Otherwise it reloads
		/// categories from the model and rebuilds facilities while keeping the previous selection
		/// by ID. It then rebuilds the builder, which reloads materials, and reloads the lumber
		/// rows. The category is assigned to the field directly, so no layout is persisted or
		/// restored here.
		/// </summary>
		public override void RefreshView()
		{
			if (_viewMaterial == null
				|| _viewLumber == null)
			{
				return;
			}

			// ToList takes the IDs now, because LoadFacilities replaces every FacilityItem and
			// SelectedFacilities is a deferred query.
			var facIds = SelectedFacilities.Select(facItem => facItem.Id).ToList();
			var selectedFacilityId = SelectedFacility?.Id;

			InitializeMaterialCategories();
			OnPropertyChanged(nameof(MaterialCategories));
			OnPropertyChanged(nameof(SelectedMaterialCategory));
			LoadFacilities();
			foreach (var fac in Facilities)
			{
				fac.IsSelected = facIds.Contains(fac.Id);
			}

			// Becomes null when the previously focused facility no longer exists.
			SelectedFacility = Facilities.FirstOrDefault(fac => fac.Id == selectedFacilityId);

			InitializePartCodeBuilder();
			LoadLumberPartCodes();
		}

		private void InitializeMaterialCategories()
		{
			// Obsolete categories are left out of the list. The fallback selection, however, takes
			// the first entry of the full collection, and First throws if that collection is
			// empty.
			_materialCategories = Data.MaterialCategoryCollection.Where(mc => !mc.IsObsolete).ToArray();
			_selectedMaterialCategory = Data.MaterialCategoryCollection.Selected;
			if (_selectedMaterialCategory == null)
			{
				_selectedMaterialCategory = Data.MaterialCategoryCollection.First();
			}

			// get the formula unit selection list category
			var category = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>()
				.Get(PartCodeValueHandle.FormulaUnitSelectionListCategoryId);
			// alpha, blank on top
			_formulaUnits = category.ApplicationSelectionListItems
				.OrderBy(f => f.Value)
				.ToList();
			if (_formulaUnits.Any())
			{
				// The empty entry gets Guid.Empty and the count before insertion as its third
				// argument; for three units that value is 3.
				_formulaUnits.Insert(0, new ApplicationSelectionListItem(Guid.Empty, string.Empty, _formulaUnits.Count, category.Id));
			}
			// Publishes the list statically to PartCodeValueHandle, so every part code value sees
			// the same units.
			PartCodeValueHandle.FormulaUnits = _formulaUnits;

			_changeInventoryUnit = null;
		}

		/// <summary>
		/// Order matters here. Facilities load first, and the item at index 0 is focused and marked
		/// selected. The builder is built next so its selected facilities include that item. The
		/// grid layout is restored last, once the columns exist. LoadFacilities always puts the
		/// parameterless FacilityItem first, so SelectedFacility is not null at this point.
		/// </summary>
		internal void InitModel(MaterialPartCodeGrid view)
		{
			_viewMaterial = view;

			LoadFacilities();
			SelectedFacility = _facilities.FirstOrDefault();
			if (SelectedFacility != null)
			{
				SelectedFacility.IsSelected = true;
			}
			InitializePartCodeBuilder();

			_viewMaterial.RestoreCustomizationControlsByMaterialCategory();

			_viewMaterial._materialPartCodesGridControl.IsVisibleChanged += OnVisibilityChanged;
		}

		private void OnResetGrid(GridControl grid)
		{
			DxGridHelper.ResetAllGridColumnsToVisible(grid);
		}

		/// <summary>
		/// Acts only when the grid is hidden. It saves both layouts and removes part codes without
		/// a value from the system set and from each facility set.
		/// </summary>
		private void OnVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (!(bool)e.NewValue)
			{
				_viewMaterial.PersistCustomizationControlsByMaterialCategory();
				if (IsStockControlVisible)
				{
					_viewLumber.PersistCustomizationControlsByMaterialCategory();
				}
				_partCodeListBuilder.SystemPartCodes.RemovePartCodesWithNoValue();
				foreach (var pc in _partCodeListBuilder.FacilityPartCodesList)
				{
					pc.RemovePartCodesWithNoValue();
				}
			}
		}

		/// <summary>
		/// Multi-facility mode needs more than one facility across all businesses. In that mode
		/// each facility gets an unselected item after a leading parameterless item. With one
		/// facility or none, that parameterless item is the only entry.
		/// </summary>
		private void LoadFacilities()
		{
			var facilities = GetSortedFacilityList();
			UseMultipleFacilityMode = facilities.Count > 1;
			if (_useMultiFacilityMode)
			{
				Facilities = new ObservableCollection<FacilityItem>(facilities.Select(fac => new FacilityItem(fac, false)));
				Facilities.Insert(0, new FacilityItem());
			}
			else
			{
				Facilities = new ObservableCollection<FacilityItem> { new FacilityItem() };
			}
		}

		private void InitializePartCodeBuilder()
		{
			// Receives the deferred selected-facilities query rather than a snapshot.
			// OnSelectedMaterialCategoryChanged then reloads everything against this new builder.
			_partCodeListBuilder = new PartCodeListBuilder(this, GetSortedFacilityList(), GetSelectedFacilities(), _selectedMaterialCategory);
			OnSelectedMaterialCategoryChanged();
		}

		private List<FacilityHandle> GetSortedFacilityList()
		{
			// Flattens the facilities of every business and orders them by Name. That order sets
			// both the facility list and the builder's facility sets.
			return Data.BusinessCollection.SelectMany(b => b.FacilityCollection).OrderBy(f => f.Name).ToList();
		}

		private void OnSelectedMaterialCategoryChanged()
		{
			// MaterialCategory has changed; reload all material items

			// reset ConsiderGroup
			_selectedConsiderGroup = null;

			ConsiderGroupItem selectedConsiderGroup = null;
			_considerGroups = MaterialManagementUIHelpers.GetConsiderListFilterItemValues(Block.ConsiderGroupCollection, Data.ApplicationCategoryCollection, _selectedMaterialCategory);
			// The field was just cleared, so this branch runs: the first group of the new list is
			// picked, and the block's selection is cleared. First throws if the helper returns no
			// groups.
			if (_selectedConsiderGroup == null || !_considerGroups.Any(cg => cg.ConsiderGroupID == _selectedConsiderGroup.ConsiderGroupID))
			{
				selectedConsiderGroup = _considerGroups.First();
				Block.ConsiderGroupCollection.Selected = null;
			}
			_partCodeListBuilder.ConsiderGroup = selectedConsiderGroup;
			// Clears FilteredMaterials to an empty collection and rebuilds the columns. The items
			// are filled afterwards by the SelectedConsiderGroup setter.
			LoadMaterialPartCodes();
			if (IsStockControlVisible)
			{
				LoadLumberPartCodes();
			}

			OnPropertyChanged(nameof(ConsiderGroups));
			SelectedConsiderGroup = selectedConsiderGroup;

			if (_filteredMaterials == null)
			{
				FilteredMaterials = new ObservableCollection<MaterialPartCodeItem>(_partCodeListBuilder.Items.Where(matPat => matPat.PartCodeValue.HasValue));
			}

			// The first material of the new list becomes active, or null for an empty list, and
			// that change reloads the lumber rows.
			ActiveMaterialItem = _filteredMaterials.FirstOrDefault();

			OnPropertyChanged(nameof(IsStockControlVisible));
			OnPropertyChanged(nameof(MultiSelectMode));
			OnPropertyChanged(nameof(TableViewSelectMode));
			OnPropertyChanged(nameof(ColumnSpan));
		}

		/// <summary>
		/// Only stores the view. It must run before UseStockLengths or the category setter reach
		/// the lumber grid.
		/// </summary>
		internal void InitModel(LumberPartCodeGrid view)
		{
			_viewLumber = view;
		}

		/// <summary>
		/// Counts lumber rows while the stock grid is visible and material rows otherwise. The
		/// command is enabled only for two or more items, so a single selected row disables it.
		/// </summary>
		private bool CanChangePartCodes()
		{
			IEnumerable<IPartCodeItem> items = _selectedMaterialItems;

			if (IsStockControlVisible)
			{
				items = _selectedLumberItems;
			}

			var count = items.Count();

			return count > 1;
		}

		private void OnChangePartCodes()
		{
			var model = new ChangePartCodesViewModel(_formulaUnits)
			{
				InventoryUnit = _changeInventoryUnit,
				PartCode = _changePartCode
			};

			var view = new ChangePartCodesWindow(model);
			// Shown modally with a zero parent handle. Only a true dialog result applies the
			// changes; false or null leaves everything as it was.
			view.SetParentWinHnd(IntPtr.Zero);
			var dialogResult = view.ShowDialog();
			if (dialogResult == true)
			{
				// remember previous changes
				_changeInventoryUnit = model.InventoryUnit;
				_changePartCode = model.PartCode;

				IEnumerable<IPartCodeItem> items = _selectedMaterialItems;

				if (IsStockControlVisible)
				{
					items = _selectedLumberItems;
				}

				// Stop empty set being able to access a collection modified exception
				items = items.ToList();

				foreach (IPartCodeItem item in items)
				{
					// A null value from the dialog means leave the field alone. HasChanges is set
					// only when an item's value actually differs.
					if (_changePartCode != null && item.PartCodeValue.Text != _changePartCode)
					{
						item.PartCodeValue.Text = _changePartCode;
						HasChanges = true;
					}

					if (_changeInventoryUnit != null && _changeInventoryUnit.Id != item.PartCodeValue.InventoryUnitId)
					{
						item.PartCodeValue.InventoryUnitId = _changeInventoryUnit.Id;
						HasChanges = true;
					}
				}
			}
		}

		private void OnFacilitySelectionChanged(FacilityItem item)
		{
			// Bug 3974: There will always be one and only one facility column which is visible
			// it will be the only "checked" facility shown when there is only one facility
			SelectedFacility = item.IsSelected ? item : Facilities.FirstOrDefault(fac => fac.IsSelected);

			_partCodeListBuilder.SelectedFacilityItems = GetSelectedFacilities();
			FilteredMaterials = new ObservableCollection<MaterialPartCodeItem>(_partCodeListBuilder.Items);
			OnPropertyChanged("SelectedMaterialItems");
			OnPropertyChanged("SelectedLumberItems");

			// The lumber rows are cleared instead of rebuilt, so they stay empty until the active
			// material changes or a refresh runs.
			LumberPartCodes = null;
		}

		/// <summary>
		/// Keeps the builder's handler attached as rows are added to or removed from
		/// FilteredMaterials after it was assigned.
		/// </summary>
		private void FilteredMaterialsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
			{
				foreach (MaterialPartCodeItem item in e.OldItems)
				{
					item.PropertyChanged -= _partCodeListBuilder.OnMaterialPartCodePropertyChanged;
				}
			}
			if (e.NewItems != null)
			{
				foreach (MaterialPartCodeItem item in e.NewItems)
				{
					item.PropertyChanged += _partCodeListBuilder.OnMaterialPartCodePropertyChanged;
				}
			}
		}

		/// <summary>
		/// The same bookkeeping for LumberPartCodes, so rows inserted by CreateCustomLengths also
		/// report their edits.
		/// </summary>
		private void LumberPartCodesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
			{
				foreach (LumberPartCodeItem item in e.OldItems)
				{
					item.PropertyChanged -= OnLumberPartCodePropertyChanged;
				}
			}
			if (e.NewItems != null)
			{
				foreach (LumberPartCodeItem item in e.NewItems)
				{
					item.PropertyChanged += OnLumberPartCodePropertyChanged;
				}
			}
		}

		private void OnLumberSelectionChanged(object parameter)
		{
			_selectedLumberItems.Clear();
			// The parameter must be an IList<object> of LumberPartCodeItem, or the casts throw.
			// The existing collection is refilled instead of replaced, so bindings keep the same
			// instance.
			foreach (LumberPartCodeItem item in (IList<object>)parameter)
			{
				_selectedLumberItems.Add(item);
			}

			RemoveCustomLengthCommand.RaiseCanExecuteChanged();
			ChangePartCodesCommand.RaiseCanExecuteChanged();
		}

		#region Material Category Grid Methods

		private void LoadMaterialPartCodes()
		{
			FilteredMaterials = new ObservableCollection<MaterialPartCodeItem>();

			var materialCategory = _selectedMaterialCategory;

			_selectedMaterialItems.Clear();
			SetSelectedMaterialItems();
			var propertyTypes = PropertyTypes;
			var columns = _viewMaterial.GridColumns;

			// Walks from the end so that RemoveAt does not shift indexes still to be visited. Only
			// tagged columns go, which are the ones this method inserted. Untagged columns stay.
			for (var columnIndex = columns.Count - 1; columnIndex >= _numberOfColumnsToKeepOnLeft; columnIndex--)
			{
				if (columns[columnIndex].Tag != null)
				{
					columns.RemoveAt(columnIndex);
				}
			}

			if (materialCategory != null)
			{
				// Tracks how many columns sit after the fixed block, so each insert lands just
				// before them. With 4 fixed columns and 2 untagged trailing ones, this value is 2.
				// The first property column goes to 6 - 2 = 4 and the next to 7 - 2 = 5, which
				// keeps the category's order.
				var lastFixedColumnIndex = columns.Count - _numberOfColumnsToKeepOnLeft;
				foreach (var column in materialCategory.GetDisplayPropertyTypes(propertyTypes))
				{
					var gridColumn = UnboundGridColumnBuilder.Create(column);
					var columnIndex = columns.Count - lastFixedColumnIndex;
					columns.Insert(columnIndex, gridColumn);
				}
				// Renumbers VisibleIndex to match the collection order after the inserts.
				for (var i = 0; i < columns.Count; i++)
				{
					columns[i].VisibleIndex = i;
				}
			}
		}

		/// <summary>
		/// Builds one row per distinct stock length for the active material. Lengths come from the
		/// model, unless the material is obsolete, and from the system and facility part codes.
		/// They are merged with the tolerance comparer and sorted. Each row shows every source's
		/// part code joined in order, system first. Its special-order flag is true or false when
		/// all sources agree and null when they differ.
		/// </summary>
		private void LoadLumberPartCodes()
		{
			if (!IsStockControlVisible)
			{
				return;
			}

			if (ActiveMaterialItem == null)
			{
				LumberPartCodes = null;
				return;
			}

			var materialId = ActiveMaterialItem.MaterialId;
			var systemMaterialPartCode = _partCodeListBuilder.HasSystemItem
				? _partCodeListBuilder.SystemPartCodes.FindByMaterialID(materialId)
				: null;

			var partCode = new List<PartCodeMaterialWrapper>();
			foreach (var facilityPartCode in _partCodeListBuilder.FacilityPartCodesList)
			{
				// A facility set without this material still adds a wrapper. Its column appears
				// with empty text, and the wrapper yields no lengths.
				var partCodeMaterialHandle = facilityPartCode.FindByMaterialID(materialId);
				partCode.Add(new PartCodeMaterialWrapper(partCodeMaterialHandle));
			}

			// A null facility item maps to Guid.Empty. The costing blocks of these facilities
			// decide which model stock lengths appear.
			var selectedFacilityIds = _partCodeListBuilder.GetSelectedFacilities().Select(f => f?.Id ?? Guid.Empty);
			var selectedBlockIds = DataModel.Instance.BlockCache.GetDistinctCostingBlockIds(selectedFacilityIds).ToList();
			var selectedFacilityIdSet = new HashSet<Guid>(selectedFacilityIds);
			if (_partCodeListBuilder.HasSystemItem)
			{
				// Guid.Empty stands for the system entry, so the tooltip gets a line for it.
				selectedFacilityIdSet.Add(Guid.Empty);
			}
			var stockLengthInfos = new List<LumberPartCodeItem>();

			var allStockLengths = ActiveMaterialItem.IsObsolete ? // obsolete items don't have stock lengths loaded in the model
				new HashSet<StockLength>(_stockLengthEqualityComparer) :
				new HashSet<StockLength>(Data.GetMaterialStockLengths(materialId, selectedBlockIds, _tolerance), _stockLengthEqualityComparer);

			if (systemMaterialPartCode != null)
			{
				foreach (var item in systemMaterialPartCode.PartCodeItemCollection)
				{
					allStockLengths.Add(item.StockLength);
				}
			}

			foreach (var item in partCode)
			{
				foreach (var sl in item.GetPartCodeStockLengths())
				{
					allStockLengths.Add(sl);
				}
			}

			foreach (var stockLength in allStockLengths.OrderBy(l => l, _stockLengthComparer))
			{
				var displayText = new TextList();
				var mixed = false;
				var specialOrder = false;
				var inventoryUnitLookup = new Dictionary<Guid, PartCodeValueHandle>();

				if (systemMaterialPartCode != null)
				{
					var systemPartCodeItem = systemMaterialPartCode.PartCodeItemCollection.FirstOrDefault(i => i.StockLength.IsMatch(stockLength, _tolerance));
					if (systemPartCodeItem != null)
					{
						displayText.Add(systemPartCodeItem.PartCodeValue.Text);
						if (systemPartCodeItem.PartCodeValue.IsSpecialOrder == true)
						{
							specialOrder = true;
						}
						else
						{
							mixed = true;
						}
						// Dictionary.Add throws on a repeated key. Each source must therefore
						// carry a distinct facility ID, with Guid.Empty used by the system entry.
						inventoryUnitLookup.Add(Guid.Empty, systemPartCodeItem.PartCodeValue);
					}
					else
					{
						displayText.Add(string.Empty);
						mixed = true;
					}
				}
				else if (_partCodeListBuilder.HasSystemItem)
				{
					displayText.Add(string.Empty);
					mixed = true;
				}

				foreach (var fp in partCode)
				{
					var facilityPartCodeItem = fp.GetPartCodeItem(stockLength, _tolerance);
					if (facilityPartCodeItem != null)
					{
						displayText.Add(facilityPartCodeItem.PartCodeValue.Text);
						if (facilityPartCodeItem.PartCodeValue.IsSpecialOrder == true)
						{
							specialOrder = true;
						}
						else
						{
							mixed = true;
						}
						inventoryUnitLookup.Add(fp.FacilityId, facilityPartCodeItem.PartCodeValue);
					}
					else
					{
						displayText.Add(string.Empty);
						mixed = true;
					}
				}

				// Takes the inventory unit of the first recorded source. When there is no source,
				// or its unit is null, the row falls back to Guid.Empty.
				var inventoryUnitId = inventoryUnitLookup.Select(p => p.Value.InventoryUnitId).FirstOrDefault();
				if (inventoryUnitId == null)
				{
					inventoryUnitId = Guid.Empty;
				}

				// Worked cases: when every source is special order, the flag is true; when no
				// source is, it is false. If the system entry is special and one facility has no
				// entry, both flags are set and the value is null.
				var specialOrderFlag = mixed && specialOrder ? null : (bool?)specialOrder;
				var stockLengthInfo = new LumberPartCodeItem
				(
					materialId,
					new PartCodeValueHandle(displayText.GetDisplayString(), inventoryUnitId, specialOrderFlag),
					stockLength,
					BuildTooltip(inventoryUnitLookup, selectedFacilityIdSet)
				);

				// The tolerance is static, so this also affects DeleteStockLengthPartCode and
				// other users of MaterialCategoryPartCodes.
				MaterialCategoryPartCodes.LengthTolerance = _tolerance; // Enusre the pcm is using the appropriate length tolerance!
				stockLengthInfos.Add(stockLengthInfo);
			}

			LumberPartCodes = new ObservableCollection<LumberPartCodeItem>(stockLengthInfos);
		}

		/// <summary>
		/// The sender must be a LumberPartCodeItem, or the method throws. Text and inventory-unit
		/// edits are sent for the edited row to the system set, when present, and to every facility
		/// set. An IsSpecialOrder edit is first copied to every selected lumber row, and each of
		/// those rows is then sent the same way.
		/// </summary>
		public void OnLumberPartCodePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var lumberPartCodeItem = sender as LumberPartCodeItem;
			if (lumberPartCodeItem == null)
			{
				throw new ArgumentOutOfRangeException(nameof(sender), $@"Must be of type {nameof(LumberPartCodeItem)} but is of type {sender.GetType()}.");
			}

			if (e.PropertyName == "Text")
			{
				if (_partCodeListBuilder.HasSystemItem)
				{
					_partCodeListBuilder.SystemPartCodes.OnLumberPartCodeTextChanged(lumberPartCodeItem);
				}
				foreach (var pcm in _partCodeListBuilder.FacilityPartCodesList)
				{
					pcm.OnLumberPartCodeTextChanged(lumberPartCodeItem);
				}
			}
			else if (e.PropertyName == "InventoryUnitId")
			{
				if (_partCodeListBuilder.HasSystemItem)
				{
					_partCodeListBuilder.SystemPartCodes.OnLumberPartCodeInventoryUnitIdChanged(lumberPartCodeItem);
				}
				foreach (var pcm in _partCodeListBuilder.FacilityPartCodesList)
				{
					pcm.OnLumberPartCodeInventoryUnitIdChanged(lumberPartCodeItem);
				}
			}
			else if (e.PropertyName == "IsSpecialOrder")
			{
				foreach (var item in _selectedLumberItems)
				{
					item.PartCodeValue.IsSpecialOrder = lumberPartCodeItem.PartCodeValue.IsSpecialOrder;

					if (_partCodeListBuilder.HasSystemItem)
					{
						_partCodeListBuilder.SystemPartCodes.OnLumberIsSpecialOrderChanged(item);
					}
					foreach (var pcm in _partCodeListBuilder.FacilityPartCodesList)
					{
						pcm.OnLumberIsSpecialOrderChanged(item);
					}
				}
			}
		}

		/// <summary>
		/// Writes one line per facility in Facilities order whose ID is in the set, as name, colon
		/// and part code text. Facilities missing from the lookup show an empty code. For example,
		/// Plant1 with A1 and Plant2 without an entry give "Plant1: A1" and "Plant2: " on separate
		/// lines.
		/// </summary>
		private string BuildTooltip(Dictionary<Guid, PartCodeValueHandle> partCodeLookup, HashSet<Guid> selectedFacilityIds)
		{
			var builder = new StringBuilder();
			foreach (var facility in Facilities)
			{
				var facilityId = facility.Id;
				if (selectedFacilityIds.Contains(facilityId))
				{
					if (builder.Length > 0)
					{
						builder.Append(Environment.NewLine);
					}
					var facilityName = facility.Name;
					builder.Append(facilityName);
					builder.Append(": ");
					builder.Append(partCodeLookup.TryGetValue(facilityId, out var pcValue)
						? pcValue.Text
						: string.Empty);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Deferred: enumerating the result later reads IsSelected at that time.
		/// </summary>
		private IEnumerable<FacilityItem> GetSelectedFacilities()
		{
			return Facilities.Where(fac => fac.IsSelected);
		}
		#endregion Material Category Grid Methods

		#region Add Custom Length
		private void OnAddCustomLength()
		{
			// Modal, with no owner handle, and its result is ignored here.
			var addCustom = new AddCustomLength(this, false);
			addCustom.SetParentWinHnd(IntPtr.Zero);
			addCustom.ShowDialog();
		}
		#endregion Add Custom Length

		#region Remove Custom Length
		/// <summary>
		/// For each selected row, the matching part code item is deleted from the system set and
		/// every facility set. The row is then removed from the grid and the view model is marked
		/// changed. The selection is emptied at the end.
		/// </summary>
		private void OnRemoveCustomLength()
		{
			foreach (var lumberPartCodeItem in SelectedLumberItems)
			{
				var materialId = lumberPartCodeItem.MaterialID;
				var stockLength = lumberPartCodeItem.StockLength;

				// remove the pc from the systempartcodematerial and each facility partcodematerial
				if (_partCodeListBuilder.HasSystemItem)
				{
					DeleteStockLengthPartCode(_partCodeListBuilder.SystemPartCodes, materialId, stockLength);
				}
				foreach (var pc in _partCodeListBuilder.FacilityPartCodesList)
				{
					DeleteStockLengthPartCode(pc, materialId, stockLength);
				}

				// remove it from the grid
				LumberPartCodes.Remove(lumberPartCodeItem);
				HasChanges = true;
			}

			SelectedLumberItems.Clear();
		}

		/// <summary>
		/// Nothing happens when the material is missing from the set or when no item lies within
		/// the static LengthTolerance of the length.
		/// </summary>
		private void DeleteStockLengthPartCode(MaterialCategoryPartCodes mcpc, Guid materialId, StockLength stockLength)
		{
			var matHandle = mcpc.FindByMaterialID(materialId);
			var pciHandle = matHandle?.PartCodeItemCollection.Find(stockLength, MaterialCategoryPartCodes.LengthTolerance);
			if (pciHandle != null)
			{
				mcpc.Delete(materialId, pciHandle);
			}
		}
		#endregion Remove Custom Length

		#region ICreatesCustomLengths Implementation
		/// <summary>
		/// A null lengths argument, or a usage with neither Regular nor Turboweb, throws. Otherwise
		/// the call does nothing unless the stock grid is visible and a material is active. Each
		/// new length gets an empty part code in the system set and in every facility set with a
		/// non-empty ID, and a row at its sorted position. A length already shown within tolerance
		/// is skipped, and so is a repeat inside the input.
		/// </summary>
		public void CreateCustomLengths(StockLengthUsageTypes usage, IEnumerable<float> lengths)
		{
			if (lengths == null) throw new ArgumentNullException(nameof(lengths));
			if (!(usage.HasFlag(StockLengthUsageTypes.Regular) || usage.HasFlag(StockLengthUsageTypes.Turboweb)))
			{
				throw new ArgumentOutOfRangeException(nameof(usage), "At a minimum, usage must include at least one of Usage.Regular or Usage.TurboWeb.");
			}
			if (!IsStockControlVisible || ActiveMaterialItem == null)
			{
				return;
			}

			var materialId = ActiveMaterialItem.MaterialId;
			var facilityIds = new HashSet<Guid>(_partCodeListBuilder.GetSelectedFacilities().Select(f => f?.Id ?? Guid.Empty));
			if (_partCodeListBuilder.HasSystemItem)
			{
				facilityIds.Add(Guid.Empty);
			}
			// Reuses the inventory unit of the first existing row. With no rows, or a null unit,
			// it falls back to Guid.Empty.
			var inventoryUnitId = LumberPartCodes.Select(lpc => lpc.PartCodeValue.InventoryUnitId).FirstOrDefault();
			if (inventoryUnitId == null)
			{
				inventoryUnitId = Guid.Empty;
			}
			var specialOrder = false; // if a custom length can be created, it can't be a special order

			// After the loop the selection holds exactly the newly created rows, and none when
			// every length already existed.
			SelectedLumberItems.Clear();
			foreach (var length in lengths)
			{
				var stockLength = new StockLength(length, usage);
				if (!LumberPartCodes.Any(pc => _stockLengthEqualityComparer.Equals(pc.StockLength, stockLength)))
				{
					var pcValue = new PartCodeValueHandle(string.Empty, inventoryUnitId, specialOrder);
					// The tooltip is built from an empty lookup, so each of its lines ends with an
					// empty part code.
					var lumberPCItem = new LumberPartCodeItem(materialId, pcValue, stockLength, BuildTooltip(new Dictionary<Guid, PartCodeValueHandle>(), facilityIds));

					// Don't use the LengthTolerance from MaterialSettings; the PartCodeMaterialCollection searches directly for the length.
					MaterialCategoryPartCodes.LengthTolerance = _tolerance;

					if (_partCodeListBuilder.HasSystemItem)
					{
						var itemHandle = new PartCodeItemHandle(stockLength, pcValue);
						_partCodeListBuilder.SystemPartCodes.Insert(materialId, Guid.Empty, itemHandle);
					}

					foreach (var pcm in _partCodeListBuilder.FacilityPartCodesList)
					{
						// Each set gets its own item handle, but all of them share the same
						// pcValue instance.
						var itemHandle = new PartCodeItemHandle(stockLength, pcValue);
						if (pcm.FacilityID != Guid.Empty)
						{
							pcm.Insert(materialId, pcm.FacilityID, itemHandle);
						}
					}

					int index;
					// Finds the first row whose length compares greater. For rows of 8, 10 and 14,
					// a new 12 stops at index 2 and is inserted there. A new 20 runs past the end
					// and is appended.
					for (index = 0; index < LumberPartCodes.Count; index++)
					{
						if (_stockLengthComparer.Compare(LumberPartCodes[index].StockLength, stockLength) > 0)
						{
							break;
						}
					}
					if (index < LumberPartCodes.Count)
					{
						LumberPartCodes.Insert(index, lumberPCItem);
					}
					else
					{
						LumberPartCodes.Add(lumberPCItem);
					}
					SelectedLumberItems.Add(lumberPCItem);
				}
			}
		}
		#endregion ICreatesCustomLengths Implementation

		#region MultiSelect Support

		internal void SetSelectedMaterialItems()
		{
			// A copy, so later changes to _selectedMaterialItems do not show in it until this
			// method runs again.
			_selectedMaterialItemsDelayed = _selectedMaterialItems.ToList();
			RemoveCustomLengthCommand.RaiseCanExecuteChanged();
			ChangePartCodesCommand.RaiseCanExecuteChanged();
		}

		#endregion MultiSelect Support

		#region Classes

		/// <summary>
		/// Makes a facility set without the material act as an empty one. FacilityId becomes
		/// Guid.Empty, GetPartCodeItem returns null and no stock lengths are yielded, which keeps
		/// one text slot per facility set in each lumber row.
		/// </summary>
		private class PartCodeMaterialWrapper
		{
			private readonly PartCodeMaterialHandle _facilityPartCode;

			public Guid FacilityId => _facilityPartCode?.FacilityId ?? Guid.Empty;

			public PartCodeMaterialWrapper(PartCodeMaterialHandle facilityPartCode)
			{
				_facilityPartCode = facilityPartCode;
			}

			public PartCodeItemHandle GetPartCodeItem(StockLength stockLength, float tolerance)
			{
				return _facilityPartCode?.PartCodeItemCollection.FirstOrDefault(i => i.StockLength.IsMatch(stockLength, tolerance));
			}

			public IEnumerable<StockLength> GetPartCodeStockLengths()
			{
				return _facilityPartCode?.PartCodeItemCollection.Select(i => i.StockLength) ?? Enumerable.Empty<StockLength>();
			}
		}

		/// <summary>
		/// An immutable pairing of an ID with a name.
		/// </summary>
		private class InventoryUnitWrapper
		{
			private readonly Guid _id;
			private readonly string _name;

			public Guid Id => _id;

			public string Name => _name;

			public InventoryUnitWrapper(Guid id, string name)
			{
				_id = id;
				_name = name;
			}
		}

		#endregion
	}
}
