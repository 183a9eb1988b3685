/*
 * Lets the user derive odd-size materials from a chosen source material and keep the odd-size
 * list. Picking a source category loads its licensed materials into a grid, filtered by inventory
 * state and consider group. The first shown source fills the width, depth and nominal fields, and
 * width and depth are checked against limits from the general settings. Adding builds a handle
 * with a derived name and size, and marks it in each application category of the source category's
 * application group. New and removed odd sizes stay in the in-memory list until Save writes them
 * to the odd-size category and the block inventory. Editing mode fills the fields from the
 * selected odd size instead of the source.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace LormeNix.Materials.View.UserDefined
{
	/// <summary>
	/// The constructor sets up state without loading sources; InitModel must be called once the
	/// window exists so the available grid is filled.
	/// </summary>
	public sealed class OddSizeMaterialViewModel : Foundation.UI.ViewModel.ValidatableViewModel
	{
		/// <summary>
		/// Window whose grids get their property columns rebuilt; when null, LoadAvailables and
		/// LoadOddSizes return without doing anything.
		/// </summary>
		private readonly OddSizeMaterialWindow _view;
		private readonly UserDefinedViewModel _parentViewModel;
		/// <summary>
		/// Target category: new items are built for it, its MaterialCollection is searched for
		/// obsolete matches to recall, and Save writes the final list back into it.
		/// </summary>
		private readonly OddSizeCategoryHandle _oddSizeMaterialCategory;

		/// <summary>
		/// Count of leading columns in the available grid that are never removed when property
		/// columns are rebuilt; 1 keeps column 0.
		/// </summary>
		private readonly int _numberOfColumnsToKeepOnLeftSource = 1;

		/// <summary>
		/// Same as the source count, but for the odd-size grid.
		/// </summary>
		private readonly int _numberOfColumnsToKeepOnLeftOddSize = 1;

		/// <summary>
		/// Rows selected in the odd-size grid; its CollectionChanged handler updates delete and
		/// change enablement and, in editing mode, loads the fields.
		/// </summary>
		private readonly ObservableCollection<OddSizeCategoryHandle.OddSizeMaterialItem> _selectedOddSizes;
		#region Properties

		public ObservableCollection<OddSizeCategoryHandle.OddSizeMaterialItem> SelectedOddSizes
		{
			get { return _selectedOddSizes; }
		}

		/// <summary>
		/// Source categories, copied once; the constructor selects element 0, so at least one must
		/// exist.
		/// </summary>
		private readonly MaterialCategoryHandle[] _materialCategories;
		public IEnumerable<MaterialCategoryHandle> MaterialCategories
		{
			get { return _materialCategories; }
		}

		private MaterialCategoryHandle _selectedMaterialCategory;
		public MaterialCategoryHandle SelectedMaterialCategory
		{
			get { return _selectedMaterialCategory; }
			set
			{
				// The Set call returns true only on a real change. Then the application categories
				// are recomputed for the new category's group, and ids that Find cannot resolve
				// are dropped.
				if (Set(ref _selectedMaterialCategory, value, nameof(SelectedMaterialCategory)))
				{
					_appCats = _selectedMaterialCategory.ApplicationGroup.Applications
						.Select<Guid, ApplicationCategoryHandle>(appCatId => _parentViewModel.Data.ApplicationCategoryCollection.Find(appCatId))
						.Where(appCat => appCat != null).ToList();

					// Reloads sources and consider groups for the new category. Resetting
					// IsCambered also zeroes CamberRadius through its setter.
					LoadAvailables();
					OnPropertyChanged("EnableCamberedCheckbox");
					OnPropertyChanged("EnableCamberRadius");
					IsCambered = false;
				}
			}
		}

		/// <summary>
		/// Application categories whose ApplicationMaterials flags are set true when an odd size is
		/// added or recalled, and false when one is removed.
		/// </summary>
		private List<ApplicationCategoryHandle> _appCats;

		public IEnumerable<InventoryFilter> InventoryFilters
		{
			get { return InventoryFilter.List; }
		}

		private InventoryFilter _selectedInventoryFilter;
		public InventoryFilter SelectedInventoryFilter
		{
			get { return _selectedInventoryFilter; }
			set
			{
				if (Set(ref _selectedInventoryFilter, value, nameof(SelectedInventoryFilter)))
				{
					BuildFilteredList();
				}
			}
		}

		private List<ConsiderGroupItem> _considerGroups;
		public List<ConsiderGroupItem> ConsiderGroups
		{
			get { return _considerGroups; }
		}

		private ConsiderGroupItem _selectedConsiderGroup;
		public ConsiderGroupItem SelectedConsiderGroup
		{
			get { return _selectedConsiderGroup; }
			set
			{
				if (Set(ref _selectedConsiderGroup, value, nameof(SelectedConsiderGroup)))
				{
					BuildFilteredList();
				}
			}
		}

		/// <summary>
		/// Unfiltered, sorted sources of the selected category. _filteredMaterials is replaced with
		/// a new collection on each rebuild, so the change is announced explicitly.
		/// </summary>
		private List<OddSizeSourceHandle> _availableMaterials;
		private ObservableCollection<OddSizeSourceHandle> _filteredMaterials;
		public ObservableCollection<OddSizeSourceHandle> FilteredMaterials
		{
			get { return _filteredMaterials; }
		}

		/// <summary>
		/// Sources picked in the available grid; only the first one is used for the size fields and
		/// for adding.
		/// </summary>
		private readonly List<OddSizeSourceHandle> _selectedAvailables;
		public bool IsAddEnabled
		{
			get { return _selectedAvailables.Count > 0; }
		}

		private float _oddSizeWidth;
		public float OddSizeWidth
		{
			get
			{
				return _oddSizeWidth;
			}
			set
			{
				// Limits are checked only on a real change. A rejected value is dropped without
				// notification, so the stored width stays as it was. The check may show a message
				// box.
				if (value != _oddSizeWidth)
				{
					if (!VerifyWidthWithinLimits(value))
					{
						return;
					}

					_oddSizeWidth = value;
					OnPropertyChanged("OddSizeWidth");
				}
			}
		}

		private float _oddSizeDepth;
		public float OddSizeDepth
		{
			get
			{
				return _oddSizeDepth;
			}
			set
			{
				// Same rule as width, using the depth limits.
				if (value != _oddSizeDepth)
				{
					if (!VerifyDepthWithinLimits(value))
					{
						return;
					}
					_oddSizeDepth = value;
					OnPropertyChanged("OddSizeDepth");
				}
			}
		}

		private float _oddSizeNominalWidth;
		public float OddSizeNominalWidth
		{
			get
			{
				return _oddSizeNominalWidth;
			}
			set
			{
				// Nominal sizes are not checked against any limit.
				Set(ref _oddSizeNominalWidth, value, nameof(OddSizeNominalWidth));
			}
		}

		private float _oddSizeNominalDepth;
		public float OddSizeNominalDepth
		{
			get
			{
				return _oddSizeNominalDepth;
			}
			set
			{
				Set(ref _oddSizeNominalDepth, value, nameof(OddSizeNominalDepth));
			}
		}

		private RealCell _maxLength;
		public RealCell MaxLength
		{
			get { return _maxLength; }
			set { Set(ref _maxLength, value, nameof(MaxLength)); }
		}

		private ObservableCollection<OddSizeCategoryHandle.OddSizeMaterialItem> _oddSizeMaterials;
		public ObservableCollection<OddSizeCategoryHandle.OddSizeMaterialItem> OddSizeMaterials
		{
			get
			{
				return _oddSizeMaterials;
			}
			set
			{
				// Replacing the collection also refreshes the enablement flags that depend on its
				// contents.
				if (Set(ref _oddSizeMaterials, value, nameof(OddSizeMaterials)))
				{
					OddSizeMaterialsChanged();
				}
			}
		}

		private bool _inEditingMode;
		public bool InEditingMode
		{
			get
			{
				return _inEditingMode;
			}
			set
			{
				// These dependent flags read _inEditingMode, so they must be re-announced whenever
				// it flips.
				if (Set(ref _inEditingMode, value, nameof(InEditingMode)))
				{
					OnPropertyChanged("IsNewEnabled");
					OnPropertyChanged("IsEditEnabled");
					OnPropertyChanged("EnableTreatmentCode");
					OnPropertyChanged("EnableCamberedCheckbox");
				}
			}
		}

		/// <summary>
		/// True while editing, so switching back to creating new items is offered only from editing
		/// mode.
		/// </summary>
		public bool IsNewEnabled
		{
			get
			{
				return _inEditingMode;
			}
		}

		public bool IsEditEnabled
		{
			// Editing needs at least one odd size in the list.
			get { return !_inEditingMode && _oddSizeMaterials.Count > 0; }
		}

		public bool IsDeleteEnabled
		{
			get { return _selectedOddSizes.Count > 0; }
		}

		public bool IsChangeEnabled
		{
			// Changing nominals is offered only for exactly one selected row.
			get { return _selectedOddSizes.Count == 1; }
		}

		private bool _canApply;
		/// <summary>
		/// Set true after an add, a removal or a nominal change. Set false after a successful Save,
		/// or when a removal brings the list back to the saved state.
		/// </summary>
		public bool CanApply
		{
			get { return _canApply; }
			private set { Set(ref _canApply, value, nameof(CanApply)); }
		}

		private bool _haveChangesBeenMade;
		/// <summary>
		/// Becomes true after the first successful Save and is never reset; no change notification
		/// is raised for it.
		/// </summary>
		public bool HaveChangesBeenMade
		{
			get { return _haveChangesBeenMade; }
		}

		#endregion Properties

		#region treatment code code


		/// <summary>
		/// Filled in the constructor with every value of the enum.
		/// </summary>
		public IEnumerable<OddSizeTreatmentType> TreatmentTypes { get; set; }

		private OddSizeTreatmentType _selectedTreatmentType;
		public OddSizeTreatmentType SelectedTreatmentType
		{
			get { return _selectedTreatmentType; }
			set
			{
				if (Set(ref _selectedTreatmentType, value, nameof(SelectedTreatmentType)))
				{
					OnPropertyChanged("EnableTreatmentCode");
					// Only a switch to None clears the code; other types keep whatever code was
					// entered.
					if (!(_selectedTreatmentType == OddSizeTreatmentType.None))
					{
						return;
					}
					TreatmentCode = string.Empty;
				}
			}
		}

		public bool InAustralia
		{
			get
			{
				return DataHandle.RegionType == Infrastructure.Entity.RegionType.Australia;
			}
		}

		public bool EnableTreatmentCode
		{
			// The code can be edited only outside editing mode and only when a treatment type
			// other than None is chosen.
			get { return (!InEditingMode) && (SelectedTreatmentType != OddSizeTreatmentType.None); }
		}

		private string _treatmentCode;
		public string TreatmentCode
		{
			get { return _treatmentCode; }

			set
			{
				// Null, empty and whitespace are treated as one value. For example, null to "  "
				// is ignored and null is kept. A non-blank value is ignored when it is equal to
				// the current code under string.Equals, which is case-sensitive.
				if ((string.IsNullOrWhiteSpace(value) && string.IsNullOrWhiteSpace(_treatmentCode)) ||
						(!string.IsNullOrWhiteSpace(value) && value.Equals(_treatmentCode)))
				{
					return;
				}
				_treatmentCode = value;
				OnPropertyChanged("TreatmentCode");
			}
		}

		#endregion treatment code code

		#region cambered code

		private bool _isCambered;
		public bool IsCambered
		{
			get { return _isCambered; }
			set
			{
				// Unchecking also zeroes the radius, so a stale radius cannot remain on a
				// non-cambered entry.
				if (Set(ref _isCambered, value, nameof(IsCambered)))
				{
					OnPropertyChanged("EnableCamberRadius");
					if (!IsCambered)
					{
						CamberRadius = 0;
					}
				}
			}
		}

		public bool EnableCamberedCheckbox
		{
			get
			{
				// Camber is offered only outside editing mode and only for the rectangular EWP
				// source category.
				return (!InEditingMode) && (SelectedMaterialCategory.Id == MaterialCategoryKey.RectangularEWPTypeId);
			}
		}

		private float _camberRadius;
		public float CamberRadius
		{
			get { return _camberRadius; }
			set
			{
				Set(ref _camberRadius, value, nameof(CamberRadius));

			}
		}
		public bool EnableCamberRadius
		{
			get
			{
				// The radius can be edited only while the checkbox is available and checked.
				return EnableCamberedCheckbox && IsCambered;
			}
		}
		#endregion cambered code

		#region Commands

		/// <summary>
		/// Receives the available grid's selected items as its parameter.
		/// </summary>
		public Prism.Commands.DelegateCommand<object> SelectedAvailableCommand
		{
			get;
			private set;
		}

		public Prism.Commands.DelegateCommand AddOddSizeCommand
		{
			get;
			private set;
		}

		public Prism.Commands.DelegateCommand NewViewCommand
		{
			get;
			private set;
		}

		public Prism.Commands.DelegateCommand EditViewCommand
		{
			get;
			private set;
		}

		public Prism.Commands.DelegateCommand RemoveOddSizeCommand
		{
			get;
			private set;
		}

		public Prism.Commands.DelegateCommand ChangeNominalsCommand
		{
			get;
			private set;
		}

		public Prism.Commands.DelegateCommand ApplyCommand
		{
			get;
			private set;
		}
		#endregion Commands

		/// <summary>
		/// Fields are assigned directly instead of through the setters, so LoadAvailables and
		/// BuildFilteredList do not run before the collections below exist.
		/// </summary>
		public OddSizeMaterialViewModel(OddSizeMaterialWindow view, UserDefinedViewModel parentViewModel, Guid selectedMaterialId)
		{
			_view = view;
			_parentViewModel = parentViewModel;
			_selectedInventoryFilter = InventoryFilter.All;
			_materialCategories = _parentViewModel.Data.MaterialCategoryCollection.OddSizeSourceMaterialCategories.ToArray();
			_selectedMaterialCategory = _materialCategories[0];
			_oddSizeMaterialCategory = _parentViewModel.Data.MaterialCategoryCollection.OddSizeCategory;

			_appCats = _selectedMaterialCategory.ApplicationGroup.Applications
				.Select<Guid, ApplicationCategoryHandle>(appCatId => _parentViewModel.Data.ApplicationCategoryCollection.Find(appCatId))
				.Where(appCat => appCat != null).ToList();

			// Created before the commands and collections that rely on it; the limit checks read
			// it.
			_selectedAvailables = new List<OddSizeSourceHandle>();
			SelectedAvailableCommand = new Prism.Commands.DelegateCommand<object>(OnSelectionAvailable);
			AddOddSizeCommand = new Prism.Commands.DelegateCommand(OnAddOddSize);
			NewViewCommand = new Prism.Commands.DelegateCommand(OnNewView);
			EditViewCommand = new Prism.Commands.DelegateCommand(OnEditView);

			_selectedOddSizes = new ObservableCollection<OddSizeCategoryHandle.OddSizeMaterialItem>();
			// The handler is attached before LoadOddSizes clears the selection. Clear raises a
			// Reset event, which the handler ignores.
			_selectedOddSizes.CollectionChanged += OnSelectedOddSizesChanged;
			RemoveOddSizeCommand = new Prism.Commands.DelegateCommand(OnRemoveOddSize);
			ChangeNominalsCommand = new Prism.Commands.DelegateCommand(OnChangeNominals);
			ApplyCommand = new Prism.Commands.DelegateCommand(OnApply);
			_considerGroups = new List<ConsiderGroupItem>();
			// The consider list starts with a single "All" entry. BuildFilteredList treats entry 0
			// as applying no consider filter.
			_considerGroups.Add(new ConsiderGroupItem(MaterialManagementUIHelpers.GetComboBoxOptionString(ComboBoxOptions.All)));

			_availableMaterials = new List<OddSizeSourceHandle>();
			_filteredMaterials = new ObservableCollection<OddSizeSourceHandle>();
			_oddSizeMaterials = new ObservableCollection<OddSizeCategoryHandle.OddSizeMaterialItem>();
			// Fills _oddSizeMaterials only when a window was passed in.
			LoadOddSizes();

			// With a preselected id, the item is added to the selection before _inEditingMode is
			// set. So the handler does not load its fields yet, and editing mode is set without
			// notifications.
			if (selectedMaterialId != Guid.Empty)
			{
				_selectedOddSizes.Add(_oddSizeMaterials.FirstOrDefault(os => os.MaterialId == selectedMaterialId));
				_inEditingMode = true;
			}

			_canApply = false;

			TreatmentTypes = Enum.GetValues(typeof(OddSizeTreatmentType)).Cast<OddSizeTreatmentType>();
		}

		/// <summary>
		/// The parameter must be a list whose items are all OddSizeSourceHandle; it replaces the
		/// previous selection completely.
		/// </summary>
		private void OnSelectionAvailable(object parameter)
		{
			_selectedAvailables.Clear();

			foreach (var item in (IList<object>)parameter)
			{
				_selectedAvailables.Add((OddSizeSourceHandle)item);
			}

			AvailableSelectionChanged();
		}

		private void OnAddOddSize()
		{
			if (!_selectedAvailables.Any())
			{
				return;
			}
			// Only the first selected source is used. A null result means a validation error, a
			// duplicate name or a declined recall, and nothing is added.
			var newOddSize = CreateNewOddSize(_selectedAvailables.First());
			if (newOddSize == null)
			{
				return;
			}
			// The item goes only into the display list; the category's MaterialCollection gains it
			// when Save runs.
			_oddSizeMaterials.Add(_oddSizeMaterialCategory.CreateOddSizeDisplay(newOddSize, _parentViewModel.Data));
			OddSizeMaterialsChanged();
			CanApply = true;
		}

		private void OnNewView()
		{
			// Leaving editing mode refreshes the fields from the selected source instead of the
			// selected odd size.
			InEditingMode = false;
			AvailableSelectionChanged();
		}

		private void OnEditView()
		{
			// Entering editing mode loads the selected odd size's values into the fields.
			InEditingMode = true;
			AvailableSelectionChanged();
			OnPropertyChanged("IsChangeEnabled");
		}

		/// <summary>
		/// Reset events come from Clear and are ignored. Callers that clear the selection, such as
		/// LoadOddSizes, raise the needed notifications themselves.
		/// </summary>
		private void OnSelectedOddSizesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				return;
			}
			OddSizeSelectionChanged();

			// Limits are recomputed around the odd size's own dimensions first, so assigning its
			// stored width and depth passes the setter checks instead of being compared with the
			// previous source.
			if (_inEditingMode && _selectedOddSizes.Count > 0)
			{
				var oddSize = _selectedOddSizes[0].Material as OddSizeHandle;
				if (oddSize != null)
				{
					CalculateOddSizeLimits(oddSize.WidthUndersize, oddSize.DepthUndersize);
					OddSizeDepth = oddSize.DepthUndersize;
					OddSizeWidth = oddSize.WidthUndersize;
					OddSizeNominalDepth = oddSize.NominalDepthUndersize;
					OddSizeNominalWidth = oddSize.NominalWidthUndersize;
					SelectedTreatmentType = oddSize.TreatmentType;
					TreatmentCode = oddSize.TreatmentCode;
					IsCambered = oddSize.IsCambered;
					CamberRadius = oddSize.CamberRadius;
					MaxLength = PredefinedPropertyType.MaxLength.Convert(oddSize.MaxLength);
				}
			}
			OnPropertyChanged("IsChangeEnabled");
		}

		private void OnRemoveOddSize()
		{
			// Iterates over a copy of the selection. Each removed item is unmarked in every
			// application category before the selection is cleared.
			foreach (var oddSize in _selectedOddSizes.ToArray())
			{
				_oddSizeMaterials.Remove(oddSize);
				foreach (var appCat in _appCats)
				{
					appCat.ApplicationMaterials[_oddSizeMaterialCategory.Id][oddSize.MaterialId] = false;
				}
			}
			_selectedOddSizes.Clear();
			OddSizeMaterialsChanged();
			// If nothing was pending, a removal makes Apply available. If something was pending,
			// Apply turns off only when no item is Altered and the remaining ids equal the
			// category's non-obsolete ids. For example, with {A,B} saved, adding C and then
			// removing C leaves {A,B}, so CanApply becomes false.
			if (!_canApply)
			{
				CanApply = true;
			}
			else
			{
				if (!_oddSizeMaterials.Any(w => w.Altered))
				{
					var okayMaterialIds = new HashSet<Guid>(_oddSizeMaterialCategory.MaterialCollection.Where(m => !m.IsObsolete).Select(m => m.Id));
					if (okayMaterialIds.SetEquals(_oddSizeMaterials.Select(m => m.MaterialId)))
					{
						CanApply = false;
					}
				}
			}
		}

		private void OnChangeNominals()
		{
			// Validation errors on the view model abort the change. Otherwise every selected item
			// gets the current nominal width and depth.
			if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
			{
				return;
			}

			foreach (var oddSize in _selectedOddSizes)
			{
				oddSize.SetNominals(_oddSizeMaterialCategory, _oddSizeNominalWidth, _oddSizeNominalDepth);
			}

			CanApply = true;
		}

		private void OnApply()
		{
			// CanApply stays true when Save fails, so the user can retry.
			if (Save())
				CanApply = false;
		}

		#region Private Methods

		/// <summary>
		/// Refreshes the fields after the source selection or mode changes, following one of three
		/// cases: no source, editing mode, or new mode.
		/// </summary>
		private void AvailableSelectionChanged()
		{
			OnPropertyChanged("IsAddEnabled");
			var selectedMaterial = _selectedAvailables.FirstOrDefault();

			// With no source selected, the limit checks are skipped because _selectedAvailables is
			// empty, so zeroing the fields always succeeds.
			if (selectedMaterial == null)
			{
				CalculateOddSizeLimits(0, 0);
				OddSizeWidth = 0;
				OddSizeDepth = 0;
				OddSizeNominalWidth = 0;
				OddSizeNominalDepth = 0;
				SelectedTreatmentType = OddSizeTreatmentType.None;
				IsCambered = false;
				return;
			}

			// In editing mode the source is ignored and the first selected odd size supplies every
			// field; with no odd size selected, the fields keep their values.
			if (InEditingMode)
			{
				if (_selectedOddSizes.Any())
				{
					var oddSize = _selectedOddSizes[0].Material as OddSizeHandle;
					if (oddSize != null)
					{
						CalculateOddSizeLimits(oddSize.WidthUndersize, oddSize.DepthUndersize);
						OddSizeDepth = oddSize.DepthUndersize;
						OddSizeWidth = oddSize.WidthUndersize;
						OddSizeNominalDepth = oddSize.NominalDepthUndersize;
						OddSizeNominalWidth = oddSize.NominalWidthUndersize;
						SelectedTreatmentType = oddSize.TreatmentType;
						TreatmentCode = oddSize.TreatmentCode;
						IsCambered = oddSize.IsCambered;
						CamberRadius = oddSize.CamberRadius;
						MaxLength = PredefinedPropertyType.MaxLength.Convert(oddSize.MaxLength);
					}
				}
			}
			else
			{
				// In new mode the source's actual size becomes the base for the limits, and the
				// fields start at the source's size.
				CalculateOddSizeLimits(selectedMaterial.ActualWidth, selectedMaterial.ActualDepth);
				OddSizeWidth = selectedMaterial.ActualWidth;
				OddSizeDepth = selectedMaterial.ActualDepth;
				OddSizeNominalWidth = selectedMaterial.NominalWidth;
				OddSizeNominalDepth = selectedMaterial.NominalDepth;
			}
		}

		/// <summary>
		/// Re-announces the list and every enablement flag that depends on its contents.
		/// </summary>
		private void OddSizeMaterialsChanged()
		{
			OnPropertyChanged("OddSizeMaterials");
			OnPropertyChanged("IsNewEnabled");
			OnPropertyChanged("IsEditEnabled");
			OnPropertyChanged("IsDeleteEnabled");
			OnPropertyChanged("IsChangeEnabled");
		}

		private void OddSizeSelectionChanged()
		{
			OnPropertyChanged("IsDeleteEnabled");
		}

		/// <summary>
		/// Public form used for the Size property; it never switches the separator to an uppercase
		/// X.
		/// </summary>
		public static string DeriveSize(float oddWidth, float oddDepth, float parentWidth, float parentDepth, float parentNominalWidth, float parentNominalDepth)
		{
			return DeriveSize(oddWidth, oddDepth, parentWidth, parentDepth, parentNominalWidth, parentNominalDepth, false);
		}

		private static string DeriveSize(float oddWidth, float oddDepth, float parentWidth, float parentDepth, float parentNominalWidth, float parentNominalDepth, bool useInName)
		{
			// Arguments are always passed as (width, depth); Australia and Europe swap the order
			// so depth is printed first.
			string format = (DataHandle.RegionType == Infrastructure.Entity.RegionType.Australia || DataHandle.RegionType == Infrastructure.Entity.RegionType.Europe) ? "{1}x{0}" : "{0}x{1}";

			float depth = oddDepth;
			float width = oddWidth;

			Foundation.Units.ExternalUnit<Foundation.Units.LengthMeasurementUnit> externalUnit;

			// In non-metric schemes, sizes are formatted in inches through a custom FIS formatter.
			if (!Foundation.Units.UnitsAPI.Instance.CurrentUnitScheme.Metric)
			{
				var fis = Foundation.Units.UnitsAPI.Instance.CreateCustomFormat<Foundation.Units.UnitFormatters.FISUnitFormatter>("{1}{|»}-{2:/}");

				externalUnit = new Foundation.Units.ExternalUnit<Foundation.Units.LengthMeasurementUnit>("OddSizeLumber", Foundation.Units.LengthMeasurementUnit.Inch, fis);

				// When both dimensions are within 0.28125 (0.25 + 0.03125) of the parent's actual
				// size, the parent's nominal size is printed instead. For example, with parent
				// actual 3.5, nominal 4 and odd 3.3, the difference is 0.2, so 4 is shown; with
				// odd 3.0 the difference is 0.5, so 3.0 is shown.
				if (Math.Abs(parentDepth - oddDepth) <= (0.25f + 0.03125f) && Math.Abs(parentWidth - oddWidth) <= (0.25f + 0.03125f))
				{
					if (useInName)
					{
						// Names built from nominal sizes use an uppercase X as the separator.
						format = format.Replace('x', 'X');
					}

					depth = parentNominalDepth;
					width = parentNominalWidth;
				}
			}
			else
			{
				// Metric schemes use the scheme's "Small" length unit and never substitute nominal
				// sizes.
				externalUnit = Foundation.Units.UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<Foundation.Units.LengthMeasurementUnit>("Small");
			}

			string oddWidthInExternal = Foundation.Units.UnitsAPI.ConvertToExternal(width, externalUnit);
			string oddDepthInExternal = Foundation.Units.UnitsAPI.ConvertToExternal(depth, externalUnit);

			return string.Format(format, oddWidthInExternal, oddDepthInExternal);
		}

		/// <summary>
		/// The parent name is stripped of its size. The treatment part is "Type:Code", and its
		/// colons are trimmed, so an empty code leaves "Type". Camber adds "C" plus the radius.
		/// Both parts are joined with ':' and trimmed again. For example, type T, code K and radius
		/// 500 give the suffix "(T:K:C500)".
		/// </summary>
		public static string DeriveName(string parentName, float oddWidth, float oddDepth, float parentWidth, float parentDepth, float parentNominalWidth, float parentNominalDepth, OddSizeTreatmentType treatmentType, string treatmentCode, bool isCambered, float camberRadius)
		{
			var cleanName = LormeNix.MaterialManagement.BusinessEntities.OddSizeLumber.RemoveSize(parentName);
			var treatment = treatmentType != OddSizeTreatmentType.None ? string.Format("{0}:{1}", treatmentType, treatmentCode).Trim(':') : string.Empty;
			var camber = isCambered ? string.Format("C{0}", camberRadius) : string.Empty;
			var treatmentCamber = string.Format("{0}:{1}", treatment, camber).Trim(':');

			if (!string.IsNullOrWhiteSpace(treatmentCamber))
			{
				cleanName = string.Format("{0}({1})", cleanName, treatmentCamber);
			}

			// The result is the derived size, a space, then the name; for example, "<size>
			// Base(T:K)".
			return DeriveSize(oddWidth, oddDepth, parentWidth, parentDepth, parentNominalWidth, parentNominalDepth, true) + " " + cleanName;
		}

		private OddSizeHandle CreateNewOddSize(OddSizeSourceHandle parent)
		{
			// Returns null on validation errors, so nothing is added.
			if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
			{
				return null;
			}
			string nameOddSize = DeriveName(parent.Name.Text, OddSizeWidth, OddSizeDepth,
				parent.ActualWidth, parent.ActualDepth,
				parent.NominalWidth, parent.NominalDepth,
				SelectedTreatmentType, TreatmentCode,
				IsCambered, CamberRadius);

			// A non-obsolete item in the list with the same parent and the same derived name
			// counts as a duplicate; a warning lists the name and nothing is created.
			if (_oddSizeMaterials.Any(item => !item.IsObsolete &&
				((OddSizeHandle)item.Material).ParentLumberKey.EntityID == parent.Id
				&& item.Name.Equals(nameOddSize)))
			{
				List<string> instructions = new List<string>
				{
					nameOddSize
				};
				Foundation.UI.Controls.MessageBoxEx.ShowWarningMessages(LormeNix.MaterialManagement.Resources.Resource.Material_Already_Exists, null, instructions);
				return null;
			}

			// An obsolete material with the same parent and original name can be recalled instead.
			// Answering No cancels. Answering Yes marks it not obsolete at once and flags it in
			// every application category. Its stored sizes are kept, and the current field values
			// are not copied onto it.
			var existingOddSize = (OddSizeHandle)_oddSizeMaterialCategory.MaterialCollection.FirstOrDefault(mat =>
				mat.IsObsolete && ((OddSizeHandle)mat).ParentLumberKey.EntityID == parent.Id && mat.OriginalName.Equals(nameOddSize));
			if (existingOddSize != null)
			{
				List<string> instructions = new List<string>();
				instructions.Add(existingOddSize.OriginalName);

				if (Foundation.UI.Controls.MessageBoxEx.ShowWarningMessages(LormeNix.MaterialManagement.Resources.Resource.Recalling_Obsolete_Material, null, instructions, Foundation.UI.Controls.MessageBoxEx.MessageBoxExButton.YesNo) == Foundation.UI.Controls.MessageBoxEx.ResultValue.No)
				{
					return null;
				}

				existingOddSize.IsObsolete = false;
				foreach (var appCat in _appCats)
				{
					appCat.ApplicationMaterials[_oddSizeMaterialCategory.Id][existingOddSize.Id] = true;
				}

				return existingOddSize;
			}

			var derivedSize = DeriveSize(OddSizeWidth, OddSizeDepth, parent.ActualWidth, parent.ActualDepth, parent.NominalWidth, parent.NominalDepth);
			// The id depends on the parent id, width, depth, treatment type and camber flag only.
			// Nominal sizes, treatment code and radius do not affect it.
			var id = OddSizeMaterialHelper.GenerateOddSizeId(parent.Id, OddSizeWidth, OddSizeDepth, SelectedTreatmentType, IsCambered);

			// MaxLength is inherited from the parent source.
			var oddSize = new OddSizeHandle(new Common.MaterialKey(Common.MaterialCategoryKey.OddSizeTypeId, id))
			{
				OriginalName = nameOddSize,
				Size = derivedSize,
				ParentLumberKey = new Common.MaterialKey(parent.Material.MaterialCategoryID, parent.Id),
				DepthUndersize = OddSizeDepth,
				NominalDepthUndersize = OddSizeNominalDepth,
				WidthUndersize = OddSizeWidth,
				NominalWidthUndersize = OddSizeNominalWidth,
				TreatmentType = SelectedTreatmentType,
				TreatmentCode = TreatmentCode,
				IsCambered = IsCambered,
				CamberRadius = CamberRadius,
				MaxLength = parent.MaxLength.Value
			};

			// The new handle is flagged as used in every application category of the selected
			// group.
			foreach (var appCat in _appCats)
			{
				appCat.ApplicationMaterials[_oddSizeMaterialCategory.Id][oddSize.Id] = true;
			}

			return oddSize;
		}

		/// <summary>
		/// Must run after construction, once the window's grids exist. It loads the sources and, in
		/// editing mode, moves the odd-size grid to the preselected item.
		/// </summary>
		internal void InitModel(OddSizeMaterialWindow view)
		{
			LoadAvailables();

			if (_inEditingMode && _selectedOddSizes.Any())
			{
				view._oddSizeMaterialDataGrid.CurrentItem = _selectedOddSizes.First();
			}
		}

		/// <summary>
		/// Rebuilds the consider groups for the current category and selects the first. It then
		/// clears the source selection, replaces the tagged property columns and refills the
		/// filtered list.
		/// </summary>
		private void LoadAvailables()
		{
			if (_view == null)
			{
				return;
			}

			_filteredMaterials = new ObservableCollection<OddSizeSourceHandle>();

			_considerGroups = MaterialManagementUIHelpers.GetConsiderListFilterItemValues(_parentViewModel.Block.ConsiderGroupCollection, _parentViewModel.Data.ApplicationCategoryCollection, SelectedMaterialCategory);
			OnPropertyChanged("ConsiderGroups");
			_selectedConsiderGroup = _considerGroups.First();
			OnPropertyChanged("SelectedConsiderGroup");

			_selectedAvailables.Clear();

			var properties = _parentViewModel.Data.PropertyTypeCollection;
			var grid = _view._availableLumberDataGrid;
			var columns = grid.Columns;
			// Walks backward so RemoveAt does not shift columns not yet visited; only columns with
			// a Tag are removed, and the first kept columns are never touched.
			for (int i = columns.Count - 1; i >= _numberOfColumnsToKeepOnLeftSource; i--)
			{
				if (columns[i].Tag != null)
				{
					columns.RemoveAt(i);
				}
			}

			// The selected category must implement IOddSizeSourceCategory. Sort uses the handle's
			// own default comparison.
			_availableMaterials = SelectedMaterialCategory.LicensedMaterials.Select(mh => ((IOddSizeSourceCategory)SelectedMaterialCategory).CreateOddSizeSource(mh, _parentViewModel.Data)).ToList();
			_availableMaterials.Sort();
			// totalColumns counts the columns left after the kept ones. Each new column is
			// inserted just before them, so property columns stay in order. For example, [Name,
			// Notes] with one kept column gives [Name, P1, Notes] and then [Name, P1, P2, Notes].
			int totalColumns = grid.Columns.Count - _numberOfColumnsToKeepOnLeftSource;
			foreach (var pt in SelectedMaterialCategory.GetDisplayPropertyTypes(properties))
			{
				var column = UnboundGridColumnBuilder.Create(pt);
				int i = grid.Columns.Count - totalColumns;
				grid.Columns.Insert(i, column);
			}

			// Visible order is reset to match the new positions after the insertions.
			for (int i = 0; i < grid.Columns.Count; i++)
			{
				grid.Columns[i].VisibleIndex = i;
			}
			BuildFilteredList();
		}

		/// <summary>
		/// Applies the inventory filter and then the consider group. It numbers the results from 1,
		/// publishes a new collection and selects the first row.
		/// </summary>
		private void BuildFilteredList()
		{
			IEnumerable<OddSizeSourceHandle> filter = _availableMaterials;
			if (_selectedInventoryFilter != InventoryFilter.All)
			{
				var inventory = _parentViewModel.Block.InventoryCollection[SelectedMaterialCategory.Id];

				// Active keeps sources whose inventory flag is true; any other non-All filter
				// keeps those whose flag is false.
				if (_selectedInventoryFilter == InventoryFilter.Active)
				{
					filter = filter.Where(m => inventory[m.Id]);
				}
				else
				{
					filter = filter.Where(m => !inventory[m.Id]);
				}
			}

			// Entry 0 is matched by reference and means no consider filter is applied.
			if (_selectedConsiderGroup != _considerGroups[0])
			{
				filter = _selectedConsiderGroup.Filter(filter);
			}

			int count = 1;
			foreach (var item in filter)
			{
				item.Order = count++;
			}

			_filteredMaterials = new ObservableCollection<OddSizeSourceHandle>(filter);
			OnPropertyChanged("FilteredMaterials");

			_selectedAvailables.Clear();
			// Selection is reset on every rebuild and the first shown source is picked, which
			// refreshes the size fields.
			if (_filteredMaterials.Count > 0)
			{
				_selectedAvailables.Add(_filteredMaterials[0]);
			}
			AvailableSelectionChanged();
		}

		/// <summary>
		/// Rebuilds the odd-size grid's property columns and reloads the list with the category's
		/// non-obsolete materials.
		/// </summary>
		private void LoadOddSizes()
		{
			if (_view == null)
			{
				return;
			}

			_filteredMaterials = new ObservableCollection<OddSizeSourceHandle>();

			OnPropertyChanged("FilteredMaterials");

			// Clear raises a Reset that the handler ignores, so the delete flag is refreshed here
			// explicitly.
			_selectedOddSizes.Clear();
			OddSizeSelectionChanged();

			var properties = _parentViewModel.Data.PropertyTypeCollection;
			var grid = _view._oddSizeMaterialDataGrid;
			var columns = grid.Columns;
			for (int i = columns.Count - 1; i >= _numberOfColumnsToKeepOnLeftOddSize; i--)
			{
				if (columns[i].Tag != null)
				{
					columns.RemoveAt(i);
				}
			}

			// Assigning through the setter announces the new list and its enablement flags.
			OddSizeMaterials = BuildOddSizeList(_oddSizeMaterialCategory);

			// Uses the same insertion rule as the source grid, placing property columns between
			// the kept leading columns and the trailing untagged ones.
			var totalColumns = columns.Count - _numberOfColumnsToKeepOnLeftOddSize;
			foreach (var pt in _oddSizeMaterialCategory.GetDisplayPropertyTypes(properties))
			{
				var column = UnboundGridColumnBuilder.Create(pt);
				int i = columns.Count - totalColumns;
				columns.Insert(i, column);
			}
		}

		private ObservableCollection<OddSizeCategoryHandle.OddSizeMaterialItem> BuildOddSizeList(OddSizeCategoryHandle oddSizeMaterialCategory)
		{
			var oddSizeMaterials = new ObservableCollection<OddSizeCategoryHandle.OddSizeMaterialItem>();

			// Obsolete materials are left out, so they appear only through recall in
			// CreateNewOddSize.
			var materials = oddSizeMaterialCategory.MaterialCollection.Where(mh => !mh.IsObsolete);
			foreach (var material in materials)
			{
				var displayItem = oddSizeMaterialCategory.CreateOddSizeDisplay(material, _parentViewModel.Data);
				oddSizeMaterials.Add(displayItem);
			}

			return oddSizeMaterials;
		}

		/// <summary>
		/// Bounds from fixed amounts and from percentages; a size must satisfy both the amount
		/// bound and the percent bound.
		/// </summary>
		private float _minWidthFromAmount;
		private float _minWidthFromPercent;
		private float _maxWidthFromAmount;
		private float _maxWidthFromPercent;

		private float _minDepthFromAmount;
		private float _minDepthFromPercent;
		private float _maxDepthFromAmount;
		private float _maxDepthFromPercent;

		/// <summary>
		/// Example with enforcement on: width 100, increase amount 10 and increase percent 5 give
		/// maxima of 110 and 105, so 105 is the effective limit. Decrease minima from amounts are
		/// clamped at 0; percent minima are not clamped.
		/// </summary>
		private void CalculateOddSizeLimits(float width, float depth)
		{
			if (MaterialsGeneralSettings.Instance.EnforceOddSizeLimits)
			{
				_maxDepthFromAmount = depth + MaterialsGeneralSettings.Instance.DepthMaxIncreaseAmount;
				_maxWidthFromAmount = width + MaterialsGeneralSettings.Instance.WidthMaxIncreaseAmount;
				_minDepthFromAmount = depth - MaterialsGeneralSettings.Instance.DepthMaxDecreaseAmount;
				if (_minDepthFromAmount < 0)
				{
					_minDepthFromAmount = 0;
				}
				_minWidthFromAmount = width - MaterialsGeneralSettings.Instance.WidthMaxDecreaseAmount;
				if (_minWidthFromAmount < 0)
				{
					_minWidthFromAmount = 0;
				}

				_maxDepthFromPercent = depth * (100 + MaterialsGeneralSettings.Instance.DepthMaxIncreasePercent) / 100;
				_maxWidthFromPercent = width * (100 + MaterialsGeneralSettings.Instance.WidthMaxIncreasePercent) / 100;
				_minDepthFromPercent = depth * (100 - MaterialsGeneralSettings.Instance.DepthMaxDecreasePercent) / 100;
				_minWidthFromPercent = width * (100 - MaterialsGeneralSettings.Instance.WidthMaxDecreasePercent) / 100;
			}
			else
			{
				// Without enforcement the bounds are zero to float.MaxValue, so any non-negative
				// size passes.
				_maxDepthFromAmount = float.MaxValue;
				_maxWidthFromAmount = float.MaxValue;
				_minDepthFromAmount = 0;
				_minWidthFromAmount = 0;

				_maxDepthFromPercent = float.MaxValue;
				_maxWidthFromPercent = float.MaxValue;
				_minDepthFromPercent = 0;
				_minWidthFromPercent = 0;
			}
		}

		/// <summary>
		/// Checks run only when enforcement is on and a source is selected. Out-of-range values
		/// either ask for confirmation, when exceeding is allowed, and pass on Yes, or show an
		/// error and fail.
		/// </summary>
		private bool VerifyDepthWithinLimits(float depth)
		{
			if (MaterialsGeneralSettings.Instance.EnforceOddSizeLimits && _selectedAvailables.Any())
			{
				if (depth > _maxDepthFromAmount || depth > _maxDepthFromPercent)
				{
					if (MaterialsGeneralSettings.Instance.DepthMaxIncreaseAllowExceed)
					{
						if (Foundation.UI.Controls.MessageBoxEx.ShowWarningMessage(Resource.OddSizeLimitExceededWarningMessage) ==
								Foundation.UI.Controls.MessageBoxEx.ResultValue.Yes)
						{
							return true;
						}
					}
					else
					{
						Foundation.UI.Controls.MessageBoxEx.ShowErrorMessage(Resource.OddSizeLimitIncrementExceededMessage);
					}
				}
				else if (depth < _minDepthFromAmount || depth < _minDepthFromPercent)
				{
					if (MaterialsGeneralSettings.Instance.DepthMaxDecreaseAllowExceed)
					{
						if (Foundation.UI.Controls.MessageBoxEx.ShowWarningMessage(Resource.OddSizeLimitExceededWarningMessage) ==
							Foundation.UI.Controls.MessageBoxEx.ResultValue.Yes)
						{
							return true;
						}
					}
					else
					{
						Foundation.UI.Controls.MessageBoxEx.ShowErrorMessage(Resource.OddSizeLimitDecrementExceededMessage);
					}
				}
				else
				{
					return true;
				}
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Same rules as the depth check, using the width bounds and the width allow-exceed
		/// settings.
		/// </summary>
		private bool VerifyWidthWithinLimits(float width)
		{
			if (MaterialsGeneralSettings.Instance.EnforceOddSizeLimits && _selectedAvailables.Any())
			{
				if (width > _maxWidthFromAmount || width > _maxWidthFromPercent)
				{
					if (MaterialsGeneralSettings.Instance.WidthMaxIncreaseAllowExceed)
					{
						if (Foundation.UI.Controls.MessageBoxEx.ShowWarningMessage(Resource.OddSizeLimitExceededWarningMessage) ==
							Foundation.UI.Controls.MessageBoxEx.ResultValue.Yes)
						{
							return true;
						}
					}
					else
					{
						Foundation.UI.Controls.MessageBoxEx.ShowErrorMessage(Resource.OddSizeLimitIncrementExceededMessage);
					}
				}
				else if (width < _minWidthFromAmount || width < _minWidthFromPercent)
				{
					if (MaterialsGeneralSettings.Instance.WidthMaxDecreaseAllowExceed)
					{
						if (Foundation.UI.Controls.MessageBoxEx.ShowWarningMessage(Resource.OddSizeLimitExceededWarningMessage) ==
							Foundation.UI.Controls.MessageBoxEx.ResultValue.Yes)
						{
							return true;
						}
					}
					else
					{
						Foundation.UI.Controls.MessageBoxEx.ShowErrorMessage(Resource.OddSizeLimitDecrementExceededMessage);
					}
				}
				else
				{
					return true;
				}
				return false;
			}
			else
			{
				return true;
			}
		}

		#endregion Private Methods

		/// <summary>
		/// Returns false on validation errors without changing anything. Otherwise the list is
		/// written to the category and the inventory, and the parent is marked as changed.
		/// </summary>
		public bool Save()
		{
			if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
			{
				return false;
			}

			var inventory = _parentViewModel.Block.InventoryCollection[_oddSizeMaterialCategory.Id];
			// Category materials missing from the list are marked obsolete and turned off in
			// inventory; they are never deleted.
			foreach (var material in _oddSizeMaterialCategory.MaterialCollection)
			{
				if (_oddSizeMaterials.All(h => h.MaterialId != material.Id))
				{
					material.IsObsolete = true;
					inventory[material.Id] = false;
				}
			}

			// Listed items are matched by Id. Unknown items are added, obsolete ones are restored,
			// and every listed item is turned on in inventory.
			foreach (var item in _oddSizeMaterials)
			{
				var material = _oddSizeMaterialCategory.MaterialCollection.FirstOrDefault(
					m => m.Id == item.Material.Id);

				if (material == null)
				{
					_oddSizeMaterialCategory.MaterialCollection.Add(item.Material);
				}
				else if (material.IsObsolete)
				{
					material.IsObsolete = false;
				}

				inventory[item.Material.Id] = true;
			}

			_parentViewModel.HasChanges = true;
			_haveChangesBeenMade = true;
			// The parent keeps the pending change, while this view model's own HasChanges flag is
			// cleared.
			HasChanges = false;
			return true;
		}
	}
}
