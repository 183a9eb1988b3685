/*
 * Drives a screen for editing quantity rounding and wastage consumption schemes on the data
 * handle's selected block. The user picks a scheme, chooses material-category or
 * application-category mode, then picks a material category and, in application mode, an
 * application category. Each of these choices calls BuildItems and assigns MaterialItems. That
 * setter rebuilds the property filters and then the filtered Rules collection that the grid shows.
 * The selected scheme, rule and application category are stored on the shared data handle
 * collections rather than only here. InitModel must attach the view before any scheme command
 * runs, because those handlers use _view without a null check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Documents;
using System.ComponentModel;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Grid;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.UI.Navigation;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities.Xml;
using LormeNix.Foundation.UI.ViewModel;

using Unity;
using Prism.Commands;
using Prism.Events;
using LormeNix.Materials.View.Rules;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// Implements ILocalValidatable so that the name-uniqueness rule for schemes is answered by
	/// DoLocalValidate against this view model's scheme list.
	/// </summary>
	public class QuantityRoundingWastageViewModel : MaterialSoftLockingAwareViewModel, ILocalValidatable
	{
		readonly IUnityContainer _container;
		readonly MMSController _controller;
		/// <summary>
		/// Stays null until InitModel is called; BuildItems, SearchKey and RefreshView check for
		/// null, but the scheme command handlers do not.
		/// </summary>
		QuantityRoundingWastageView _view;
		/// <summary>
		/// Holds every rule item for the selected scheme and material category before filtering;
		/// Rules is the subset left after FilterRules.
		/// </summary>
		List<QuantityConsumptionRuleItem> _materialItems;
		string _searchKey;
		ObservableCollection<QuantityConsumptionRuleItem> _rules;
		ConsumptionRuleCategory _selectedCategoryType;
		/// <summary>
		/// Kept as an id and resolved through Find on every read of SelectedMaterialCategory, so no
		/// handle reference is held here.
		/// </summary>
		Guid _selectedMaterialCategoryId;
		ObservableCollection<ApplicationCategoryNode> _applicationCategoryTree;
		ApplicationCategoryNode _selectedApplicationCategory;
		ObservableCollection<MaterialCategoryHandle> _materialCategoriesByApplication;
		List<PropertyFilter> _propertyFilters;

		public override MaterialNavigationEnum MaterialNavigationId
		{
			get { return MaterialNavigationEnum.ConsumptionRules; }
		}

		public IList<Guid> Qualifiers
		{
			get { return MMSController.DataHandle.Qualifiers; }
		}

		public string ModelDisplayName
		{
			get { return Resource.TabItemHeader_QuantityRoundingWastage; }
		}

		public override string TelemetryScreenName
		{
			get { return "Quantity Wastage"; }
		}

		public FlowDocument SearchOrderNote
		{
			get { return FlowDocumentHelper.LoadDocument(Resource.QuantityConsumption_SearchOrderNote); }
		}

		internal DataHandle Data
		{
			get { return MMSController.DataHandle; }
		}

		internal BlockHandle Block
		{
			get { return MMSController.DataHandle.SelectedBlockHandle; }
		}

		#region Scheme

		public ObservableCollection<QuantityConsumptionSchemeHandle> Schemes
		{
			// A new collection is built on every read, so the list only updates when "Schemes" is
			// raised, which is why each add or delete raises it explicitly.
			get { return new ObservableCollection<QuantityConsumptionSchemeHandle>(Block.QuantityConsumptionSchemeCollection); }
		}

		public QuantityConsumptionSchemeHandle SelectedScheme
		{
			get { return Block.QuantityConsumptionSchemeCollection.Selected; }
			set
			{
				if (value == Block.QuantityConsumptionSchemeCollection.Selected)
				{
					return;
				}
				Block.QuantityConsumptionSchemeCollection.Selected = value;
				OnPropertyChanged("SelectedScheme");

				// A scheme change rebuilds the items, which in turn rebuilds the property filters
				// and Rules through the MaterialItems setter.
				MaterialItems = BuildItems();
			}
		}

		List<QuantityConsumptionRuleItem> MaterialItems
		{
			get { return _materialItems; }
			set
			{
				// Filters are rebuilt before Rules because FilterRules reads PropertyFilters and
				// needs the set built from the new items.
				if (SetObject(ref _materialItems, value, "MaterialItems"))
				{
					PropertyFilters = BuildPropertyFilters();
					Rules = FilterRules();
				}
			}
		}

		public string SearchKey
		{
			get
			{
				return _searchKey;
			}
			set
			{
				// Only a non-blank key is pushed into the material name column's auto filter, so
				// clearing the text box leaves the grid filter as it was.
				if (Set(ref _searchKey, value, "SearchKey") && _view != null && !string.IsNullOrWhiteSpace(_searchKey))
				{
					_view._materialNameColumn.AutoFilterValue = _searchKey;
				}
			}
		}

		/// <summary>
		/// Stores the key and raises the change without writing to the grid column, for values that
		/// originate in the grid itself.
		/// </summary>
		public void UpdateSearchKey(string value)
		{
			Set(ref _searchKey, value, "SearchKey");
		}

		public ObservableCollection<QuantityConsumptionRuleItem> Rules
		{
			get { return _rules; }
			set
			{
				// Reference comparison; FilterRules always returns a new collection, so each
				// rebuild gets past this check and renumbers the rows.
				if (value == _rules)
				{
					return;
				}
				_rules = value;

				//This order variable is bound to the OrderIndex field
				//of the column used for all grid rows
				for (int i = 0; i < _rules.Count; i++)
				{
					_rules[i].Name.Order = i;
				}

				OnPropertyChanged("Rules");
			}
		}

		public QuantityConsumptionRuleHandle SelectedRule
		{
			get
			{
				// With no scheme there is no rule to return; the setter then drops the value but
				// still raises the change notification.
				if (SelectedScheme != null)
				{
					return SelectedScheme.QuantityConsumptionRuleCollection.Selected;
				}
				return null;
			}
			set
			{
				if (value == SelectedRule)
				{
					return;
				}
				if (SelectedScheme != null)
				{
					SelectedScheme.QuantityConsumptionRuleCollection.Selected = value;
				}
				OnPropertyChanged("SelectedRule");
			}
		}

		#endregion 

		#region Wastage Category 

		public IEnumerable<ConsumptionRuleCategory> CategoryTypes
		{
			get { return ConsumptionRuleCategory.QuantityTypes; }
		}

		public ConsumptionRuleCategory SelectedCategoryType
		{
			get
			{
				return _selectedCategoryType;
			}
			set
			{
				if (value == _selectedCategoryType)
				{
					return;
				}
				_selectedCategoryType = value;
				OnPropertyChanged("SelectedCategoryType");
				OnPropertyChanged("SelectedMaterialCategory");
				OnPropertyChanged("SelectedApplicationCategory");
				if (_selectedCategoryType == ConsumptionRuleCategory.MaterialCategory) // if switching to material category, there's no need to keep a selected app cat
				{
					_selectedApplicationCategory = null;
				}
				else// if switching to application category
				{
					// if there was no previously selected app cat 
					if (_selectedApplicationCategory == null)
					{
						// select the 1st one from the loaded tree
						_selectedApplicationCategory = _applicationCategoryTree.FirstOrDefault();
						// set selected
						if (_selectedApplicationCategory != null)
						{
							// Marks the tree node as selected and mirrors it into the data handle
							// so the tree view shows the default selection.
							_selectedApplicationCategory.IsSelected = true;
							Data.ApplicationCategoryCollection.Selected = _selectedApplicationCategory.Handle;
							OnPropertyChanged("SelectedApplicationCategory");
						}
					}
				}

				// Material categories are recomputed before the items because BuildItems reads
				// SelectedMaterialCategory, which the rebuild may change.
				BuildMaterialCategoryByApplication();
				MaterialItems = BuildItems();
			}
		}

		#endregion 

		#region Material Categories 

		public string MaterialCategoryLabel
		{
			get { return Resource.MaterialCategoryLabel; }
		}

		public IEnumerable<MaterialCategoryHandle> MaterialCategories
		{
			get
			{
				// Obsolete material categories are never offered for selection.
				return Data.MaterialCategoryCollection.Where(mc => !mc.IsObsolete);
			}
		}

		public MaterialCategoryHandle SelectedMaterialCategory
		{
			get { return Data.MaterialCategoryCollection.Find(_selectedMaterialCategoryId); }
			set
			{
				// A null value is ignored, so a binding cannot clear the selection; reselecting
				// the same id also skips the rebuild.
				if (value == null || value.Id == _selectedMaterialCategoryId)
				{
					return;
				}
				_selectedMaterialCategoryId = value.Id;
				OnPropertyChanged("SelectedMaterialCategory");
				MaterialItems = BuildItems();
			}
		}

		#endregion

		#region Application Categories 

		public ObservableCollection<ApplicationCategoryNode> ApplicationCategoryTree
		{
			get { return _applicationCategoryTree; }
			set { SetObject(ref _applicationCategoryTree, value, "ApplicationCategoryTree"); }
		}

		public ApplicationCategoryNode SelectedApplicationCategory
		{
			get
			{
				return _selectedApplicationCategory;
			}
			set
			{
				if (value == _selectedApplicationCategory)
				{
					return;
				}
				_selectedApplicationCategory = value;

				// we need this call to DataHandle to ensure binding works correctly with TreeViewControl when filter is applied 
				Data.ApplicationCategoryCollection.Selected =
					_selectedApplicationCategory == null ? null : _selectedApplicationCategory.Handle;

				OnPropertyChanged("SelectedApplicationCategory");
				// Narrow the material categories to the new application category first, then
				// rebuild the items against the resulting selection.
				BuildMaterialCategoryByApplication();
				MaterialItems = BuildItems();
			}
		}

		#endregion 

		#region Material Categories also constrainted by App Categories

		public ObservableCollection<MaterialCategoryHandle> MaterialCategoryByApplication
		{
			get
			{
				return _materialCategoriesByApplication;
			}
			set { SetObject(ref _materialCategoriesByApplication, value, "MaterialCategoryByApplication"); }
		}

		#endregion

		#region Property Filters 

		public List<PropertyFilter> PropertyFilters
		{
			get { return _propertyFilters; }
			set { SetObject(ref _propertyFilters, value, "PropertyFilters"); }
		}

		#endregion 

		public DelegateCommand AddSchemeCommand { get; private set; }
		public DelegateCommand SaveAsSchemeCommand { get; private set; }
		public DelegateCommand DeleteSchemeCommand { get; private set; }
		public DelegateCommand<object> SelectedSchemeChangedCommand { get; private set; }
		public DelegateCommand<object> ToggleDisableApplicationCategoryCommand { get; private set; }

		[SuppressMessage("Gendarme.Rules.Maintainability", "AvoidUnnecessarySpecializationRule", Justification = "Required by base class.")]
		public QuantityRoundingWastageViewModel(IUnityContainer container, MMSController controller, IEventAggregator eventAggregator,
			BusinessLevelModifierViewModel modifier, Guid shellId, SavableViewModelDependencies dependencies)
			: base(eventAggregator, dependencies, modifier, shellId)
		{
			if (controller == null)
			{
				throw new ArgumentNullException("controller");
			}
			if (container == null)
			{
				throw new ArgumentNullException("container");
			}
			// DataHandle is read through the static MMSController property, not through the
			// controller argument, so that static value is what this check validates.
			if (MMSController.DataHandle == null)
			{
				throw new ArgumentNullException("controller.DataHandle");
			}

			_container = container;
			_controller = controller;

			AddSchemeCommand = new DelegateCommand(OnAddScheme);
			SaveAsSchemeCommand = new DelegateCommand(OnSaveAsScheme);
			DeleteSchemeCommand = new DelegateCommand(OnDeleteScheme);
			SelectedSchemeChangedCommand = new DelegateCommand<object>(OnSelectedSchemeChanged);
			ToggleDisableApplicationCategoryCommand = new DelegateCommand<object>(OnToggleDisableApplicationCategory);

			// Runs while _selectedApplicationCategory is still null, so every non-obsolete
			// category is listed and the first one may be selected. That selection already
			// triggers a BuildItems call before the view is attached.
			BuildMaterialCategoryByApplication();
			_selectedCategoryType = ConsumptionRuleCategory.MaterialCategory;
			_applicationCategoryTree = new ObservableCollection<ApplicationCategoryNode>(ApplicationCategoryNode.CreateTree(Data.ApplicationCategoryCollection));
			_selectedApplicationCategory = null; // don't select by default

			// Guarantees MaterialItems, PropertyFilters and Rules are non-null before any binding
			// reads them.
			MaterialItems = BuildItems();
			LockZone = MaterialSoftLock.LockingZone.StructuralRound;
		}

		#region Commands 

		void OnAddScheme()
		{
			// When CancelChanges returns true the add is abandoned, and Schemes is re-raised so
			// the list shows its current state.
			if (CancelChanges())
			{
				OnPropertyChanged("Schemes");
				return;
			}

			var newScheme = new QuantityConsumptionSchemeHandle();
			Block.QuantityConsumptionSchemeCollection.Add(newScheme);
			OnPropertyChanged("Schemes");
			SelectedScheme = newScheme;
			// Requires InitModel to have attached the view; the new scheme is scrolled into view
			// and its name box is focused so it can be named.
			_view._roundingWastageSchemeListBox.ScrollIntoView(newScheme);
			_view._roundingWastageSchemeNameTextBox.Focus();
			HasChanges = true;
		}

		void OnSaveAsScheme()
		{
			if (CancelChanges())
			{
				OnPropertyChanged("Schemes");
				return;
			}

			var oldScheme = SelectedScheme;
			if (oldScheme == null) // if no old scheme exist
			{
				OnAddScheme();
				return;
			}

			// Save As copies the description and a duplicate of each rule, made with the handle's
			// copy constructor, into a new scheme. The name is not copied.
			var newScheme = new QuantityConsumptionSchemeHandle();
			newScheme.Description = oldScheme.Description;

			foreach (var rule in oldScheme.QuantityConsumptionRuleCollection)
			{
				newScheme.QuantityConsumptionRuleCollection.Add(new QuantityConsumptionRuleHandle(rule));
			}
			Block.QuantityConsumptionSchemeCollection.Add(newScheme);
			OnPropertyChanged("Schemes");
			SelectedScheme = newScheme;
			_view._roundingWastageSchemeListBox.ScrollIntoView(newScheme);
			_view._roundingWastageSchemeNameTextBox.Focus();
			HasChanges = true;
		}

		void OnDeleteScheme()
		{
			// The delete runs in this order: user confirmation, business-rule check, last-scheme
			// confirmation, removal, selecting a neighbour, then an immediate save.
			var deletedItem = SelectedScheme;
			if (deletedItem == null)
			{
				return;
			}

			// check with user first
			if (DisplayDeleteConfirmation() != MessageBoxEx.ResultValue.Yes) { return; }

			// check business rules
			if (!DeleteSchemeHelper.CanSchemeBeDeleted(Data, deletedItem.Name, deletedItem.Id, ModelDisplayName))
			{
				return;
			} 


			// check you're not deleting the last scheme
			if (!ConfirmDeleteLastScheme())
			{
				return;
			}

			// The index is captured before removal so the scheme that preceded the deleted one can
			// be selected afterwards.
			var deletedItemIndex = Block.QuantityConsumptionSchemeCollection.IndexOf(deletedItem);

			// it is OK to delete, so delete
			Block.QuantityConsumptionSchemeCollection.Remove(deletedItem);
			OnPropertyChanged("Schemes");

			#region Determine a new scheme to select, based on the scheme we've just deleted 
			QuantityConsumptionSchemeHandle selectedScheme;
			// Example: deleting index 2 of [A, B, C, D] selects B at index 1; deleting index 0
			// selects the new first scheme, or null if none remain.
			if (deletedItemIndex > 0)
			{
				selectedScheme = Block.QuantityConsumptionSchemeCollection[deletedItemIndex - 1];
			}
			else
			{
				selectedScheme = Block.QuantityConsumptionSchemeCollection.FirstOrDefault();
			}
			#endregion

			// select new scheme from the previous code block
			SelectedScheme = selectedScheme;
			OnPropertyChanged("SelectedScheme");

			// finalize step 
			HasChanges = true;
			// Unlike add, a delete is saved at once rather than waiting for the user to save.
			var result = DoSave();
			if (result.Errors.Any())
			{
				MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_DeletingData, result.Errors);
				// On a save error the pending changes are discarded and the deleted scheme is
				// selected again, looked up by its id in the block's collection.
				DiscardChanges();
				SelectedScheme = Block.QuantityConsumptionSchemeCollection.Find(deletedItem.Id);
				OnPropertyChanged("SelectedScheme");
				return;
			}

			_view._roundingWastageSchemeListBox.ScrollIntoView(selectedScheme);
		}
		 
		void OnSelectedSchemeChanged(object parameter)
		{
			var scheme = parameter as QuantityConsumptionSchemeHandle;
			// Null parameters and reselection of the current scheme are ignored, so no cancel
			// prompt appears for them.
			if (scheme != null && scheme != SelectedScheme)
			{
				if (CancelChanges())
				{
					OnPropertyChanged("SelectedScheme");
					return;
				}
				SelectedScheme = scheme;
			}
		}

		void OnToggleDisableApplicationCategory(object parameter)
		{
			var scheme = SelectedScheme;
			if (scheme == null || SelectedApplicationCategory == null) { return; }

			var idAppCatSelected = SelectedApplicationCategory.Handle.Id;
			var disabledItems = scheme.DisabledApplications.ToList();
			// The parameter must be a boxed bool. True adds the selected application category's id
			// to the disabled list and false removes it. The list is copied and then reassigned,
			// so the scheme setter receives a new list and only runs when the list actually
			// changes.
			if ((bool)parameter)
			{
				if (!disabledItems.Any(item => item == idAppCatSelected))
				{
					disabledItems.Add(SelectedApplicationCategory.Handle.Id);
					scheme.DisabledApplications = disabledItems;
				}
			}
			else
			{
				if (disabledItems.Any(item => item == idAppCatSelected))
				{
					disabledItems.Remove(idAppCatSelected);
					scheme.DisabledApplications = disabledItems;
				}
			}
		}


		#endregion 

		#region Other Methods 

		/// <summary>
		/// Subscribed to each filter in BuildPropertyFilters; any filter edit re-filters the
		/// existing items without rebuilding them.
		/// </summary>
		void OnFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Rules = FilterRules();
		}

		internal void InitModel(QuantityRoundingWastageView view)
		{
			_view = view;
		}

		private bool ConfirmDeleteLastScheme()
		{
			bool proceedWithDelete = true;
			// A count of one means the scheme about to be deleted is the only one, so the user
			// must confirm separately.
			if (Schemes.Count == 1)
			{
				string associatedModuleName = Resource.TabItemHeader_QuantityRoundingWastage;
				string message = string.Format(Resource.MMS_RoundingWastageScheme_Delete_LastOne, associatedModuleName);
				proceedWithDelete = MessageBoxEx.ShowInformationMessage(message, MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.Yes;
			}
			return proceedWithDelete;
		}

		/// <summary>
		/// With no application category, or a user-defined one, all non-obsolete material
		/// categories are offered. Otherwise only those applicable to the selected application
		/// category are listed.
		/// </summary>
		void BuildMaterialCategoryByApplication()
		{
			if (_selectedApplicationCategory == null)
			{
				MaterialCategoryByApplication = new ObservableCollection<MaterialCategoryHandle>(MaterialCategories);
			}
			else if (_selectedApplicationCategory.IsUserDefined)
			{
				MaterialCategoryByApplication = new ObservableCollection<MaterialCategoryHandle>(MaterialCategories);
			}
			else
			{
				MaterialCategoryByApplication = new ObservableCollection<MaterialCategoryHandle>(MaterialCategories.Where(matCat => matCat.IsApplicable(_selectedApplicationCategory.Handle)));
			}

			// if the selection is not within the loaded MaterialCategories, select the 1st one 
			if (SelectedMaterialCategory == null || !_materialCategoriesByApplication.Any(mc => mc.Id == SelectedMaterialCategory.Id))
			{
				// If the narrowed list is empty, the previous selection is kept even though it is
				// not in the list.
				if (_materialCategoriesByApplication.Count > 0)
				{
					SelectedMaterialCategory = _materialCategoriesByApplication.FirstOrDefault();
				}
			}
		}

		List<QuantityConsumptionRuleItem> BuildItems()
		{
			if (_view != null)
			{
				// Clears the grid's column and MRU filters so a search from the previous item set
				// does not hide rows of the new set.
				_view._roundingWastageRulesGrid.ClearColumnFilter(_view._materialNameColumn);
				_view._roundingWastageRulesGrid.ClearMRUFilter();
			}
			if (SelectedScheme == null)
			{
				return new List<QuantityConsumptionRuleItem>();
			}
			if (SelectedMaterialCategory == null)
			{
				return new List<QuantityConsumptionRuleItem>();
			}

			var rules = SelectedScheme.QuantityConsumptionRuleCollection;
			var materials = Block.GetActiveInventoryMaterials(SelectedMaterialCategory);

			// extracted to local variables to sneakily avoid closure on the lambda below
			var materialCategoryId = SelectedMaterialCategory.Id;
			// In material-category mode, or with no application category selected, Guid.Empty is
			// used, so rule lookup and new items are keyed by the material alone.
			var appCategoryId = _selectedCategoryType == ConsumptionRuleCategory.ApplicationCategory && _selectedApplicationCategory != null
					? _selectedApplicationCategory.Handle.Id
					: Guid.Empty;

			var items = new List<QuantityConsumptionRuleItem>();
			foreach (var material in materials)
			{
				// Each active inventory material gets one item, wrapping an existing rule when one
				// matches its key and the application category id, or unbound otherwise.
				var rule = rules.FindByMaterialAndApplicationCategory(material.Key, appCategoryId);
				// foreach inventory found, check if a rule already exists, created a QuantityConsumptionRuleItem accordingly
				var item = (rule == null)
								? new QuantityConsumptionRuleItem(rules, appCategoryId, materialCategoryId, material.Value)
								: new QuantityConsumptionRuleItem(rules, appCategoryId, materialCategoryId, material.Value, rule);
				items.Add(item);
			}

			// Rows are ordered by the selected material category's own comparison of materials.
			items.Sort((a, b) => SelectedMaterialCategory.Compare(a.Material, b.Material));
			return items;
		}

		ObservableCollection<QuantityConsumptionRuleItem> FilterRules()
		{
			IEnumerable<QuantityConsumptionRuleItem> items = _materialItems;

			//if app category is selected, make sure only the applicable materials are selected
			if (_selectedCategoryType == ConsumptionRuleCategory.ApplicationCategory && _selectedApplicationCategory != null)
			{
				// In application mode, materials not applicable to the selected application
				// category are dropped.
				items = items.Where(item => _selectedApplicationCategory.Handle.IsApplicable(item.Material));
			}

			var filters = PropertyFilters.Where(pf => pf.HasFilterValue);
			if (filters.Any())
			{
				// An item is kept only if every filter with a value includes its material.
				// Example: with filters A and B set, a material that A includes and B excludes is
				// removed.
				items = items.Where(item => !filters.Any(f => !f.Include(item.Material)));
			}
			return new ObservableCollection<QuantityConsumptionRuleItem>(items);
		}

		List<PropertyFilter> BuildPropertyFilters()
		{
			if (SelectedMaterialCategory == null)
			{
				return new List<PropertyFilter>();
			}

			// Filter choices come from all materials in _materialItems, not just the rows left
			// after filtering.
			var mats = _materialItems.Select(item => item.Material);
			var filters = SelectedMaterialCategory.GetPropertyFilters(Data, mats).ToList();
			filters.ForEach(f => f.PropertyChanged += OnFilterPropertyChanged);
			return filters;
		}
		#endregion 

		public override System.Collections.Generic.IList<BrokenRule> Validate()
		{
			var result = new List<BrokenRule>();
			// Adds nothing beyond the base class rules.
			result.AddRange(base.Validate());

			return result;
		}

		public bool DoLocalValidate(object value, RuleBase rule)
		{

			// NameUniqueValidationRule requires SelectedScheme is not null
			if (rule is NameUniqueValidationRule && value is string && SelectedScheme != null)
			{
				var name = (string)value;
				// Names are compared case-insensitively in the current culture against every other
				// scheme, so "Standard" conflicts with an existing "standard".
				return !Schemes.Any(scheme => scheme.Id != SelectedScheme.Id && scheme.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
			}
			return true;
		}

		protected override ResultInfo DoSave()
		{
			var brokeRules = new List<BrokenRule>();
			try
			{
				// Any exception from the commit becomes a broken rule carrying its message, so
				// callers check result.Errors instead of catching.
				MMSController.CommitChanges();
			}
			catch (Exception ex)
			{
				brokeRules.Add(new BrokenRule(ex.Message));
			}

			return new ResultInfo(brokeRules);
		}

		public override void RefreshView()
		{
			// Nothing is rebuilt before the view is attached.
			if (_view == null) { return; }
			BuildMaterialCategoryByApplication();
			MaterialItems = BuildItems();
			OnPropertyChanged("Schemes");
			OnPropertyChanged("SelectedScheme");
		}

		protected override void OnIsActiveChanged(EventArgs e)
		{
			base.OnIsActiveChanged(e);
			// Reactivating the screen rebuilds categories and items, so data changed elsewhere
			// while the screen was inactive is reflected.
			if (this.IsActive)
			{
				this.RefreshView();
			}
		}
	}
}
