/*
 * Holds a read-only snapshot of a cost category and its editions, each edition standing for one
 * effective-date handle from the suite. New objects take their values from the suite handles. On
 * deserialization the stored ID is used to look the category up again through DataMap, and each
 * edition re-links its non-serialized effective-date handle by ID. Edition.GetCost prefers a
 * product cost found under that handle and otherwise falls back to the general costing lookup.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.ModelAccess;
using LormeNix.Persistence.Utilities;
using LormeNix.Utilities;
using Daldaren.Serialization;
using Daldaren.SuiteHelpers;

namespace Daldaren.Materials
{
	[Serializable]
	[GuaranteedImmutable]
	public class CostCategory : Daldaren.Interfaces.IPersist
	{
		private readonly Guid _id;
		private readonly string _name;
		private readonly string _description;
		private readonly bool _isDefault;
		private readonly Edition[] _editions;

		public Guid ID { get { return _id; } }
		public string Name { get { return _name; } }
		public string Description { get { return _description; } }
		public bool IsDefault { get { return _isDefault; } }
		public Edition[] Editions { get { return _editions; } }

		public CostCategory(CostCategoryHandle mmCostCategory)
		{
			_id = mmCostCategory.Id;
			_name = mmCostCategory.Name;
			_description = mmCostCategory.Description;
			_isDefault = mmCostCategory.IsDefault;
			var editions = new List<Edition>();
			// Creates one Edition per effective-date handle, in the collection's order, each
			// tagged with this category's id.
			foreach (var effectiveDateHandle in mmCostCategory.EffectiveDateCollection)
			{
				editions.Add(new Edition(_id, effectiveDateHandle));
			}
			_editions = editions.ToArray();
		}

		/// <summary>
		/// Builds a new Editions array with a new Edition per entry, so the array is not shared
		/// with the source; each copied edition keeps the same effective-date handle.
		/// </summary>
		public CostCategory(CostCategory costCategory)
		{
			_id = costCategory._id;
			_name = costCategory._name;
			_description = costCategory._description;
			_isDefault = costCategory._isDefault;
			var count = costCategory._editions.Length;
			_editions = new Edition[count];
			for (var i = 0; i < count; i++)
			{
				_editions[i] = new Edition(costCategory._editions[i]);
			}
		}

		public override string ToString()
		{
			return _name;
		}

		private CostCategory(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);

			// After the stored fields are read, a matching live category replaces the name,
			// description, default flag and editions; when the lookup finds none, the deserialized
			// values stay.
			var mmCostCategory = DataMap.FindCostCategory(_id);
			if (mmCostCategory != null)
			{
				_name = mmCostCategory.Name;
				_description = mmCostCategory.Description;
				_isDefault = mmCostCategory.IsDefault;
				var editions = new List<Edition>();
				foreach (var e in mmCostCategory.Editions)
				{
					editions.Add(new Edition(e));
				}
				_editions = editions.ToArray();
			}
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
		}

		[Serializable]
		[GuaranteedImmutable]
		public class Edition
			: Daldaren.Interfaces.IPersist
		{
			private readonly Guid _id;
			private readonly DateTime _dateTime;
			private readonly Guid _costCategoryID;

			/// <summary>
			/// Not serialized, so it is null right after deserialization until the deserialization
			/// constructor finds the matching live edition; while it is null, GetCost skips
			/// targeted costing.
			/// </summary>
			[NonSerialized] private readonly EffectiveDateHandle _mmCostEffectiveDate;

			public Guid ID { get { return _id; } }
			public DateTime DateTime { get { return _dateTime; } }
			public Guid CostCategoryID { get { return _costCategoryID; } }
			public EffectiveDateHandle CostEffectiveDate { get { return _mmCostEffectiveDate; } }

			public Edition(Guid costCategoryID, EffectiveDateHandle mmCostEffectiveDate)
			{
				_costCategoryID = costCategoryID;
				_mmCostEffectiveDate = mmCostEffectiveDate;
				_id = mmCostEffectiveDate.Id;
				_dateTime = mmCostEffectiveDate.DateTime;
			}

			public Edition(Edition edition)
			{
				_costCategoryID = edition._costCategoryID;
				_mmCostEffectiveDate = edition._mmCostEffectiveDate;
				_id = edition._id;
				_dateTime = edition._dateTime;
			}

			public override string ToString()
			{
				// Short date in the current culture, so the same edition can display differently
				// per locale.
				return _dateTime.ToShortDateString();
			}

			/// <summary>
			/// Returns true only when the effective date has a product cost for this material's
			/// category and id. The fallback path returns false even when it fills in prices, and
			/// both prices are 0 when no costing exists at all.
			/// </summary>
			public bool GetCost(MaterialHandle mmMaterial, float amount,
				out double costPrice, out double installPrice, SuiteMaterialSettings suiteMaterialSettings, IFacilityAccessor facilityAccessor)
			{
				//if there's targeted costing use it.
				if (_mmCostEffectiveDate != null)
				{
					var productCost = _mmCostEffectiveDate.ProductCostCollection.Find(mmMaterial.MaterialCategoryID, mmMaterial.Id);
					if (productCost != null)
					{
						costPrice = productCost.Cost;
						installPrice = productCost.Price;
						return true;
					}
				}

				//othwerwise use the first one found
				var productCosting = Costing.GetCosting(mmMaterial, facilityAccessor, suiteMaterialSettings);
				if (productCosting != null)
				{
					costPrice = productCosting.Cost;
					installPrice = productCosting.Price;
				}
				else
				{
					costPrice = 0;
					installPrice = 0;
				}

				return false;
			}

			private Edition(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				SerializeHelper.DataIn(this, info, context);

				var costCategory = Costing.GetMaterialCostCategory(_costCategoryID);
				if (costCategory != null)
				{
					var mmCostCategory = DataMap.FindCostCategory(_costCategoryID);
					if (mmCostCategory != null)
					{
						// Editions are matched by ID; the date is refreshed from the live handle
						// only when that handle is not null, otherwise the deserialized date
						// remains.
						foreach (var edition in mmCostCategory._editions)
						{
							if (edition.ID == _id)
							{
								_mmCostEffectiveDate = edition._mmCostEffectiveDate;
								if (_mmCostEffectiveDate != null)
								{
									_dateTime = _mmCostEffectiveDate.DateTime;
								}
							}
						}
					}
				}
			}

			public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
			}
		}
	}
}
