/*
 * Holds one aggregate row's unit of measure, quantity and activation quantity for the
 * add-aggregate grid. Each setter raises a change notification only when the stored value really
 * changes, so bound cells and validation react to real edits. New instances start with an empty
 * unit and zero counts.
 */
using System;

using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// Aggregate Definition that reference materials by their Resource Entry Name (including alias name).
	/// </summary>
	public class AggregateDefinition : ObservableObject
	{
		#region Local variables

		private string _unitOfMeasure;
		private int _quantity;
		private int _activationQuantity;

		#endregion //Local variables

		#region Public Properties

		public string UnitOfMeasure
		{
			get{return _unitOfMeasure;}
			set
			{
				// Trimming before the comparison means entering "kg " over a stored "kg" changes
				// nothing and raises no notification; null is stored as null.
				var unitOfMeasure = value == null ? value : value.Trim();
				if(unitOfMeasure == _unitOfMeasure) return;
				_unitOfMeasure = unitOfMeasure;
				OnPropertyChanged("UnitOfMeasure");
			}
		}
		public int Quantity
		{
			get { return _quantity; }
			set
			{
				if (value == _quantity)
					return;
				_quantity = value;
				OnPropertyChanged("Quantity");
			}
		}
		public int ActivationQuantity
		{
			get { return _activationQuantity; }
			set
			{
				if (value == _activationQuantity)
					return;
				_activationQuantity = value;
				OnPropertyChanged("ActivationQuantity");
			}
		}

		#endregion //Public Properties

		#region Constructor

		public AggregateDefinition()
		{
			_unitOfMeasure = string.Empty;
			_quantity = 0;
			_activationQuantity = 0;
		}

		#endregion //Constructor
	}
}
