/*
 * Maps the RoundingWastage stock-type enum onto three singleton display objects whose localized
 * names are read once at type initialization. The constructor is private, so only the nested
 * subclasses can derive. The static constructor builds one of each, so instances compare by
 * reference and StockTypes lists them for selection. FromEnum and StockTypeEnum convert between
 * the enum and these objects.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;
using RoundingWastage = LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
	public abstract class StockType : IComparable<StockType>
	{
		private readonly string _name;

		public string Name => _name;

		public abstract RoundingWastage.StockTypeEnum StockTypeEnum
		{
			get;
		}

		private StockType(string name)
		{
			_name = name;
		}

		private static readonly StockType[] _stockTypes;

		private static readonly ActualStock _actual;

		private static readonly RoundUpIncrementStock _roundUpIncrement;

		private static readonly RoundUpStockStock _roundUpStock;

		public static IEnumerable<StockType> StockTypes => _stockTypes;

		public static StockType Actual => _actual;

		public static StockType RoundUpIncrement => _roundUpIncrement;

		public static StockType RoundUpStock => _roundUpStock;

		static StockType()
		{
			_actual = new ActualStock();
			_roundUpIncrement = new RoundUpIncrementStock();
			_roundUpStock = new RoundUpStockStock();
			// Filled after the instances exist; this is the listing order, while CompareTo sorts
			// by name.
			_stockTypes = new StockType[3] { _actual, _roundUpIncrement, _roundUpStock };
		}

		public static StockType FromEnum(RoundingWastage.StockTypeEnum type)
		{
			// Values without their own arm, Actual included, map to Actual.
			return type switch
			{
				RoundingWastage.StockTypeEnum.RoundUpIncrement => RoundUpIncrement, 
				RoundingWastage.StockTypeEnum.RoundUpStock => RoundUpStock, 
				_ => Actual, 
			};
		}

		private class ActualStock : StockType
		{
			public override RoundingWastage.StockTypeEnum StockTypeEnum => RoundingWastage.StockTypeEnum.Actual;

			public ActualStock()
				: base(MaterialManagementUIHelpers.GetResourceString("StockTypeEnum_Actual"))
			{
			}
		}

		private class RoundUpIncrementStock : StockType
		{
			public override RoundingWastage.StockTypeEnum StockTypeEnum => RoundingWastage.StockTypeEnum.RoundUpIncrement;

			public RoundUpIncrementStock()
				: base(MaterialManagementUIHelpers.GetResourceString("StockTypeEnum_RoundUpIncrement"))
			{
			}
		}

		private class RoundUpStockStock : StockType
		{
			public override RoundingWastage.StockTypeEnum StockTypeEnum => RoundingWastage.StockTypeEnum.RoundUpStock;

			public RoundUpStockStock()
				: base(MaterialManagementUIHelpers.GetResourceString("StockTypeEnum_RoundUpStock"))
			{
			}
		}

		/// <summary>
		/// Alphabetical by localized name under the current culture, so the sorted order can differ
		/// between languages.
		/// </summary>
		public int CompareTo(StockType other)
		{
			return string.Compare(_name, other._name);
		}
	}
}
