/*
 * Backs a dialog where the user picks a substitute material for an imported item whose original
 * material, material category and application category are shown by name. The constructor must run
 * GetMaterialCostSchemes before GetCategories, because GetCategories walks the loaded schemes and
 * the selected cost category to build its material cache. Choosing a category fills Materials with
 * entries that are in inventory and have stocked costs, cached per cost category and display
 * category. Choosing a material is handled later on the dispatcher; it recomputes the cost
 * category and can select the material's own category. OK saves the grid filter and closes the
 * dialog.
 */
using Facility = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Management.Settings;
using LormeNix.Materials.API;
using static LormeNix.Materials.API.CostsAPI;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.Ex;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using Prism.Commands;
using System.Windows;
using System.Windows.Input;
using LormeNix.Admin.UI.Services;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Dialogs
{
	public sealed class ImportStructuresSelectSubstituteMaterialViewModel : EmptyViewModel {
		#region Fields

		private readonly IProjectsController _controller;
		private List<MaterialCostSchemeHandle> _materialCostSchemes;
		private MaterialCostSchemeHandle _selectedMaterialCostScheme;
		private IMaterialCostCategoryModel _selectedMaterialMaterialCostCategory;
		private MaterialCostLookup _materialCostList;
		private readonly ManagementUserSettings _managementUserSettings;
		private readonly MaterialService _materialService;

		private readonly string _originalMaterialName;
		private readonly string _originalMaterialCategoryName;
		private readonly string _originalApplicationCategoryName;
		private readonly Guid? _itemMaterialCostCategoryId;
		private readonly Guid? _orderTransactionMaterialCostSchemeId;

		private readonly DelegateCommand  _okCommand;
		private readonly DelegateCommand _materialCategoryPopupOpeningCommand;
		private readonly DelegateCommand _refreshMaterialsCommand;
		private List<MaterialCategoryModel> _materialCategories;
		private List<ApplicationCategoryModel> _applicationCategories;
		private ObservableCollection<DisplayCategoryModel> _categories = new ObservableCollection<DisplayCategoryModel>();
		/// <summary>
		/// Cache for the current cost category: display category id to the materials that passed
		/// MaterialListFilter. It is swapped for an inner dictionary of
		/// _validMaterialsPerCostCategoryDic whenever the cost category changes.
		/// </summary>
		private Dictionary<Guid, List<DisplayMaterial>> _validMaterialsPerCategory;
		/// <summary>
		/// Outer key is a material cost category id from any loaded scheme; each inner dictionary
		/// starts with an empty list for every display category id.
		/// </summary>
		private Dictionary<Guid, Dictionary<Guid, List<DisplayMaterial>>> _validMaterialsPerCostCategoryDic;
		private readonly ConfigurationBlock _materialsConfigBlock;
		private readonly Facility _facility;
		private readonly string _introText;
		private readonly IMaterialCostsApi _materialCostsApi;
		private string _categoryGridFilterString;
		private List<DisplayPartCode> _partCodes = new List<DisplayPartCode>();
		
		#endregion
		
		#region Constructor
		
		public ImportStructuresSelectSubstituteMaterialViewModel(IProjectsController controller, MaterialService materialService, ManagementUserSettings managementUserSettings, string itemName, string itemNameSuffix, string itemDescription, 
			string originalMaterialName, string originalMaterialCategoryName, string originalApplicationCategoryName, Guid? itemMaterialCostCategoryId, Guid? orderTransactionMaterialCostSchemeId, ConfigurationBlock materialsConfigBlock, Facility facility, 
			IMaterialCostsApi materialCostsApi) {
			_controller = controller;
			_materialService = materialService;
			_managementUserSettings = managementUserSettings;
			_originalMaterialName = originalMaterialName;
			_originalMaterialCategoryName = originalMaterialCategoryName;
			_originalApplicationCategoryName = originalApplicationCategoryName;
			_itemMaterialCostCategoryId = itemMaterialCostCategoryId;
			_orderTransactionMaterialCostSchemeId = orderTransactionMaterialCostSchemeId;
			_materialsConfigBlock = materialsConfigBlock;
			_facility = facility;
			_materialCostsApi = materialCostsApi;
			// The grid filter is restored from user settings here and written back only in
			// OkClicked, so cancelling leaves the stored filter unchanged.
			_categoryGridFilterString = _managementUserSettings.AddMaterialCategoryGridFilterString;
			_introText = string.Format(Resource.ImportExport_SubstituteMaterialIntroText, GetItemLabel(itemName, itemNameSuffix, itemDescription));

			_okCommand = new DelegateCommand(OkClicked);
			_materialCategoryPopupOpeningCommand = new DelegateCommand(MaterialCategoryPopupOpening);
			_refreshMaterialsCommand = new DelegateCommand(RefreshMaterials);

			// Order matters: part codes are needed when materials are turned into display rows,
			// and the category cache is keyed by the scheme categories loaded first.
			GetMaterialCostSchemes();
			GetPartCodes();
			GetCategories();
		}

		#endregion

		#region ICommands

		public ICommand OkCommand { get { return _okCommand; } }
		public ICommand MaterialCategoryPopupOpeningCommand { get { return _materialCategoryPopupOpeningCommand; } }
		public ICommand RefreshMaterialsCommand { get { return _refreshMaterialsCommand; } }
		#endregion

		#region Properties
		
		public string OriginalMaterialName { get { return _originalMaterialName; } }
		public string OriginalMaterialCategoryName { get { return _originalMaterialCategoryName; } }
		public bool IsOriginalMaterialCategoryValid { get { return !string.IsNullOrWhiteSpace(_originalMaterialCategoryName); } }
		public string OriginalApplicationCategoryName { get { return _originalApplicationCategoryName; } }
		public bool IsOriginalApplicationCategoryValid { get { return !string.IsNullOrWhiteSpace(_originalApplicationCategoryName); } }

		public string IntroText {
			get { return _introText; }
		}

		public ObservableCollection<DisplayCategoryModel> Categories {
			get { return _categories; }
		}

		/// <summary>
		/// Reading falls back to EditCategory when nothing is selected, so RefreshMaterials and
		/// HandleChangeSelectedMaterial treat an edited category as a selection.
		/// </summary>
		public DisplayCategoryModel SelectedCategory {
			get {
				return _selectedCategory ?? EditCategory;
			}
			set {
				if (SetObject(ref _selectedCategory, value)) {
					OnCategoryChanged(value);
				}
			}
		}

		private DisplayCategoryModel _selectedCategory;

		public DisplayCategoryModel EditCategory {
			get {
				return _editCategory;
			}
			set {
				SetObject(ref _editCategory, value);
			}
		}

		private DisplayCategoryModel _editCategory;

		/// <summary>
		/// The getter creates an empty collection on demand, so after OnCategoryChanged sets it to
		/// null, bindings still read an empty list.
		/// </summary>
		public ObservableCollection<DisplayMaterial> Materials {
			get {
				if (_materials == null)
					_materials = new ObservableCollection<DisplayMaterial>();
				return _materials;
			}
			private set {
				// A new material list drops the edited material, because it may not be in the new
				// list.
				if (SetObject(ref _materials, value)) {
					EditMaterial = null;
				}
			}
		}

		private ObservableCollection<DisplayMaterial> _materials;

		public DisplayMaterial SelectedMaterial {
			get {
				return _selectedMaterial ?? EditMaterial;
			}
			set {
				if (SetObject(ref _selectedMaterial, value)) {
					// The reload runs at Loaded priority on the dispatcher, so the setter returns
					// before the cost lookup and category switch happen.
					ExecuteAsync(() => OnSelectedMaterialChanged(value));
				}
			}
		}

		private DisplayMaterial _selectedMaterial;

		public DisplayMaterial EditMaterial {
			get {
				return _editMaterial;
			}
			set {
				if (SetObject(ref _editMaterial, value)) {
					RaiseCanExecuteChanged();
				}
			}
		}

		private DisplayMaterial _editMaterial;

		public string CategoryGridFilterString {
			get { return _categoryGridFilterString; }
			set { Set(ref _categoryGridFilterString, value); }
		}

		/// <summary>
		/// Checks the backing fields only, so an edited category or material alone does not enable
		/// OK.
		/// </summary>
		public bool OkCommandEnabled {
			get { return _selectedCategory != null && _selectedMaterial != null; }
		}
		#endregion
		
		/// <summary>
		/// Create a label for the item based on the name and description. The description may be a concatenation of the name and suffix.
		/// </summary>
		private string GetItemLabel(string itemName, string itemNameSuffix, string itemDescription)
		{
			// Example: name "W1", suffix "A", description "W1" gives FormatLabel("W1", "A", null),
			// which is "W1 A - " and trims to "W1 A"; with a blank suffix the name is returned as
			// is.
			if (string.Equals(itemName, itemDescription))
			{
				if (string.IsNullOrWhiteSpace(itemNameSuffix))
					return itemName;
			
				return FormatLabel(itemName, itemNameSuffix, null);
			}
			return FormatLabel(itemName, itemNameSuffix, itemDescription);
		}

		private string FormatLabel(object part1, object part2, object part3) {
			// A null second part drops it from the pattern; an empty string still takes the
			// three-part pattern. Example: ("W1", null, "Wall") gives "W1 - Wall".
			var label = part2 == null ? string.Format("{0} - {1}", part1, part3) : string.Format("{0} {1} - {2}", part1, part2, part3);
			// Trimming spaces and dashes from both ends removes the separator left by a null or
			// empty part, e.g. a null name with description "Wall" gives " - Wall", which becomes
			// "Wall".
			return label.Trim(new[] { ' ', '-' });
		}

		private void OkClicked() {
			_managementUserSettings.AddMaterialCategoryGridFilterString = _categoryGridFilterString;
			OnRequestClose(true);
		}

		private void MaterialCategoryPopupOpening() {
		}

		private void RefreshMaterials() {
			// Lists every material only when no category is selected or being edited; otherwise
			// the command does nothing.
			if (SelectedCategory == null) {
				
				Mouse.OverrideCursor = Cursors.Wait;

				var materialsToDisplay = new List<DisplayMaterial>();
				var userDefinedMaterials = new List<DisplayMaterial>();

				foreach (var category in _categories) {
					// Application categories are skipped here; only material categories give
					// materials for the full list.
					if (category.Type == MaterialListType.Material) {
						if (category.CategoryModel.IsUserDefined) {
							userDefinedMaterials.AddRange(GetMaterialsToDisplayForMaterialCategory((MaterialCategoryModel) category.CategoryModel));
						}
						else {
							materialsToDisplay.AddRange(GetMaterialsToDisplayForMaterialCategory((MaterialCategoryModel) category.CategoryModel));
						}
					}
				}

				// Built-in materials go first; a user-defined material is added only if no listed
				// material has the same name, ignoring case.
				foreach (var userDefinedMaterial in userDefinedMaterials) {
					if (!materialsToDisplay.Exists(m => m.Name.Equals(userDefinedMaterial.Name, StringComparison.OrdinalIgnoreCase))) {
						materialsToDisplay.Add(userDefinedMaterial);
					}
				}

				Materials = new ObservableCollection<DisplayMaterial>(materialsToDisplay);

				Mouse.OverrideCursor = null;
			}
		}

		void GetCategories () {
			_materialCategories = MaterialApi.Definitions.GetMaterialCategoryModels();
			_applicationCategories = MaterialApi.MaterialLists.GetApplicationCategoryModels(false).ToList();

			// Application categories come before material categories in the shown list, and each
			// is wrapped for display before duplicates are marked.
			var views = _applicationCategories.Concat<ICategoryModel>(_materialCategories).Select(categoryModel => DisplayCategoryModel.Create(categoryModel)).ToArray();

			MarkDuplicates(views);

			_validMaterialsPerCostCategoryDic = new Dictionary<Guid, Dictionary<Guid, List<DisplayMaterial>>>();
			
			foreach (var materialCostScheme in _materialCostSchemes) {
				foreach (var categoryId in _controller.PricingEngine.GetMaterialCostCategoryIdsInScheme(materialCostScheme.Id)) {
					// A cost category shared by several schemes gets its cache only once, from the
					// first scheme that lists it.
					if (!_validMaterialsPerCostCategoryDic.ContainsKey(categoryId)) {
						var validMaterialsPerCategory = new Dictionary<Guid, List<DisplayMaterial>>();

						foreach (var view in views) {
							// If two display categories share an Id, they share one cache list.
							if (!validMaterialsPerCategory.ContainsKey(view.Id)) {
								validMaterialsPerCategory.Add(view.Id, new List<DisplayMaterial>());
							}
						}

						_validMaterialsPerCostCategoryDic.Add(categoryId, validMaterialsPerCategory);

						// The selected cost category's cache becomes current; if that category is
						// in no loaded scheme, _validMaterialsPerCategory stays null and materials
						// are loaded without caching.
						if (_selectedMaterialMaterialCostCategory != null && categoryId == _selectedMaterialMaterialCostCategory.Id) {
							_validMaterialsPerCategory = validMaterialsPerCategory;
						}
					}
				}
			}

			foreach (var view in views) {
				_categories.Add(view);
			}

			
		}

		private void MarkDuplicates(IEnumerable<DisplayCategoryModel> categories) {
			// Every member of a group with the same name and category type is flagged, not just
			// the later ones. Example: two material categories named "Steel" both switch to their
			// full names.
			foreach (var duplicate in categories.GroupBy(category => Tuple.Create(category.Name, category.CategoryType)).Where(grouping => grouping.Count() > 1).SelectMany(grouping => grouping)) {
				duplicate.UseFullName = true;
			}
		}

		private void GetMaterialCostSchemes() {
			Guid? materialCostSchemeId;
			materialCostSchemeId = null;
			// With an item cost category, schemes are loaded with the flag set to true and the
			// scheme for that cost category is picked; otherwise the flag is false and the order
			// transaction's scheme id is used.
			if (_itemMaterialCostCategoryId != null) {
				_materialCostSchemes = _materialService.GetMaterialCostSchemes(_facility, true).ToList();

				var materialCostScheme = _materialCostSchemes.FirstOrDefault(mcs => mcs.MaterialCostCategoryId == _itemMaterialCostCategoryId);
				if (materialCostScheme != null) {
					materialCostSchemeId = materialCostScheme.Id;	
				}
			}
			else {
				_materialCostSchemes = _materialService.GetMaterialCostSchemes(_facility, false).ToList();
				materialCostSchemeId = _orderTransactionMaterialCostSchemeId;
			}

			var defaultMCS = _controller.PricingEngine.GetDefaultMaterialCostSchemeInFacility(_facility);

			// A null id or one not among the loaded schemes is replaced by the facility default,
			// which is added to the list; with no default the id stays as it was.
			if (_materialCostSchemes.Any(mcs => mcs.Id == materialCostSchemeId) == false && defaultMCS != null) {
				materialCostSchemeId = defaultMCS.Id;
				_materialCostSchemes.Add(defaultMCS);
			}

			if (materialCostSchemeId != null) {
				// A chosen scheme missing from the list is fetched by id and added, so First below
				// finds it.
				if (_materialCostSchemes.Any(x => x.Id == materialCostSchemeId.Value) == false) {
					_materialCostSchemes.Add(MaterialApi.Costs.GetMaterialCostScheme(materialCostSchemeId.Value));
				}

				_selectedMaterialCostScheme = _materialCostSchemes.First(mcs => mcs.Id == materialCostSchemeId.Value);
			}
			else {
				_selectedMaterialCostScheme = _materialCostSchemes.FirstOrDefault();
			}

			// The cost lookup is built for the current UTC time; with no scheme or cost category
			// it stays null and MaterialListFilter rejects every material.
			_selectedMaterialMaterialCostCategory = _selectedMaterialCostScheme != null ? _materialCostsApi.GetMaterialCostCategory(_selectedMaterialCostScheme.MaterialCostCategoryId) : null;

			if (_selectedMaterialMaterialCostCategory != null) {
				_materialCostList = _materialCostsApi.CreateMaterialCostLookup(_selectedMaterialMaterialCostCategory, DateTime.UtcNow);
			}
		}

		private void GetPartCodes () {
			_partCodes = MaterialApi.PartCode.GetAllPartCodesForFacility (_facility.Id).Select (fpc => new DisplayPartCode (fpc)).ToList ();
		}

		private void OnCategoryChanged(DisplayCategoryModel displayCategory) {
			Mouse.OverrideCursor = Cursors.Wait;

			if (displayCategory != null) {
				// The cost category comes from the material currently selected, or Guid.Empty if
				// there is none; the result must be a key in the cache built by GetCategories,
				// because the dictionary indexer is used.
				_selectedMaterialMaterialCostCategory = _controller.PricingEngine.GetMaterialCostCategoryForMaterialCategory (_selectedMaterialCostScheme.Id, (_selectedMaterial == null || !_selectedMaterial.MaterialCategoriesId.HasValue) ? Guid.Empty : _selectedMaterial.MaterialCategoriesId.Value);

				_validMaterialsPerCategory = this._validMaterialsPerCostCategoryDic [_selectedMaterialMaterialCostCategory.Id];
				_materialCostList = _materialCostsApi.CreateMaterialCostLookup(_selectedMaterialMaterialCostCategory, DateTime.UtcNow);
				
				if (displayCategory.Type == MaterialListType.Material) {
					// Each category type has its own loader; an unknown type gives an empty list,
					// and a null category clears the list.
					this.Materials = new ObservableCollection<DisplayMaterial>(GetMaterialsToDisplayForMaterialCategory((MaterialCategoryModel) displayCategory.CategoryModel));
				}
				else if (displayCategory.Type == MaterialListType.Application) {
					this.Materials = new ObservableCollection<DisplayMaterial>(GetMaterialsToDisplayForApplicationCategory((ApplicationCategoryModel) displayCategory.CategoryModel));
				}
				else {
					Materials = new ObservableCollection<DisplayMaterial>();
				}
			}
			else {
				Materials = null;
			}

			Mouse.OverrideCursor = null;
		}

		private List<DisplayMaterial> GetMaterialsToDisplayForMaterialCategory(MaterialCategoryModel category) {
			// Only a non-empty cached list counts as a hit; a category whose materials were all
			// filtered out is queried again every time.
			if (_validMaterialsPerCategory != null && _validMaterialsPerCategory[category.Id].Any())
				return _validMaterialsPerCategory[category.Id];

			// Plain materials of the category are joined with its aggregate materials before
			// filtering and getting part codes.
			var materials = GetMaterialCategoryMaterials(category).Concat(MaterialApi.Instance.GetAggregateMaterials(category, _materialsConfigBlock.Organization, true)).
				Where(mat => MaterialListFilter(mat, _materialsConfigBlock.Id)).Select(mat => DisplayMaterial.Create(mat, GetPartCodeForMaterial(mat))).ToList();

			if (_validMaterialsPerCategory != null)
				_validMaterialsPerCategory[category.Id].AddRange(materials);

			return materials;
		}

		private List<DisplayMaterial> GetMaterialsToDisplayForApplicationCategory(ApplicationCategoryModel category) {
			if (_validMaterialsPerCategory != null && _validMaterialsPerCategory[category.Id].Any())
				return _validMaterialsPerCategory[category.Id];

			var materials = GetApplicationCategoryMaterials(category).Where(mat => MaterialListFilter(mat, _materialsConfigBlock.Id)).Select(mat => DisplayMaterial.Create(mat, GetPartCodeForMaterial(mat))).ToList();

			if (_validMaterialsPerCategory != null)
				_validMaterialsPerCategory[category.Id].AddRange(materials);

			return materials;
		}

		IEnumerable<IMaterialModel> GetMaterialCategoryMaterials (MaterialCategoryModel matCategory) {
			return MaterialApi.Definitions.GetMaterials(matCategory, null, false);
		}

		List<MaterialModel> GetApplicationCategoryMaterials (ApplicationCategoryModel category) {
			var materials = new List<MaterialModel>();

			// User-defined application categories query their own materials; others gather the
			// materials of each linked material category.
			if (category.IsUserDefined) {
				materials.AddRange(MaterialApi.MaterialLists.GetApplicationMaterials(category, _materialsConfigBlock.Organization, true));
			}
			else {
				foreach (var matCategory in category.MaterialCategories) {
					materials.AddRange(matCategory.Materials);
				}
			}

			return materials;
		}

		bool MaterialListFilter (IMaterialModel material, Guid blockId) {
			IEnumerable<MaterialCost> materialCost;
			// A material passes only if it is in inventory for the config block and has at least
			// one cost in the current lookup. If the first cost is stock-length, any stocked
			// stock-length cost is enough; otherwise one cost must be both stocked and used for
			// costing.
			return MaterialApi.Instance.IsMaterialInInventory (blockId, material)
				&& _materialCostList != null
				&& _materialCostList.TryGetValue (material.Id, out materialCost)
				&& materialCost.Any()
				&& ((materialCost.First() is StockLengthMaterialCost) ? materialCost.OfType<StockLengthMaterialCost>().Any (cost => cost.IsStocked) : materialCost.Any (cost => cost.IsStocked && cost.IsUsedForCosting));
		}

		string GetPartCodeForMaterial (IMaterialModel material, float stockLength = 0f) {
			// Callers pass no length, so only part codes whose stock length is 0 match; if none
			// matches, the row gets an empty string.
			var displayPartCode = _partCodes.FirstOrDefault (pc => pc.Key.Equals (material.MaterialKey) && pc.FacilityPartCode.StockLength.Length == stockLength);
			return (displayPartCode == null) ? string.Empty : displayPartCode.FacilityPartCode.PartCode.Text;
		}

		private void OnSelectedMaterialChanged(DisplayMaterial material) {
			HandleChangeSelectedMaterial(material);
		}

		private void HandleChangeSelectedMaterial(DisplayMaterial displayMaterial) {
			IEnumerable<MaterialCost> materialCostList;
			if (displayMaterial != null) {

				// The cost category follows the chosen material's own material category, or
				// Guid.Empty if it has none, and the cache and cost lookup move with it.
				_selectedMaterialMaterialCostCategory = _controller.PricingEngine.GetMaterialCostCategoryForMaterialCategory(_selectedMaterialCostScheme.Id, displayMaterial.MaterialCategoriesId.HasValue ? displayMaterial.MaterialCategoriesId.Value : Guid.Empty);

				_validMaterialsPerCategory = this._validMaterialsPerCostCategoryDic[_selectedMaterialMaterialCostCategory.Id];
				_materialCostList = _materialCostsApi.CreateMaterialCostLookup(_selectedMaterialMaterialCostCategory, DateTime.UtcNow);

				if (_materialCostList == null || !_materialCostList.TryGetValue(displayMaterial.Id, out materialCostList)) {
					materialCostList = Enumerable.Empty<MaterialCost>();
				}
			}
			else {
				materialCostList = Enumerable.Empty<MaterialCost>();
			}
			
			RaiseCanExecuteChanged();

			// A material picked with no category selected selects its own category. That reload
			// replaces Materials and clears EditMaterial, so EditMaterial is set afterwards to
			// keep the pick.
			if (SelectedCategory == null && displayMaterial != null) {
				if (displayMaterial.MaterialCategoriesId.HasValue) {
					SelectedCategory = _categories.FirstOrDefault(category => category.Id.Equals(displayMaterial.MaterialCategoriesId.Value));
					EditMaterial = displayMaterial;
				}
			}
			
		}

		private void ExecuteAsync (System.Action action) {
			// CurrentDispatcher is the dispatcher of the calling thread, which is the UI thread
			// when a binding sets SelectedMaterial.
			System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke (action, System.Windows.Threading.DispatcherPriority.Loaded);
		}

		private void RaiseCanExecuteChanged () {
			// Both are needed: the property notification updates bindings to OkCommandEnabled, and
			// the command requery updates the OK button.
			OnPropertyChanged(() => OkCommandEnabled);
			_okCommand.RaiseCanExecuteChanged();
		}
	}
}
