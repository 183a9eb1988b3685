using System;
using System.Collections.Generic;

using LormeNix.Common;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.Validation;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// A view-model for a single range rule.
	/// </summary>
	public class RangeRuleItem : HandleBase
	{
		private RangeProperties _properties;
		private readonly AccumulationRuleViewModel _parentViewModel;
		private double _from;
		/// <summary>
		/// The edited values are held apart from _properties and copied into it only by a
		/// successful Apply.
		/// </summary>
		private double _to;
		private Formula _formula;
		private double _resultingLength;
		private WastageType _wastageType;
		private double _wastageValue;

		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <value>
		/// The properties.
		/// </value>
		public RangeProperties Properties 
		{
			get { return _properties; }
		}

		/// <summary>
		/// Gets or sets from.
		/// </summary>
		/// <value>
		/// From.
		/// </value>
		public double From 
		{
			get { return _from; }
			set
			{
				if(value != _from)
				{
					_from = value;
					OnPropertyChanged("From");
				}
			}
		}

		/// <summary>
		/// Gets or sets to.
		/// </summary>
		/// <value>
		/// To.
		/// </value>
		public double To 
		{
			get { return _to; }
			set
			{
				if(value != _to)
				{
					_to = value;
					OnPropertyChanged("To");
				}
			}
		}

		/// <summary>
		/// Gets or sets the formula.
		/// </summary>
		/// <value>
		/// The formula.
		/// </value>
		public Formula Formula 
		{
			get { return _formula; }
			set
			{
				if(value != _formula)
				{
					_formula = value;
					OnPropertyChanged("Formula");
				}
			}
		}

		/// <summary>
		/// Gets or sets the length of the resulting.
		/// </summary>
		/// <value>
		/// The length of the resulting.
		/// </value>
		public double ResultingLength 
		{
			get { return _resultingLength; }
			set
			{
				if(value != _resultingLength)
				{
					_resultingLength = value;
					OnPropertyChanged("ResultingLength");
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the wastage.
		/// </summary>
		/// <value>
		/// The type of the wastage.
		/// </value>
		public WastageType WastageType 
		{
			get { return _wastageType; }
			set
			{
				if(value != _wastageType)
				{
					_wastageType = value;
					OnPropertyChanged(nameof(WastageType));
					// The tuple combines value and type, so a change to either one must also raise
					// a change for the tuple.
					OnPropertyChanged(nameof(WastageValueTuple));
				}
			}
		}
		/// <summary>
		/// Gets or sets the wastage value.
		/// </summary>
		/// <value>
		/// The wastage value.
		/// </value>
		public double WastageValue { get => _wastageValue;
			set {
				if (value != _wastageValue) {
					_wastageValue = value;
					OnPropertyChanged(nameof(WastageValue));
					OnPropertyChanged(nameof(WastageValueTuple));
				}
			}
		}

		public Tuple<double, WastageType> WastageValueTuple {
			get => new Tuple<double, WastageType>(WastageValue, WastageType);
			// Setting the tuple only changes the value; its type part is ignored, and the type is
			// set through WastageType.
			set => WastageValue = value.Item1;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RangeRuleItem"/> class.
		/// </summary>
		/// <param name="parentViewModel">The parent view model.</param>
		public RangeRuleItem(AccumulationRuleViewModel parentViewModel)
		{
			_parentViewModel = parentViewModel;
			_properties = new RangeProperties();
			_from = _properties.From;
			_to = _properties.To;
			// Null when no formula matches the id; Apply then stores Guid.Empty.
			_formula = _parentViewModel.FindFormula(_properties.FormulaId);
			_resultingLength = _properties.ResultingLength;
			_wastageType = WastageType.FromEnum(_properties.WastageType);
			_wastageValue = _properties.WastageValue;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RangeRuleItem"/> class.
		/// </summary>
		/// <param name="parentViewModel">The parent view model.</param>
		/// <param name="properties">The properties.</param>
		public RangeRuleItem(AccumulationRuleViewModel parentViewModel, RangeProperties properties)
		{
			_parentViewModel = parentViewModel;
			_properties = properties;
			_from = _properties.From;
			_to = _properties.To;
			_formula = _parentViewModel.FindFormula(_properties.FormulaId);
			_resultingLength = _properties.ResultingLength;
			_wastageType = WastageType.FromEnum(_properties.WastageType);
			_wastageValue = _properties.WastageValue;
		}

		/// <summary>
		/// Apply the changes.
		/// </summary>
		public void Apply()
		{
			//  Validate
			if(Validate().Count > 0)
				return; //  Invalid.

			// With no wastage the stored value is forced to 0, so a value typed before switching
			// the type to None is dropped.
			_properties = new RangeProperties(
				_from, 
				_to, 
				(_formula != null) ? _formula.Id : System.Guid.Empty,
				_resultingLength, 
				_wastageType.WastageTypeEnum, 
				_wastageType == WastageType.None ? 0 : _wastageValue);
		}

		/// <summary>
		/// Validates the item.
		/// </summary>
		/// <returns>
		/// A list of broken rules.
		/// </returns>
		public IList<BrokenRule> Validate()
		{
			List<BrokenRule> brokenRules = new List<BrokenRule>();
			// A range is rejected when From exceeds To or when the resulting length is shorter
			// than To; for example From 2, To 4 and ResultingLength 3 fail. Equal values pass.
			if(_from > _to || _resultingLength < _to)
				brokenRules.Add(new BrokenRule("RangeAccumulationRule_BadValues"));
			return brokenRules;
		}
	}
}
