using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Prism.Commands;

using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// The enable class for AddAggregateRuleViewModel.
	/// </summary>
	public class AddAggregateViewModel : ValidatableViewModel, ILocalValidatable
	{
		private readonly AddAggregateWindow _view;
		private List<AggregateMaterialKeyAndName> _selectedMaterials;
		private readonly ObservableCollection<AggregateDefinition> _aggregateDefinitionCollection;
		private AggregateDefinition _selectedAggregateDefinition;

		public List<AggregateMaterialKeyAndName> SelectedMaterials
		{
			get { return _selectedMaterials; }
			set
			{
				if (value == _selectedMaterials)
				{
					return;
				}
				
				_selectedMaterials = value;		
				OnPropertyChanged(() => SelectedMaterials);
			}
		}

		public ObservableCollection<AggregateDefinition> AggregateDefinitionCollection
		{
			get { return _aggregateDefinitionCollection; }
		}

		public AggregateDefinition SelectedAggregateDefinition
		{
			get { return _selectedAggregateDefinition; }
			set
			{
				if (value == _selectedAggregateDefinition)
				{
					return;
				}
				
				_selectedAggregateDefinition = value;
				OnPropertyChanged(() => SelectedAggregateDefinition);
			}
		}
		public DelegateCommand AddAggregateCommand { get; private set; }
		public DelegateCommand RemoveAggregateCommand { get; private set; }

		public AddAggregateViewModel(AddAggregateWindow view, List<AggregateMaterialKeyAndName> selectedMaterials)
		{
			_view = view;
			SelectedMaterials = selectedMaterials;
			AddAggregateCommand = new DelegateCommand(OnAddAggregate);
			RemoveAggregateCommand = new DelegateCommand(OnRemoveAggregate);
			// The dialog opens with one empty row selected, so the grid is never empty.
			_selectedAggregateDefinition = new AggregateDefinition();
			_aggregateDefinitionCollection = new ObservableCollection<AggregateDefinition> {_selectedAggregateDefinition};
		}

		/// <summary>
		/// Add a new aggregate definition.
		/// </summary>
		public void OnAddAggregate()
		{
			// Add the current aggregate.
			if (Validator.Validate().Count > 0) return;

			int index;
			// If no item is selected, add the new aggregate to the end.
			if (_selectedAggregateDefinition == null)
			{
				_selectedAggregateDefinition = new AggregateDefinition();
				_aggregateDefinitionCollection.Add(_selectedAggregateDefinition);
				index = _aggregateDefinitionCollection.Count - 1;
			}
			// Add the new aggregate after the currently selected item.
			else
			{
				// The new row goes right after the selected one; IndexOf gives -1 for an item not
				// in the list, which inserts at 0.
				index = _aggregateDefinitionCollection.IndexOf(_selectedAggregateDefinition) + 1;
				_selectedAggregateDefinition = new AggregateDefinition();
				_aggregateDefinitionCollection.Insert(index, _selectedAggregateDefinition);
			}

			OnPropertyChanged(() => AggregateDefinitionCollection);
			OnPropertyChanged(() => SelectedAggregateDefinition);

			// Set the focus to the new aggregate.
			_view.SetFocusToRow(index);
		}

		/// <summary>
		/// Remove the selected aggregate definition.
		/// </summary>
		private void OnRemoveAggregate()
		{
			// There has to be a selected aggregate.
			if(_selectedAggregateDefinition == null)
				return;

			// Remove the aggregate.
			Validator.AddObsoleteDataItem(_selectedAggregateDefinition, false);

			// Remove the item from the list.
			int deletedIndex = _aggregateDefinitionCollection.IndexOf(_selectedAggregateDefinition);
			_aggregateDefinitionCollection.Remove(_selectedAggregateDefinition);

			// Recreate one if it's the last one.
			if(_aggregateDefinitionCollection.Count == 0)
			{
				_selectedAggregateDefinition = new AggregateDefinition();
				_aggregateDefinitionCollection.Add(_selectedAggregateDefinition);
			}
			// Select the previous item.
			else if (deletedIndex == _aggregateDefinitionCollection.Count) 
				_selectedAggregateDefinition = _aggregateDefinitionCollection[deletedIndex - 1];
			// Select next item.
			else 
				_selectedAggregateDefinition = _aggregateDefinitionCollection[deletedIndex];

			// Set the focus to the next appropriate cell.
			OnPropertyChanged(() => AggregateDefinitionCollection);
			OnPropertyChanged(() => SelectedAggregateDefinition);
			var index = _aggregateDefinitionCollection.IndexOf(_selectedAggregateDefinition);
			_view.SetFocusToRow(index);
		}
		/// <summary>
		/// Performs a local validation of the specified rule.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="rule">The rule.</param>
		/// <returns>
		///   <c>true</c> if the rule passed validation; otherwise, <c>false</c>.
		/// </returns>
		public bool DoLocalValidate(object value, RuleBase rule)
		{
			LocalValidationRule typeRule = rule as LocalValidationRule;
			if (typeRule != null)
			{
				string name = rule.Path.Substring(rule.Path.LastIndexOfAny(new[] { '.' }) + 1);

				//
				// Make sure that we don't match the same aggregate as we're comparing.
				//
				AggregateDefinition aggregate = rule.DataItem as AggregateDefinition;

				if (aggregate == null)
					return true;

				// The row being edited is left out, or its own value would always count as a
				// clash.
				IEnumerable<AggregateDefinition> aggregatesToCheck = this.AggregateDefinitionCollection.Where(aggDef => !Object.ReferenceEquals(aggregate, aggDef));

				switch (name)
				{
					// Ensure that the Unit of Measure is not a match to any entry in the list. 
					// This rule is only meant to make us unique against other values in the list.
					case "UnitOfMeasure":
						string testUnitOfMeasure = (string)value;
						// Units clash ignoring case in the current culture; UnitOfMeasure setter
						// already trims, so " box" and "BOX" clash.
						return !aggregatesToCheck.Any(aggDef => String.Equals(testUnitOfMeasure, aggDef.UnitOfMeasure, StringComparison.CurrentCultureIgnoreCase));

					// Ensure that the quantity is not a match to any entry in the list. 
					// This rule is only meant to make us unique against other values in the list.
					case "Quantity":
						int testQuantity = (int)value;
						return !aggregatesToCheck.Any(aggDef => testQuantity == aggDef.Quantity);

					// Ensure that the ActivationQuantity is not greater than the Quantity.
					case "ActivationQuantity":
						int testActivationQuantity = (int)value;
						// The activation quantity is compared with this row's Quantity; 5 against
						// 4 fails, and equal values pass.
						return testActivationQuantity <= aggregate.Quantity;
					default:
						// Every local rule path must be handled here; an unknown property name
						// throws instead of passing quietly.
						throw new NotImplementedException("New Aggregate validation rule added without updating AddAggregateViewModel.DoLocalValidate.");
				}
			}
			return true;
		}
	}
}
