/*
 * Maps the RoundingWastage wastage-type enum onto four singleton display objects, each with a
 * localized name and a fixed SortOrder. Ordering, equality and hashing all go through SortOrder,
 * so sorting follows that number rather than the name. Two lists set which types a rule may use:
 * length rules offer None, Percent and Value, while quantity rules add RoundUpToNext. FromEnum and
 * WastageTypeEnum convert between the stored enum and these objects.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;
using RoundingWastage = LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
	public abstract class WastageType : IComparable<WastageType>, IComparable
	{
		private readonly string _name;

		public string Name => _name;

		public abstract RoundingWastage.WastageTypeEnum WastageTypeEnum
		{
			get;
		}

		/// <summary>
		/// Sort key: None 0, Percent 1, Value 2, RoundUpToNext 3; each type has its own key, so it
		/// also serves as identity.
		/// </summary>
		public abstract int SortOrder
		{
			get;
		}

		private WastageType(string name)
		{
			_name = name;
		}

		public int CompareTo(WastageType other)
		{
			// A null other sorts before this instance.
			if (other == null)
			{
				return 1;
			}
			// Difference of the keys; for example, Percent against Value gives 1 - 2 = -1, so
			// Percent sorts first.
			return SortOrder - other.SortOrder;
		}

		int IComparable.CompareTo(object obj)
		{
			// A non-WastageType object becomes null and so sorts before this one.
			return CompareTo(obj as WastageType);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is WastageType wastageType))
			{
				return false;
			}
			// Equal exactly when SortOrder matches; with one instance per key this agrees with
			// reference equality, and GetHashCode uses the same key so hashed lookups stay
			// consistent.
			return SortOrder == wastageType.SortOrder;
		}

		public override int GetHashCode()
		{
			return SortOrder.GetHashCode();
		}

		private static readonly WastageType[] _lengthWastageTypes;

		private static readonly WastageType[] _quantityWastageTypes;

		public static IEnumerable<WastageType> LengthWastageTypes => _lengthWastageTypes;

		public static IEnumerable<WastageType> QuantityWastageTypes => _quantityWastageTypes;

		private static readonly NoneWastage _none;

		private static readonly PercentWastage _percent;

		private static readonly RoundUpToNextWastage _roundUpToNext;

		private static readonly ValueWastage _value;

		public static WastageType None => _none;

		public static WastageType Percent => _percent;

		public static WastageType RoundUpToNext => _roundUpToNext;

		public static WastageType Value => _value;

		static WastageType()
		{
			_none = new NoneWastage();
			_percent = new PercentWastage();
			_roundUpToNext = new RoundUpToNextWastage();
			_value = new ValueWastage();
			// Created after the instances; RoundUpToNext appears only in the quantity list, placed
			// last to match its sort key.
			_lengthWastageTypes = new WastageType[3] { _none, _percent, _value };
			_quantityWastageTypes = new WastageType[4] { _none, _percent, _value, _roundUpToNext };
		}

		/// <summary>
		/// Unmatched values, None included, map to the None instance.
		/// </summary>
		public static WastageType FromEnum(RoundingWastage.WastageTypeEnum type)
		{
			return type switch
			{
				RoundingWastage.WastageTypeEnum.Percent => Percent, 
				RoundingWastage.WastageTypeEnum.Value => Value, 
				RoundingWastage.WastageTypeEnum.RoundUpToNext => RoundUpToNext, 
				_ => None, 
			};
		}

		private class NoneWastage : WastageType
		{
			public override RoundingWastage.WastageTypeEnum WastageTypeEnum => RoundingWastage.WastageTypeEnum.None;

			public NoneWastage()
				: base(MaterialManagementUIHelpers.GetResourceString("WastageTypeEnum_None"))
			{
			}

			public override int SortOrder
			{
				get
				{
					return 0;
				}
			}
		}

		private class PercentWastage : WastageType
		{
			public override RoundingWastage.WastageTypeEnum WastageTypeEnum => RoundingWastage.WastageTypeEnum.Percent;

			public PercentWastage()
				: base(MaterialManagementUIHelpers.GetResourceString("WastageTypeEnum_Percent"))
			{
			}

			public override int SortOrder
			{
				get
				{
					return 1;
				}
			}
		}

		private class RoundUpToNextWastage : WastageType
		{
			public override RoundingWastage.WastageTypeEnum WastageTypeEnum => RoundingWastage.WastageTypeEnum.RoundUpToNext;

			public RoundUpToNextWastage()
				: base(MaterialManagementUIHelpers.GetResourceString("WastageTypeEnum_RoundUpToNext"))
			{
			}

			public override int SortOrder
			{
				get
				{
					return 3;
				}
			}
		}

		private class ValueWastage : WastageType
		{
			public override RoundingWastage.WastageTypeEnum WastageTypeEnum => RoundingWastage.WastageTypeEnum.Value;

			public ValueWastage()
				: base(MaterialManagementUIHelpers.GetResourceString("WastageTypeEnum_Value"))
			{
			}

			public override int SortOrder
			{
				get
				{
					return 2;
				}
			}
		}
	}
}
