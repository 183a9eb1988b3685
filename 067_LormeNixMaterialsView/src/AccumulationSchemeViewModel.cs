using DevExpress.Xpf.Grid;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using Prism.Commands;
using System.Collections;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Materials.View.Rules;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Foundation.UI.Controls;
using Unity;

namespace LormeNix.Materials.View
{
	public class AccumulationSchemeViewModel
		: MaterialSoftLockingAwareViewModel, ILocalValidatable
	{
		private readonly IUnityContainer _container;
		private readonly MMSController _controller;

		private AccumulationSchemeView _view;

		/// <summary>
		/// List of schemes
		/// </summary>
		private List<AccumulationSchemeHandle> _schemes;

		/// <summary>
		/// Currently selected scheme
		/// </summary>
		private AccumulationSchemeHandle _selectedScheme;

		/// <summary>
		/// Rules for the currently selected scheme
		/// </summary>
		private List<AccumulationRuleItem> _rules;

		/// <summary>
		/// Currently selected rule
		/// </summary>
		private AccumulationRuleItem _selectedRule;

		#region "Properties"

		public override MaterialNavigationEnum MaterialNavigationId { get { return MaterialNavigationEnum.ConsumptionRules; } }

		public IList<Guid> Qualifiers
		{
			get { return MMSController.DataHandle.Qualifiers; }
		}

		public string ModelDisplayName { get { return Resource.TabItemHeader_Accumulation; } }

		public override string TelemetryScreenName
		{
			get { return "Accumulation"; }
		}

		internal DataHandle Data { get { return MMSController.DataHandle; } }

		internal BlockHandle Block { get { return MMSController.DataHandle.SelectedBlockHandle; } }

		/// <summary>
		/// Gets and sets the list of schemes
		/// </summary>
		public List<AccumulationSchemeHandle> Schemes
		{
			get { return _schemes; }
			private set { Set(ref _schemes, value, "Schemes"); }
		}

		/// <summary>
		/// Gets and sets the currently selected scheme
		/// </summary>
		public AccumulationSchemeHandle SelectedScheme
		{
			get { return _selectedScheme; }
			set
			{
				if (value == _selectedScheme)
				{
					return;
				}

				ChangeSelectedScheme(value);
			}
		}

		/// <summary>
		/// Gets the list of rules for the currently selected scheme
		/// </summary>
		public IEnumerable<AccumulationRuleItem> Rules
		{
			get { return _rules; }
			set
			{
				if (value == _rules)
				{
					return;
				}

				_rules = value.ToList();
				OnPropertyChanged("Rules");
			}
		}

		/// <summary>
		/// Gets the currently selected rule
		/// </summary>
		public AccumulationRuleItem SelectedRule { get { return _selectedRule; } }

		#endregion "Properties"

		#region "Commands"

		/// <summary>
		/// Gets the AddScheme command
		/// </summary>
		public DelegateCommand AddSchemeCommand { get; private set; }

		/// <summary>
		/// Gets the SaveAs command
		/// </summary>
		public DelegateCommand SaveAsSchemeCommand { get; private set; }

		/// <summary>
		/// Gets the DeleteScheme command
		/// </summary>
		public DelegateCommand DeleteSchemeCommand { get; private set; }

		/// <summary>
		/// Gets the SelectedSchemeChange command
		/// </summary>
		public DelegateCommand<object> SelectedSchemeChangedCommand { get; private set; }

		/// <summary>
		/// Gets the AddRule command
		/// </summary>
		public DelegateCommand AddRuleCommand { get; private set; }

		/// <summary>
		/// Gets the CopyRule command
		/// </summary>
		public DelegateCommand CopyRuleCommand { get; private set; }

		/// <summary>
		/// Gets the EditRule command
		/// </summary>
		public DelegateCommand EditRuleCommand { get; private set; }

		/// <summary>
		/// Gets the DeleteRule command
		/// </summary>
		public DelegateCommand DeleteRuleCommand { get; private set; }

		#endregion // "Commands"

		/// <summary>
		/// Initializes a new instance of the AccumulationSchemeViewModel class
		/// </summary>
		public AccumulationSchemeViewModel(IUnityContainer container, MMSController controller, IEventAggregator eventAggregator,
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

			// DataHandle is read from the static MMSController, not from the instance passed in.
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
			AddRuleCommand = new DelegateCommand(OnAddRule, () => _selectedScheme != null);
			CopyRuleCommand = new DelegateCommand(OnCopyRule);
			EditRuleCommand = new DelegateCommand(OnEditRule);
			DeleteRuleCommand = new DelegateCommand(OnDeleteRule);

			GetSchemesAndRules();

			// The lock zone is set only after the initial load.
			LockZone = MaterialSoftLock.LockingZone.AccumulationScheme;
		}

		private void OnAddScheme()
		{
			// If the user cancels pending changes, nothing is added. The list is raised again so
			// the UI picks up the collection as it now stands.
			if (CancelChanges())
			{
				// Update schemes
				OnPropertyChanged(() => Schemes);
				return;
			}
			
			// Generate a new scheme
			AccumulationSchemeHandle scheme = new AccumulationSchemeHandle();

			// Add it to schemes collection
			Block.AccumulationSchemeCollection.Add(scheme);

			// Show this scheme in UI
			Schemes = Block.AccumulationSchemeCollection.ToList();
			ChangeSelectedScheme(scheme);

			// Focus goes to the list box first and then to the name text box, so the new scheme
			// can be renamed straight away.
			_view._accumulationSchemeListBox.ScrollIntoView(scheme);
			_view._accumulationSchemeListBox.Focus();
			_view._accumulationSchemeNameTextBox.Focus();

			HasChanges = true;
		}

		private void OnSaveAsScheme()
		{
			if (CancelChanges())
			{
				// Update schemes
				OnPropertyChanged(() => Schemes);
				return;
			}

			// If there's currently no selected scheme
			// default to performing a add scheme action.
			AccumulationSchemeHandle sourceScheme = _selectedScheme;
			if (sourceScheme == null)
			{
				OnAddScheme();
				return;
			}

			// The new scheme is built from the selected one through the copy constructor.
			AccumulationSchemeHandle scheme = new AccumulationSchemeHandle(_selectedScheme);

			// Add it to schemes collection
			Block.AccumulationSchemeCollection.Add(scheme);

			// Show this scheme in UI
			Schemes = Block.AccumulationSchemeCollection.ToList();
			ChangeSelectedScheme(scheme);

			_view._accumulationSchemeListBox.ScrollIntoView(scheme);
			_view._accumulationSchemeListBox.Focus();
			_view._accumulationSchemeNameTextBox.Focus();

			HasChanges = true;
		}

		/// <summary>
		/// Deletes the current scheme
		/// </summary>
		private void OnDeleteScheme()
		{
			AccumulationSchemeHandle scheme = _selectedScheme;
			if (scheme == null)
			{
				return;
			}

			if (DisplayDeleteConfirmation() != MessageBoxEx.ResultValue.Yes)
			{
				return;
			}

			// Remove the scheme (this will also remove any rules)
			int index = Block.AccumulationSchemeCollection.IndexOf(scheme);
			Block.AccumulationSchemeCollection.Remove(scheme);

			Schemes = Block.AccumulationSchemeCollection.ToList();

			// Select the previous index, or the first one if this was the first scheme
			scheme = index > 0 ? Schemes[index - 1] : Schemes.FirstOrDefault();

			ChangeSelectedScheme(scheme);
			_view._accumulationSchemeListBox.ScrollIntoView(scheme);

			HasChanges = true;
		}

		private void OnSelectedSchemeChanged(object parameter)
		{
			AccumulationSchemeHandle value = parameter as AccumulationSchemeHandle;
			if (value != null && value != SelectedScheme)
			{
				// When the user cancels, the property is raised again so the list box returns to
				// the scheme that is still selected.
				if (CancelChanges())
				{
					// Update selected scheme
					OnPropertyChanged(() => SelectedScheme);
					return;
				}

				SelectedScheme = value;
			}
		}

		private void OnAddRule()
		{
			if (_selectedScheme == null)
			{
				return;
			}

			AccumulationRuleViewModel viewModel = new AccumulationRuleViewModel(_container, _controller, _modifier, _selectedScheme, null);
			AccumulationRuleWindow window = new AccumulationRuleWindow(viewModel);
			MaterialManagementUIHelpers.SetParentWinHnd(window, IntPtr.Zero);

			var result = window.ShowDialog();
			if (result.HasValue == false || result.Value == false)
			{
				return;
			}

			AccumulationRuleHandle rule = viewModel.Apply();
			if (_rules.Any())
			{
				// A new rule goes after the current highest SortOrder. With no rules it keeps
				// whatever SortOrder Apply gave it. Example: orders 0,1,4 give 5.
				rule.SortOrder = (short)(_rules.Select(i => i.Handle.SortOrder).Max() + 1);
			}

			_selectedScheme.AccumulationRules.Add(rule);

			AccumulationRuleItem ruleItem = new AccumulationRuleItem(rule);
			_rules.Add(ruleItem);
			this.Rules = _rules.ToList();

			SetSelectedRule(ruleItem);

			HasChanges = true;
		}

		private void OnCopyRule()
		{
			if (_selectedScheme == null)
			{
				return;
			}

			if (_selectedRule == null)
			{
				return;
			}

			IEnumerable<string> existingNames = _selectedScheme.AccumulationRules.Select(r => r.RuleName);
			string ruleName = StringHelper.GenerateIncrementalName(_selectedRule.Name, existingNames, false);

			AccumulationRuleHandle newRule = _selectedRule.Handle.Copy(ruleName);
			// Only rows with a greater SortOrder move; the source row and rows before it keep
			// their positions.
			foreach (AccumulationRuleItem row in _rules)
			{
				if (row.Handle.SortOrder > newRule.SortOrder)
				{
					// Make room for the new row
					row.Handle.SortOrder++;
				}
			}

			// The copy keeps the source rule's SortOrder, and every later row was shifted up by
			// one, so this places the copy directly after the source. Example: rows 0,1,2, copying
			// 1 gives 0,1,3 and the copy takes 2.
			newRule.SortOrder++;

			_selectedScheme.AccumulationRules.Add(newRule);
			AccumulationRuleItem ruleItem = new AccumulationRuleItem(newRule);
			_rules.Add(ruleItem);

			// SortOrder is a short, so the subtraction is done in int and cannot overflow; the
			// list is kept in ascending SortOrder, the same order BuildRules uses.
			_rules.Sort((a, b) => a.Handle.SortOrder - b.Handle.SortOrder);
			this.Rules = _rules.ToList();

			SetSelectedRule(ruleItem);

			HasChanges = true;
		}

		private void OnEditRule()
		{
			if (_selectedScheme == null)
			{
				return;
			}

			if (_selectedRule == null)
			{
				return;
			}

			AccumulationRuleViewModel viewModel = new AccumulationRuleViewModel(_container, _controller, _modifier, _selectedScheme, _selectedRule.Handle);
			AccumulationRuleWindow window = new AccumulationRuleWindow(viewModel);
			MaterialManagementUIHelpers.SetParentWinHnd(window, IntPtr.Zero);

			var result = window.ShowDialog();
			if (result.HasValue == false || result.Value == false)
			{
				return;
			}

			AccumulationRuleHandle rule = viewModel.Apply();

			// Remove the existing rule and add the updated one, to make
			// sure that any containing lists get updated properly
			_selectedScheme.AccumulationRules.Remove(_selectedRule.Handle);
			_selectedScheme.AccumulationRules.Add(rule);

			AccumulationRuleItem ruleItem = new AccumulationRuleItem(rule);

			_rules.Remove(_selectedRule);
			_rules.Add(ruleItem);
			_rules.Sort((a, b) => a.Handle.SortOrder - b.Handle.SortOrder);
			this.Rules = _rules.ToList();

			SetSelectedRule(ruleItem);

			HasChanges = true;
		}

		private void OnDeleteRule()
		{
			if (_selectedScheme == null)
			{
				return;
			}

			if (_selectedRule == null)
			{
				return;
			}

			_selectedScheme.AccumulationRules.Remove(_selectedRule.Handle);

			AccumulationRuleItem newSelectedRule = null;

			// Get the index of the selected rule and the previous item
			// or if deleting the first item, the next one.
			int index = _rules.IndexOf(_selectedRule);
			// The replacement selection is the row before the deleted one, or the row after it
			// when the first row is deleted. The index is taken before the removal, so the row
			// after sits at index 1. If the deleted rule was the only one, nothing is selected.
			if (index > 0)
			{
				--index;
			}
			else
			{
				++index;
			}

			if (index < _rules.Count)
			{
				newSelectedRule = _rules[index];
			}

			// The removal has to come after the neighbour is looked up, otherwise the indexes
			// would move.
			_rules.Remove(_selectedRule);
			this.Rules = _rules.ToList();

			SetSelectedRule(newSelectedRule);

			HasChanges = true;
		}

		/// <summary>
		/// Called when a rule in the grid is double clicked.
		/// </summary>
		/// <param name="selectedMaterials"></param>
		internal void OnRuleDoubleClick(IList selectedMaterials)
		{
			{
				AccumulationRuleItem rule = null;

				// For the view model, hold onto the last selected material.
				if (selectedMaterials != null && selectedMaterials.Count > 0)
				{
					rule = selectedMaterials[0] as AccumulationRuleItem;
				}

				SetSelectedRule(rule);
			}

			OnEditRule();
		}

		internal void ReorderRules(List<object> orderedRows)
		{
			if (_selectedScheme == null)
			{
				return;
			}

			// Renumbers from zero in the order the rows are shown. This assumes every row passed
			// in is an AccumulationRuleItem; any other type makes the cast in the loop throw.
			short sortOrder = 0;
			foreach (AccumulationRuleItem item in orderedRows)
			{
				item.Handle.SortOrder = sortOrder++;
			}

			_rules.Sort((a, b) => a.Handle.SortOrder - b.Handle.SortOrder);
			this.Rules = _rules.ToList();

			HasChanges = true;
		}

		internal void InitModel(AccumulationSchemeView view)
		{
			_view = view;
		}

		private void GetSchemesAndRules()
		{
			// The first load orders schemes by name. Add, copy and delete refresh the list in
			// collection order, so a new scheme shows up where the collection places it until the
			// next refresh.
			Schemes = Block.AccumulationSchemeCollection.OrderBy(a => a.Name).ToList();

			AccumulationSchemeHandle selectedScheme = Block.AccumulationSchemeCollection.Selected;
			// Falls back to the first scheme by name when the stored selection is missing or no
			// longer exists. On an empty collection the selection becomes null.
			if (selectedScheme == null || !Schemes.Any(s => s.Id == selectedScheme.Id))
			{
				selectedScheme = Schemes.FirstOrDefault();
			}

			ChangeSelectedScheme(selectedScheme);
		}

		private void ChangeSelectedScheme(AccumulationSchemeHandle scheme)
		{
			_selectedScheme = scheme;
			// The selection is written back to the block collection so that GetSchemesAndRules can
			// restore it when the screen is refreshed or reactivated.
			Block.AccumulationSchemeCollection.Selected = _selectedScheme;

			OnPropertyChanged(() => SelectedScheme);
			AddRuleCommand.RaiseCanExecuteChanged();

			// Rebuilding the rules also resets the selected rule to the first one, or to none.
			BuildRules();
		}

		private void BuildRules()
		{
			if (_selectedScheme == null)
			{
				Rules = Enumerable.Empty<AccumulationRuleItem>();
				SetSelectedRule(null);
				return;
			}

			var rules = _selectedScheme.AccumulationRules.OrderBy(r => r.SortOrder).Select(r => new AccumulationRuleItem(r));
			Rules = rules;
			SetSelectedRule(_rules.FirstOrDefault());
		}

		internal void SetSelectedRule(AccumulationRuleItem rule)
		{
			// Returning early on the same rule stops repeated property-changed events, and stops
			// writing back to the grid, which would raise its selection events again.
			if (rule == _selectedRule)
			{
				return;
			}

			_selectedRule = rule;

			if (_selectedScheme != null)
			{
				_selectedScheme.AccumulationRules.Selected = _selectedRule == null ? null : _selectedRule.Handle;
			}

			OnPropertyChanged(() => SelectedRule);
			AddRuleCommand.RaiseCanExecuteChanged();
			if (_view != null)
			{
				// The grid selection is pushed directly here because the property is read-only and
				// has no binding back from the grid.
				_view._tableView.DataControl.SelectedItem = _selectedRule;
			}
		}

		public override IList<BrokenRule> Validate()
		{
			List<BrokenRule> brokenRules = new List<BrokenRule>();

			brokenRules.AddRange(base.Validate());

			return brokenRules;
		}

		public bool DoLocalValidate(object value, RuleBase rule)
		{
			if (rule is NameUniqueValidationRule)
			{
				if (value is string && SelectedScheme != null)
				{
					string newName = (string)value;
					return !Schemes.Any(scheme => scheme.Id != SelectedScheme.Id && scheme.Name.Equals(newName, StringComparison.CurrentCultureIgnoreCase));
				}
			}

			return true;
		}

		protected override ResultInfo DoSave()
		{
			// Return any validation errors as broken rules
			List<BrokenRule> saveErrors = new List<BrokenRule>();

			// Database failures do not propagate. They come back as a broken rule carrying the
			// exception message.
			try
			{
				// Commit changes to database
				MMSController.CommitChanges();
			}
			catch (Exception ex)
			{
				// Wrap this possible database exception as a broken rule
				saveErrors.Add(new BrokenRule(ex.Message, null, null));
			}

			return new ResultInfo(saveErrors);
		}

		public override void RefreshView()
		{
			// Before InitModel has attached the view there is nothing to refresh; the constructor
			// has already loaded the data.
			if (_view == null)
			{
				return;
			}

			GetSchemesAndRules();
		}

		protected override void OnIsActiveChanged(EventArgs e)
		{
			base.OnIsActiveChanged(e);
			// Reloads every time the screen becomes active, so schemes changed elsewhere are
			// picked up. The current selection is kept through the block collection.
			if (IsActive)
			{
				RefreshView();
			}
		}
	}
}
