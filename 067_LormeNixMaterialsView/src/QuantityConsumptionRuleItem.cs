/*
 * Represents one material's quantity wastage under a fixed application and material category. It
 * creates or removes the backing rule in the shared rule collection as the wastage type changes. A
 * row with no rule shows type None. Choosing another type adds a new rule built from the row's ids
 * and current value, and choosing None removes it again. The wastage value is also held in a
 * field, so it survives while no rule exists.
 */
using System;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View
{
	public class QuantityConsumptionRuleItem : HandleBase
	{
		private readonly QuantityConsumptionRuleCollection _consumptionRuleCollection;

		private readonly Guid _appCatId;

		private readonly Guid _matCatId;

		private QuantityConsumptionRuleHandle _rule;

		private readonly MaterialHandle _material;

		private readonly NameCell _name;

		private WastageType _wastageType;

		private float _wastageValue;

		public MaterialHandle Material => _material;

		public NameCell Name => _name;

		public WastageType WastageType
		{
			get
			{
				return _wastageType;
			}
			set
			{
				if (value != _wastageType)
				{
					_wastageType = value;
					OnPropertyChanged("WastageType");
					OnPropertyChanged("WastageValueTuple");
					// Example: Percent with value 5, then None, removes the rule but keeps 5 in
					// the field; choosing Value afterwards adds a new rule with WastageValue 5.
					if (_wastageType == WastageType.None)
					{
						_consumptionRuleCollection.Remove(_rule);
						_rule = null;
					}
					else if (_rule == null)
					{
						_rule = new QuantityConsumptionRuleHandle();
						_rule.ApplicationID = _appCatId;
						_rule.MaterialCategoryID = _matCatId;
						_rule.MaterialID = _material.Id;
						_rule.WastageType = _wastageType.WastageTypeEnum;
						_rule.WastageValue = _wastageValue;
						_consumptionRuleCollection.Add(_rule);
					}
					else
					{
						_rule.WastageType = _wastageType.WastageTypeEnum;
					}
				}
			}
		}

		public float WastageValue
		{
			get
			{
				return _wastageValue;
			}
			set
			{
				// Edits are dropped while no rule exists, that is while the type is None.
				if (_rule != null && value != _wastageValue)
				{
					_wastageValue = value;
					_rule.WastageValue = _wastageValue;
					OnPropertyChanged("WastageValue");
					OnPropertyChanged("WastageValueTuple");
				}
			}
		}

		public Tuple<float, WastageType> WastageValueTuple
		{
			get
			{
				return new Tuple<float, WastageType>(WastageValue, WastageType);
			}
			set
			{
				WastageValue = value.Item1;
			}
		}

		public QuantityConsumptionRuleItem(QuantityConsumptionRuleCollection consumptionRuleCollection, Guid appCatId, Guid matCatId, MaterialHandle material)
		{
			_consumptionRuleCollection = consumptionRuleCollection;
			_appCatId = appCatId;
			_matCatId = matCatId;
			_material = material;
			_rule = null;
			_wastageType = LormeNix.Materials.View.WastageType.None;
			_wastageValue = 0f;
			_name = new NameCell(_material.Name);
		}

		/// <summary>
		/// Copies type and value from an existing rule and adds nothing to the collection, so a
		/// later switch to None removes this same rule.
		/// </summary>
		public QuantityConsumptionRuleItem(QuantityConsumptionRuleCollection consumptionRuleCollection, Guid appCatId, Guid matCatId, MaterialHandle material, QuantityConsumptionRuleHandle rule)
		{
			_consumptionRuleCollection = consumptionRuleCollection;
			_appCatId = appCatId;
			_matCatId = matCatId;
			_material = material;
			_rule = rule;
			_wastageType = LormeNix.Materials.View.WastageType.FromEnum(_rule.WastageType);
			_wastageValue = _rule.WastageValue;
			_name = new NameCell(_material.Name);
		}
	}
}
