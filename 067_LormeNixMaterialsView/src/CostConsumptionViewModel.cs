/*
 * View model for editing the cost consumption schemes of the selected block. Schemes are kept in
 * the block's collection, together with the current selection. For the chosen product type it
 * builds one grid row per non-obsolete material category from the selected scheme's rules. Add,
 * save-as and scheme switching first call CancelChanges and abort when it returns true. Deleting
 * saves at once and discards changes if the save fails. InitModel must supply the view before add,
 * save-as or delete run, because they scroll and focus controls on it. DoSave removes zero-cost
 * rules before committing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Materials.Common;
using LormeNix.Materials.CommonInterfaces;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Security;
using LormeNix.Materials.View.Rules;
using LormeNix.Materials.View.Telemetry;
using LormeNix.MaterialManagement.Resources;
using Prism.Commands;
using Prism.Events;
using Unity;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Materials.View
{
	[SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
	public class CostConsumptionViewModel : MaterialSoftLockingAwareViewModel, ILocalValidatable
	{
		private readonly IUnityContainer _container;
		private readonly MMSController _controller;
		private CostConsumptionView _view;
		private CostWastageProductType _selectedProductType;
		private ObservableCollection<CostConsumptionRuleItem> _costConsumptionItems;

		public override MaterialNavigationEnum MaterialNavigationId => MaterialNavigationEnum.ConsumptionRules;

		public IList<Guid> Qualifiers => MMSController.DataHandle.Qualifiers;

		public string ModelDisplayName => Resource.TabItemHeader_CostRoundingWastage;

		#region Overrides of TelemetryViewModel, ITelemetryView

		public override string TelemetryScreenName => "Cost Wastage";

		#endregion

		#region Commands

		public DelegateCommand AddSchemeCommand { get; private set; }

		public DelegateCommand SaveAsSchemeCommand { get; private set; }

		public DelegateCommand DeleteSchemeCommand { get; private set; }

		public DelegateCommand<object> SelectedSchemeChangedCommand { get; private set; }

		#endregion

		/// <summary>
		/// Data and Block read the static MMSController.DataHandle rather than the injected
		/// controller instance.
		/// </summary>
		internal DataHandle Data => MMSController.DataHandle;
		internal BlockHandle Block => MMSController.DataHandle.SelectedBlockHandle;

		/// <summary>
		/// Each read builds a new collection, so the list only updates after
		/// OnPropertyChanged(nameof(Schemes)); that is why every add and remove raises it.
		/// </summary>
		public ObservableCollection<CostConsumptionSchemeHandle> Schemes => new ObservableCollection<CostConsumptionSchemeHandle>(Block.CostConsumptionSchemeCollection);

		public CostConsumptionSchemeHandle SelectedScheme
		{
			get => Block.CostConsumptionSchemeCollection.Selected;
			set
			{
				// The reference check stops the grid being rebuilt and change notifications raised
				// when the same scheme is set again.
				if (ReferenceEquals(value, Block.CostConsumptionSchemeCollection.Selected)) return;

				Block.CostConsumptionSchemeCollection.Selected = value;
				OnPropertyChanged(@"SelectedScheme");
				CostConsumptionItems = BuildItems();
			}
		}

		public IEnumerable<CostWastageProductType> ProductTypes => CostWastageProductType.ProductTypes;

		public CostWastageProductType SelectedProductType
		{
			get => _selectedProductType;
			set
			{
				// The grid is rebuilt only when SetObject reports that the product type actually
				// changed.
				if (SetObject(ref _selectedProductType, value))
				{
					CostConsumptionItems = BuildItems();
				}
			}
		}

		public ObservableCollection<CostConsumptionRuleItem> CostConsumptionItems
		{
			get => _costConsumptionItems;
			set => SetObject(ref _costConsumptionItems, value);
		}

		/// <summary>
		/// Rules for obsolete categories stay in the scheme's collection but get no grid row.
		/// </summary>
		public IEnumerable<MaterialCategoryHandle> MaterialCategories => Data.MaterialCategoryCollection.Where(mc => !mc.IsObsolete);

		public CostConsumptionViewModel(IUnityContainer container, MMSController controller, IEventAggregator eventAggregator,
			BusinessLevelModifierViewModel modifier, Guid shellId, SavableViewModelDependencies dependencies)
			: base(eventAggregator, dependencies, modifier, shellId)
		{
			if (controller == null) throw new ArgumentNullException(nameof(controller));
			if (container == null) throw new ArgumentNullException(nameof(container));
			if (MMSController.DataHandle == null) throw new ArgumentNullException(@"controller.DataHandle");

			_container = container;
			_controller = controller;

			AddSchemeCommand = new DelegateCommand(OnAddScheme);
			SaveAsSchemeCommand = new DelegateCommand(OnSaveAsScheme);
			DeleteSchemeCommand = new DelegateCommand(OnDeleteScheme);
			SelectedSchemeChangedCommand = new DelegateCommand<object>(OnSelectedSchemeChanged);

			// The backing field is set directly so the first BuildItems filters Roof rules without
			// a second rebuild through the setter.
			_selectedProductType = CostWastageProductType.Roof;

			CostConsumptionItems = BuildItems();

			LockZone = MaterialSoftLock.LockingZone.CostingData;
		}

		private void OnAddScheme()
		{
			// When CancelChanges returns true the command stops, and Schemes is re-raised so the
			// list re-reads the block collection.
			if (CancelChanges())
			{
				OnPropertyChanged(nameof(Schemes));
				return;
			}

			var newScheme = new CostConsumptionSchemeHandle();
			Block.CostConsumptionSchemeCollection.Add(newScheme);
			OnPropertyChanged(nameof(Schemes));
			// Selecting the new, empty scheme rebuilds the grid with one rule-less row per
			// category.
			SelectedScheme = newScheme;
			_view._costConsumptionSchemeListBox.ScrollIntoView(newScheme);
			_view._costConsumptionSchemeNameTextBox.Focus();
			HasChanges = true;
		}

		private void OnSaveAsScheme()
		{
			if (CancelChanges())
			{
				OnPropertyChanged(nameof(Schemes));
				return;
			}

			var selectedScheme = SelectedScheme;
			// With nothing selected there is nothing to copy, so save-as behaves like add.
			if (selectedScheme == null)
			{
				OnAddScheme();
				return;
			}

			// Only the description is carried over; the name stays as the new handle sets it, and
			// the name box gets focus for editing.
			var newScheme = new CostConsumptionSchemeHandle
			{
				Description = selectedScheme.Description,
			};
			foreach (var ccrProvider in selectedScheme.CostConsumptionRuleCollection)
			{
				// Each source rule is wrapped in a new CostConsumptionRuleHandle built from it
				// before being added to the new scheme.
				newScheme.CostConsumptionRuleCollection.Add(new CostConsumptionRuleHandle(ccrProvider));
			}

			Block.CostConsumptionSchemeCollection.Add(newScheme);
			OnPropertyChanged(nameof(Schemes));
			SelectedScheme = newScheme;
			_view._costConsumptionSchemeListBox.ScrollIntoView(newScheme);
			_view._costConsumptionSchemeNameTextBox.Focus();
			HasChanges = true;
		}

		private void OnDeleteScheme()
		{
			var selectedRoundingWastageScheme = SelectedScheme;
			if (selectedRoundingWastageScheme == null) return;

			// Order of checks: user confirmation, then the facility-default check, then the extra
			// prompt for the last remaining scheme.
			if (DisplayDeleteConfirmation() != MessageBoxEx.ResultValue.Yes) return;

			if (!DeleteSchemeHelper.CanSchemeBeDeleted(Data, selectedRoundingWastageScheme.Name, selectedRoundingWastageScheme.Id, ModelDisplayName))
			{
				return;
			}

			if (!ConfirmDeleteLastScheme()) return;

			var index = Block.CostConsumptionSchemeCollection.IndexOf(selectedRoundingWastageScheme);
			Block.CostConsumptionSchemeCollection.Remove(selectedRoundingWastageScheme);
			OnPropertyChanged(nameof(Schemes));
			CostConsumptionSchemeHandle schemeToSelect;
			// Selection moves to the previous neighbour. Deleting index 2 of [A, B, C, D] selects
			// B. Deleting index 0 selects the new first scheme, or null when the list becomes
			// empty.
			if (index > 0)
			{
				schemeToSelect = Block.CostConsumptionSchemeCollection[index - 1];
			}
			else
			{
				schemeToSelect = Block.CostConsumptionSchemeCollection.FirstOrDefault();
			}
			SelectedScheme = schemeToSelect;
			OnPropertyChanged(@"SelectedScheme");
			HasChanges = true;

			// Deletion is committed immediately. On errors, changes are discarded and the deleted
			// scheme is reselected by its Id from the restored collection.
			var resultInfo = DoSave();
			if (resultInfo.Errors.Any())
			{
				MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_DeletingData, resultInfo.Errors);
				DiscardChanges();
				SelectedScheme = Block.CostConsumptionSchemeCollection.Find(selectedRoundingWastageScheme.Id);
				OnPropertyChanged(@"SelectedScheme");
				return;
			}

			_view._costConsumptionSchemeListBox.ScrollIntoView(schemeToSelect);
		}

		private bool ConfirmDeleteLastScheme()
		{
			var result = true;
			// Counted before removal, so a count of 1 means the only scheme is being deleted.
			if (Schemes.Count == 1)
			{
				result = (MessageBoxEx.ShowInformationMessage(string.Format(Resource.MMS_RoundingWastageScheme_Delete_LastOne, Resource.TabItemHeader_CostRoundingWastage), MessageBoxEx.MessageBoxExButton.YesNo, null) == MessageBoxEx.ResultValue.Yes);
			}
			return result;
		}

		private void OnSelectedSchemeChanged(object parameter)
		{
			if (parameter is CostConsumptionSchemeHandle selectedScheme)
			{
				// Re-clicking the current scheme does nothing. If CancelChanges returns true,
				// re-raising SelectedScheme makes the list snap back to the unchanged selection.
				if (selectedScheme != SelectedScheme)
				{
					if (CancelChanges())
					{
						OnPropertyChanged(@"SelectedScheme");
						return;
					}

					SelectedScheme = selectedScheme;
				}
			}
		}

		internal void InitModel(CostConsumptionView view)
		{
			_view = view;
		}

		private ObservableCollection<CostConsumptionRuleItem> BuildItems()
		{
			if (SelectedScheme == null)
			{
				return new ObservableCollection<CostConsumptionRuleItem>();
			}

			// The rule pool is filtered by product type. For each category only the first matching
			// rule is used.
			var ccrPool = SelectedScheme.CostConsumptionRuleCollection.Where(ccr => ccr.ProductType == SelectedProductType.ProductTypeEnum);
			var items = new List<CostConsumptionRuleItem>();
			// Rows are ordered by category name using current-culture, case-insensitive
			// comparison.
			foreach (var matCat in MaterialCategories.OrderBy(mat => mat.Name, StringComparer.CurrentCultureIgnoreCase))
			{
				var ccr = ccrPool.FirstOrDefault(rule => rule.MaterialCategoryId == matCat.Id);
				CostConsumptionRuleItem item;
				if (ccr == null)
				{
					// Every row receives the scheme's rule collection. The existing rule is passed
					// only when one was found for the category.
					item = new CostConsumptionRuleItem(SelectedScheme.CostConsumptionRuleCollection, matCat, SelectedProductType);
				}
				else
				{
					item = new CostConsumptionRuleItem(SelectedScheme.CostConsumptionRuleCollection, matCat, SelectedProductType, ccr);
				}

				items.Add(item);
			}

			return new ObservableCollection<CostConsumptionRuleItem>(items);
		}

		/// <summary>
		/// Adds no rules of its own beyond those from the base class.
		/// </summary>
		public override IList<BrokenRule> Validate()
		{
			var brokenRules = new List<BrokenRule>();
			brokenRules.AddRange(base.Validate());

			return brokenRules;
		}

		public bool DoLocalValidate(object value, RuleBase rule)
		{
			// Only NameUniqueValidationRule applied to a string value is checked. Any other rule,
			// value, or a missing selection passes.
			if (rule is NameUniqueValidationRule && value is string name)
			{
				if (SelectedScheme != null)
				{
					//check uniqueness here
					return Schemes.Any(scheme => scheme.Id != SelectedScheme.Id
						&& scheme.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
							== false;
				}
			}

			return true;
		}

		#region Overrides of SavableViewModelBase

		protected override ResultInfo DoSave()
		{
			foreach (var ccs in Schemes)
			{
				// Zero-cost rules are removed from every scheme before commit. ToList materialises
				// the matches so removal does not modify the sequence being enumerated.
				var ccrs = ccs.CostConsumptionRuleCollection.Where(contition => contition.CostValue == 0).ToList();
				foreach (var ccr in ccrs)
				{
					ccs.CostConsumptionRuleCollection.Remove(ccr);
				}
			}

			var saveErrors = new List<BrokenRule>();
			// A commit exception becomes a single BrokenRule holding its message, which callers
			// detect through ResultInfo.Errors.
			try
			{
				MMSController.CommitChanges();
			}
			catch (Exception ex)
			{
				saveErrors.Add(new BrokenRule(ex.Message));
			}

			return new ResultInfo(saveErrors);
		}

		public override void RefreshView()
		{
			// Until InitModel has supplied the view, refresh requests are ignored.
			if (_view == null) return;
			CostConsumptionItems = BuildItems();
			OnPropertyChanged(nameof(Schemes));
			OnPropertyChanged(nameof(SelectedScheme));
		}

		protected override void OnIsActiveChanged(EventArgs e)
		{
			base.OnIsActiveChanged(e);
			// Refreshing on activation rebuilds rows and re-reads schemes, so changes made while
			// the view was inactive are shown.
			if (IsActive)
			{
				RefreshView();
			}
		}
		#endregion
	}
}
