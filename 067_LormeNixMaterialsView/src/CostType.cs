/*
 * Maps the RoundingWastage cost-type enum onto four singleton display objects, each carrying a
 * localized name read once at type initialization. The private constructor limits subclasses to
 * the nested ones, and the static constructor builds one of each, so instances can be compared by
 * reference and listed through CostTypes. FromEnum turns a stored enum into its singleton, and
 * CostTypeEnum on each instance turns it back, so the two round-trip.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;
using RoundingWastage = LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
	public abstract class CostType : IComparable<CostType>
	{
		private readonly string _name;

		public string Name => _name;

		public abstract RoundingWastage.CostTypeEnum CostTypeEnum
		{
			get;
		}

		private CostType(string name)
		{
			_name = name;
		}

		private static readonly CostType[] _costTypes;

		private static readonly NoneCost _none;

		private static readonly UseForCostingCost _useForCosting;

		private static readonly UseOverLengthCost _useOverLength;

		private static readonly UseRandomLengthCost _useRandomLength;

		public static IEnumerable<CostType> CostTypes => _costTypes;

		public static CostType None => _none;

		public static CostType UseForCosting => _useForCosting;

		public static CostType UseOverLength => _useOverLength;

		public static CostType UseRandomLength => _useRandomLength;

		static CostType()
		{
			_none = new NoneCost();
			_useForCosting = new UseForCostingCost();
			_useOverLength = new UseOverLengthCost();
			_useRandomLength = new UseRandomLengthCost();
			// Built after the four instances so the array holds them rather than nulls; this is
			// the listing order, not the sort order.
			_costTypes = new CostType[4] { _none, _useForCosting, _useOverLength, _useRandomLength };
		}

		/// <summary>
		/// Any enum value without its own arm, None included, falls back to the None instance.
		/// </summary>
		public static CostType FromEnum(RoundingWastage.CostTypeEnum type)
		{
			return type switch
			{
				RoundingWastage.CostTypeEnum.UseForCosting => UseForCosting, 
				RoundingWastage.CostTypeEnum.UseOverLength => UseOverLength, 
				RoundingWastage.CostTypeEnum.UseRandomLength => UseRandomLength, 
				_ => None, 
			};
		}

		private class NoneCost : CostType
		{
			public override RoundingWastage.CostTypeEnum CostTypeEnum => RoundingWastage.CostTypeEnum.None;

			public NoneCost()
				: base(MaterialManagementUIHelpers.GetResourceString("CostTypeEnum_None"))
			{
			}
		}

		private class UseForCostingCost : CostType
		{
			public override RoundingWastage.CostTypeEnum CostTypeEnum => RoundingWastage.CostTypeEnum.UseForCosting;

			public UseForCostingCost()
				: base(MaterialManagementUIHelpers.GetResourceString("CostTypeEnum_UseForCosting"))
			{
			}
		}

		private class UseOverLengthCost : CostType
		{
			public override RoundingWastage.CostTypeEnum CostTypeEnum => RoundingWastage.CostTypeEnum.UseOverLength;

			public UseOverLengthCost()
				: base(MaterialManagementUIHelpers.GetResourceString("CostTypeEnum_UseOverLength"))
			{
			}
		}

		private class UseRandomLengthCost : CostType
		{
			public override RoundingWastage.CostTypeEnum CostTypeEnum => RoundingWastage.CostTypeEnum.UseRandomLength;

			public UseRandomLengthCost()
				: base(MaterialManagementUIHelpers.GetResourceString("CostTypeEnum_UseRandomLength"))
			{
			}
		}

		/// <summary>
		/// Orders by localized display name, so the result depends on the resource strings and on
		/// the current culture that string.Compare uses, and can differ between languages.
		/// </summary>
		public int CompareTo(CostType other)
		{
			return string.Compare(_name, other._name);
		}
	}
}
