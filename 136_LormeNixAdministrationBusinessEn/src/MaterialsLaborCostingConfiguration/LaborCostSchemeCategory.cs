/*
 * Links a labor cost scheme to one LaborCostCategory at the position given by ItemOrder, keeping
 * the category's Id and the loaded category object in step.
 */
using LormeNix.Infrastructure.Entity;
using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// An entity that relates a LaborCostCategory to a LaborCostScheme with an ItemOrder.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class LaborCostSchemeCategory : BaseEntity, IOrderable
	{
		private int _itemOrder;

		private Guid _laborCostCategoriesId;

		[Associate("_laborCostCategoriesId")]
		private LaborCostCategory _laborCostCategory;

		public int ItemOrder
		{
			get { return _itemOrder; }
			// Changing the order raises no change notification.
			set { _itemOrder = value; }
		}

		public Guid LaborCostCategoriesId
		{
			get { return _laborCostCategoriesId; }
			set
			{
				if (_laborCostCategoriesId != value)
				{
					_laborCostCategoriesId = value;
					// A cached category with a different Id is dropped, so the reference never
					// points at a category other than the one the new Id names.
					if (_laborCostCategory != null && _laborCostCategory.Id != value)
					{
						_laborCostCategory = null;
					}
					OnPropertyChanged("LaborCostCategoriesId");
				}
			}
		}
		public LaborCostCategory LaborCostCategory
		{
			get { return _laborCostCategory; }
			set
			{
				if (_laborCostCategory != value)
				{
					// Assigning null sets the Id to Guid.Empty, and assigning a category copies
					// its Id.
					_laborCostCategoriesId = value == null ? Guid.Empty : value.Id;
					_laborCostCategory = value;
					OnPropertyChanged("LaborCostCategory");
				}
			}
		}

		public LaborCostSchemeCategory()
		{
			
		}

		public LaborCostSchemeCategory(Guid id)
			: base(id)
		{
		}

		public LaborCostSchemeCategory(Guid id, Guid laborCostCategoriesId, int itemOrder, SqlBinary timeStamp)
			: base(id)
		{
			// Only the Id is set here, and the LaborCostCategory reference stays null until it is
			// assigned.
			_laborCostCategoriesId = laborCostCategoriesId;
			_itemOrder = itemOrder;
			TimeStamp = timeStamp;
		}
	}


}
