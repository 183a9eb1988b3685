/*
 * Edits the cost schemes of the block selected in MMSController.DataHandle. It lists that block's
 * non-proxy schemes, keeps the current choice in the block's scheme collection, and builds one
 * editable rule row per product type and per non-obsolete material category for the chosen scheme.
 * Adding, save-as and switching schemes each stop early when CancelChanges returns true. Deleting
 * asks for confirmation, then saves at once. InitModel must supply the view before add, save-as or
 * delete run, because those methods scroll and focus its controls. Saving drops rules whose cost
 * category id is Guid.Empty, commits through MMSController and then rebuilds the rule rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Unity;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.Validation;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View.Rules;
using LormeNix.MaterialManagement.Resources;
using InfrastructureResource = LormeNix.Infrastructure.Resources.Resource;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Materials.View
{
	public class MaterialCostSchemesViewModel : MaterialSoftLockingAwareViewModel, ILocalValidatable
	{
		private readonly IUnityContainer _container;
		private readonly MMSController _controller;
		private MaterialCostSchemesView _view;

		/// <summary>
		/// Set once in the constructor from the material cost scheme feature flag and never changed
		/// afterwards.
		/// </summary>
		private readonly Visibility _materialCostSchemeFeatureEnabled;

		public override MaterialNavigationEnum MaterialNavigationId
		{
			get { return MaterialNavigationEnum.MaterialCosting; }
		}

		public IList<Guid> Qualifiers => MMSController.DataHandle.Qualifiers;

		public Visibility MaterialCostSchemeFeatureEnabled
		{
			get { return _materialCostSchemeFeatureEnabled; }
		}

		public override string TelemetryScreenName
		{
			get
			{
				return "Material Cost Schemes";
			}
		}

		internal DataHandle Data
		{
			get { return MMSController.DataHandle; }
		}

		internal BlockHandle Block
		{
			get { return MMSController.DataHandle.SelectedBlockHandle; }
		}

		/// <summary>
		/// Returns a new collection on every read, so bound lists see changes to the block's
		/// collection only after OnPropertyChanged("Schemes") is raised. Counts taken from it leave
		/// out proxy schemes.
		/// </summary>
		public ObservableCollection<MaterialCostSchemeHandle> Schemes
		{
			get { return new ObservableCollection<MaterialCostSchemeHandle>(Block.MaterialCostSchemeCollection.Where(s => !s.IsProxy)); }
		}

		/// <summary>
		/// The getter falls back to the first non-proxy scheme when nothing is selected or a proxy
		/// is selected. It returns null when every scheme is a proxy or the collection is empty.
		/// </summary>
		public MaterialCostSchemeHandle SelectedScheme
		{
			get
			{
				var selected = Block.MaterialCostSchemeCollection.Selected;
				if (selected == null || selected.IsProxy)
				{
					return Block.MaterialCostSchemeCollection.FirstOrDefault(mcs => !mcs.IsProxy);
				}
				return selected;
			}
			// The setter compares against the raw Selected value, not the fallback. It rebuilds
			// the rule rows because they are bound to the selected scheme's rule collections.
			set
			{
				if (value != Block.MaterialCostSchemeCollection.Selected)
				{
					Block.MaterialCostSchemeCollection.Selected = value;
					OnPropertyChanged("SelectedScheme");
					OnPropertyChanged("SelectedMaterialCostCategory");
					BuildRuleItems();
				}
			}
		}

		public IEnumerable<MaterialCategoryHandle> MaterialCategories
		{
			get { return Data.MaterialCategoryCollection.Where(mc => !mc.IsObsolete); }
		}

		public ObservableCollection<CostCategoryHandle> MaterialCostCategories
		{
			get { return new ObservableCollection<CostCategoryHandle>(Block.CostCategoryCollection); }
		}

		/// <summary>
		/// Looks up the scheme's MaterialCostCategoryId among the block's categories by Id. It
		/// returns null when there is no selection or no match.
		/// </summary>
		public CostCategoryHandle SelectedMaterialCostCategory
		{
			get
			{
				if (SelectedScheme == null) return null;
				return MaterialCostCategories.FirstOrDefault(mcc => mcc.Id == SelectedScheme.MaterialCostCategoryId);
			}
			set
			{
				if (SelectedScheme != null && SelectedMaterialCostCategory != value)
				{
					SelectedScheme.MaterialCostCategoryId = value.Id;
					OnPropertyChanged("SelectedMaterialCostCategory");

				}
			}
		}

		private ObservableCollection<MaterialCostComponentRuleItem> _componentRuleItems;
		public ObservableCollection<MaterialCostComponentRuleItem> ComponentRuleItems
		{
			get { return _componentRuleItems; }
			set { SetObject(ref _componentRuleItems, value); }
		}

		private ObservableCollection<MaterialCostMaterialCategoryRuleItem> _materialCategoryRuleItems;
		public ObservableCollection<MaterialCostMaterialCategoryRuleItem> MaterialCategoryRuleItems
		{
			get { return _materialCategoryRuleItems; }
			set { SetObject(ref _materialCategoryRuleItems, value); }
		}

		/// <summary>
		/// The choices offered to every rule row. BuildRuleMaterialCostCategories fills it and
		/// raises the change itself, because there is no setter.
		/// </summary>
		private ObservableCollection<CostCategoryHandle> _ruleMaterialCostCategories;
		public ObservableCollection<CostCategoryHandle> RuleMaterialCostCategories
		{
			get { return _ruleMaterialCostCategories; }
		}

		public DelegateCommand AddSchemeCommand { get; private set; }
		public DelegateCommand SaveAsSchemeCommand { get; private set; }

		public DelegateCommand DeleteSchemeCommand { get; private set; }

		public DelegateCommand<object> SelectedSchemeChangedCommand { get; private set; }



		/// <summary>
		/// The DataHandle check reads the static MMSController, not the controller argument.
		/// </summary>
		public MaterialCostSchemesViewModel(IUnityContainer container, MMSController controller, IEventAggregator eventAggregator, BusinessLevelModifierViewModel modifier, Guid shellId, SavableViewModelDependencies dependencies) : base(eventAggregator, dependencies, modifier, shellId)
		{
			if (controller == null)
			{
				throw new ArgumentNullException("controller");
			}

			if (container == null)
			{
				throw new ArgumentNullException("container");
			}

			if (MMSController.DataHandle == null)
			{
				throw new ArgumentNullException("controller.DataHandle");
			}

			_container = container;
			_controller = controller;

			Mode = LormeNix.Foundation.UI.ViewModel.Mode.Edit;
			AddSchemeCommand = new DelegateCommand(OnAddScheme);
			SaveAsSchemeCommand = new DelegateCommand(OnSaveAsScheme);
			DeleteSchemeCommand = new DelegateCommand(OnDeleteScheme);
			SelectedSchemeChangedCommand = new DelegateCommand<object>(OnSelectedSchemeChanged);

			_materialCostSchemeFeatureEnabled = MaterialApi.Costs.IsMaterialCostSchemeFeatureEnabled ? Visibility.Visible : Visibility.Collapsed;

			// Rule categories are built first because BuildRuleItems passes
			// RuleMaterialCostCategories into each row.
			BuildRuleMaterialCostCategories();
			BuildRuleItems();

			LockZone = MaterialSoftLock.LockingZone.MaterialCostSchemes;
			LockOrganizationId = _modifier.OrganizationId;			
		}

		/// <summary>
		/// When CancelChanges returns true, Schemes is raised again so the list redraws, and no
		/// scheme is added.
		/// </summary>
		private void OnAddScheme()
		{
			if (CancelChanges())
			{
				OnPropertyChanged("Schemes");
				return;
			}

			// Picks the category marked IsDefault, otherwise the first one. SingleOrDefault throws
			// if more than one is marked default, and First throws if the block has no cost
			// categories.
			CostCategoryHandle defaultMaterialCostCategory = MaterialCostCategories.SingleOrDefault(mcc => mcc.IsDefault) ?? MaterialCostCategories.First();

			var newMcs = new MaterialCostSchemeHandle();
			newMcs.MaterialCostCategoryId = defaultMaterialCostCategory.Id;

			Block.MaterialCostSchemeCollection.Add(newMcs);
			OnPropertyChanged("Schemes");

			// Assigning SelectedScheme rebuilds the rule rows for the new, empty scheme before the
			// view scrolls to it.
			SelectedScheme = newMcs;
			_view._materialCostSchemesListBox.ScrollIntoView(newMcs);
			_view._materialCostSchemeNameTextBox.Focus();

			HasChanges = true;
			Mode = LormeNix.Foundation.UI.ViewModel.Mode.AddNew;
		}

		/// <summary>
		/// Copies the description, the cost category and a new handle for each component rule and
		/// material-category rule, built with the handle's copy constructor. The name is not
		/// copied.
		/// </summary>
		private void OnSaveAsScheme()
		{
			if (CancelChanges())
			{
				OnPropertyChanged("Schemes");
				return;
			}

			MaterialCostSchemeHandle currentScheme = SelectedScheme;
			// With no scheme to copy, it behaves like a plain add.
			if (currentScheme == null)
			{
				OnAddScheme();
				return;
			}

			var newMcs = new MaterialCostSchemeHandle();
			newMcs.Description = currentScheme.Description;
			newMcs.MaterialCostCategoryId = currentScheme.MaterialCostCategoryId;

			foreach (MaterialCostComponentRuleHandle ccr in currentScheme.MaterialCostComponentRuleCollection)
			{
				newMcs.MaterialCostComponentRuleCollection.Add(new MaterialCostComponentRuleHandle(ccr));
			}

			foreach (MaterialCostMaterialCategoryRuleHandle mcr in currentScheme.MaterialCostMaterialCategoryRuleCollection)
			{
				newMcs.MaterialCostMaterialCategoryRuleCollection.Add(new MaterialCostMaterialCategoryRuleHandle(mcr));
			}

			Block.MaterialCostSchemeCollection.Add(newMcs);
			OnPropertyChanged("Schemes");

			SelectedScheme = newMcs;
			_view._materialCostSchemesListBox.ScrollIntoView(newMcs);
			_view._materialCostSchemeNameTextBox.Focus();

			HasChanges = true;
			Mode = LormeNix.Foundation.UI.ViewModel.Mode.AddNew;
		}

		/// <summary>
		/// The checks run in order: general confirmation, facility-default check, last-scheme
		/// confirmation. Any refusal stops before anything is removed.
		/// </summary>
		private void OnDeleteScheme()
		{
			MaterialCostSchemeHandle schemeToDelete = SelectedScheme;
			if (schemeToDelete  == null) return;

			if (DisplayDeleteConfirmation() != MessageBoxEx.ResultValue.Yes) return;

			if (!CanSchemeCanBeDeleted()) return;

			if (!ConfirmDeleteLastScheme()) return;

			int removedItemIndex = Block.MaterialCostSchemeCollection.IndexOf(schemeToDelete);
			Block.MaterialCostSchemeCollection.Remove(schemeToDelete);
			OnPropertyChanged("Schemes");

			//Scroll to and highlight the previous item (if it exists), otherwise the next item (if it exists) and finally if nothing else exists will simply highlight the first proxy item.
			MaterialCostSchemeHandle nextSelectedScheme = null;
			// Walks back from the removed position to the nearest earlier non-proxy scheme. For
			// [A, proxy P, B] with B deleted at index 2, index 1 gives P, which is skipped, and
			// index 0 gives A. When index 0 is deleted, the loop does not run, and the first
			// non-proxy scheme is chosen instead.
			while (removedItemIndex > 0)
			{
				removedItemIndex--;
				nextSelectedScheme = Block.MaterialCostSchemeCollection[removedItemIndex];
				if (!nextSelectedScheme.IsProxy) break;
			}

			if (nextSelectedScheme == null || nextSelectedScheme.IsProxy)
			{
				nextSelectedScheme = Block.MaterialCostSchemeCollection.FirstOrDefault(s => !s.IsProxy);
			}

			SelectedScheme = nextSelectedScheme;
			OnPropertyChanged("SelectedScheme");

			// Deletion is committed right away through DoSave. If the save reports errors, the
			// changes are discarded and the deleted scheme is found again by Id and reselected.
			HasChanges = true;
			var saveResults = DoSave();
			if (saveResults.Errors.Any())
			{
				MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_DeletingData, saveResults.Errors);
				DiscardChanges();
				SelectedScheme = Block.MaterialCostSchemeCollection.Find(schemeToDelete.Id);
				OnPropertyChanged("SelectedScheme");
				return;
			}

			_view._materialCostSchemesListBox.ScrollIntoView(nextSelectedScheme);
		}

		/// <summary>
		/// Ignores parameters that are not schemes or that match the current selection. A refused
		/// switch raises SelectedScheme so the bound list returns to the scheme still selected.
		/// </summary>
		private void OnSelectedSchemeChanged(object parameter)
		{
			MaterialCostSchemeHandle mcs = parameter as MaterialCostSchemeHandle;
			if (mcs != null && mcs != SelectedScheme)
			{
				if (this.CancelChanges())
				{
					OnPropertyChanged("SelectedScheme");
					return;
				}
				SelectedScheme = mcs;
				Mode = LormeNix.Foundation.UI.ViewModel.Mode.Edit;
			}
		}

		internal void InitModel(MaterialCostSchemesView view)
		{
			_view = view;
		}

		/// <summary>
		/// Returns true straight away when no facility defaults reference the scheme. Otherwise it
		/// lists the second item of each pair in a dialog and returns true only when ShowDialog
		/// returns true. A null dialog result counts as false.
		/// </summary>
		private bool CanSchemeCanBeDeleted()
		{
			bool? result = false;
			var selectedScheme = SelectedScheme;
			var materialSchemeFacilityDefaults = Data.GetMaterialSchemeFacilityDefaults(selectedScheme.Id);
			if (materialSchemeFacilityDefaults.Count > 0)
			{
				var message = string.Format(Resource.MaterialCostScheme_DeleteDefault, selectedScheme.Name);

				var list = new ListCollectionView(materialSchemeFacilityDefaults.Select(pair => new ItemValue(pair.Item2)).ToList());

				var viewModel = new ItemsListMessageBoxViewModel(list, message, Resource.MMS_ApplicationName, Resource.MaterialCostScheme_DeleteConfirm, Visibility.Visible);

				var messageBox = new ItemsListMessageBox(){ViewModel = viewModel};
				MaterialManagementUIHelpers.SetParentWinHnd(messageBox, IntPtr.Zero);
				result = messageBox.ShowDialog();
			}
			else
			{
				result = true;
			}

			return result != null && result.GetValueOrDefault();
		}

		private bool ConfirmDeleteLastScheme()
		{
			var result = true;
			// Schemes counts only non-proxy schemes, so a count of 1 means the scheme being
			// deleted is the last real one.
			if (Schemes.Count == 1)
			{
				result = MessageBoxEx.ShowInformationMessage(Resource.MaterialCostScheme_Delete_LastOne,
					MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.Yes;
			}
			return result;
		}

		private void BuildRuleMaterialCostCategories()
		{
			var categories = new List<CostCategoryHandle>();
			// Puts an entry built from Guid.Empty and empty strings ahead of the block's cost
			// categories, so rule rows offer it as an extra first choice.
			categories.Add(new CostCategoryHandle(Guid.Empty, Guid.Empty, string.Empty, string.Empty, string.Empty, false));
			categories.AddRange(Block.CostCategoryCollection);

			_ruleMaterialCostCategories = new ObservableCollection<CostCategoryHandle>(categories);
			OnPropertyChanged("RuleMaterialCostCategories");
		}

		/// <summary>
		/// With no selected scheme, both row lists are replaced by empty ones so bindings do not
		/// show rows from a previous scheme.
		/// </summary>
		private void BuildRuleItems()
		{
			if (SelectedScheme == null)
			{
				ComponentRuleItems = new ObservableCollection<MaterialCostComponentRuleItem>();
				MaterialCategoryRuleItems = new ObservableCollection<MaterialCostMaterialCategoryRuleItem>();
				return;
			}

			var ruleItems = new List<MaterialCostComponentRuleItem>();
			foreach (CostWastageProductType type in CostWastageProductType.ProductTypes)
			{
				// When the scheme has a rule for this product type, it is handed to the row.
				// Otherwise the row gets only the scheme's rule collection and the choices. Either
				// way there is exactly one row per entry in ProductTypes.
				MaterialCostComponentRuleHandle ccr = SelectedScheme.MaterialCostComponentRuleCollection.FirstOrDefault(cr => cr.ProductType == type.ProductTypeEnum);
				var item = ccr == null
					? new MaterialCostComponentRuleItem(SelectedScheme.MaterialCostComponentRuleCollection, type, RuleMaterialCostCategories)
					: new MaterialCostComponentRuleItem(SelectedScheme.MaterialCostComponentRuleCollection, type, ccr, RuleMaterialCostCategories);
				
				ruleItems.Add(item);
			}
			ComponentRuleItems = new ObservableCollection<MaterialCostComponentRuleItem>(ruleItems);

			var categoryRuleItems = new List<MaterialCostMaterialCategoryRuleItem>();
			// Only non-obsolete material categories get rows. Rules for obsolete categories stay
			// in the scheme but are not shown.
			foreach (MaterialCategoryHandle matCat in MaterialCategories)
			{
				MaterialCostMaterialCategoryRuleHandle ccr = SelectedScheme.MaterialCostMaterialCategoryRuleCollection.FirstOrDefault(mcr => mcr.MaterialCategoryId == matCat.Id);
				var item = ccr == null
					? new MaterialCostMaterialCategoryRuleItem(SelectedScheme.MaterialCostMaterialCategoryRuleCollection, matCat, RuleMaterialCostCategories)
					: new MaterialCostMaterialCategoryRuleItem(SelectedScheme.MaterialCostMaterialCategoryRuleCollection, matCat, ccr, RuleMaterialCostCategories);
				
				categoryRuleItems.Add(item);
			}
			MaterialCategoryRuleItems = new ObservableCollection<MaterialCostMaterialCategoryRuleItem>(categoryRuleItems);
		}

		public override IList<BrokenRule> Validate()
		{
			var brokenRules = new List<BrokenRule>();
			brokenRules.AddRange(base.Validate());
			return brokenRules;
		}

		/// <summary>
		/// Only NameUniqueValidationRule on a string, with a scheme selected, is checked. The name
		/// fails if another non-proxy scheme with a different Id has the same name, compared
		/// case-insensitively in the current culture. Every other rule passes.
		/// </summary>
		public bool DoLocalValidate(object value, RuleBase rule)
		{
			if (rule is NameUniqueValidationRule && value is string && SelectedScheme != null)
			{
				var nameToValidate = (string) value;
				return !Schemes.Any(scheme => scheme.Id != SelectedScheme.Id && scheme.Name.Equals(nameToValidate, StringComparison.CurrentCultureIgnoreCase));
			}
			return true;
		}

		protected override ResultInfo DoSave()
		{
			foreach (MaterialCostSchemeHandle scheme in Schemes)
			{
				// ToList copies the matches before any are removed, so the loop does not enumerate
				// a collection while it is being changed.
				foreach (MaterialCostComponentRuleHandle costComponentRule in scheme.MaterialCostComponentRuleCollection.Where(ccr => ccr.MaterialCostCategoryId == Guid.Empty).ToList())
				{
					scheme.MaterialCostComponentRuleCollection.Remove(costComponentRule);
				}

				foreach (MaterialCostMaterialCategoryRuleHandle materialCategoryRule in scheme.MaterialCostMaterialCategoryRuleCollection.Where(mcr => mcr.MaterialCostCategoryId == Guid.Empty).ToList())
				{
					scheme.MaterialCostMaterialCategoryRuleCollection.Remove(materialCategoryRule);
				}
			}

			List<BrokenRule> errors = new List<BrokenRule>();
			try
			{
				// Any exception from the commit becomes a BrokenRule with its message instead of
				// propagating. Callers such as OnDeleteScheme inspect Errors.
				MMSController.CommitChanges();
			}
			catch (Exception ex)
			{
				errors.Add(new BrokenRule(ex.Message));
			}

			// Rows are rebuilt whether or not the commit succeeded, because the rules removed
			// above may still be referenced by the current rows.
			BuildRuleItems();
			return new ResultInfo(errors);
		}

        /// <summary>
        /// Does nothing until InitModel has attached the view. Categories are rebuilt before rows
        /// for the same reason as in the constructor.
        /// </summary>
        public override void RefreshView()
        {
	        if (_view == null)
	        {
		        return;
	        }
			BuildRuleMaterialCostCategories();
			BuildRuleItems();
			OnPropertyChanged("Schemes");
			OnPropertyChanged("SelectedScheme");
			OnPropertyChanged("MaterialCostCategories");
		}

        /// <summary>
        /// Becoming active refreshes the lists and rows from DataHandle, since the block or its
        /// data may have changed while the screen was inactive.
        /// </summary>
        protected override void OnIsActiveChanged(EventArgs e)
        {
            base.OnIsActiveChanged(e);

            if (IsActive)
            {
                RefreshView();
            }
        }
    }
}
