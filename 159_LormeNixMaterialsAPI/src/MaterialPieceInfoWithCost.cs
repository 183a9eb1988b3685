/*
 * Adds a MaterialPieceCost to a material piece and keeps that cost non-null from construction
 * onward. The four value constructors pass their arguments unchanged to the matching base
 * constructors and leave the cost at its default instance. The copy constructor copies the base
 * fields first and then builds a new cost object from the source's cost, so the two pieces do not
 * share one cost instance.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.API
{
	public class MaterialPieceInfoWithCost : MaterialPieceInfo
	{
		/// <summary>
		/// Starts as a default-constructed cost, so PieceCost returns an object even when no cost
		/// has been assigned.
		/// </summary>
		private MaterialPieceCost _pieceCost = new MaterialPieceCost();

		public MaterialPieceCost PieceCost
		{
			get { return _pieceCost; }
			set
			{
				// Null is refused here so the field stays non-null from construction onward.
				if (value == null)
					throw new ArgumentNullException("PieceCost");
				_pieceCost = value;
			}
		}
		/// <summary>
		/// Passes all thirteen arguments to the matching base constructor; the cost stays at its
		/// default instance.
		/// </summary>
		public MaterialPieceInfoWithCost(LormeNix.MaterialManagement.BusinessModel.IMaterialModel materialModel, float width, float depth, float length, StockLengthUsageTypes requestedUsage, Guid roundingWastageSchemeId, Guid entityTypeId, LormeNix.EntityTypes.EntityTypeMember memberType, Guid applicationCategoryId, Guid materialCategoryId, bool useAlternateLengthCost, Guid costWastageSchemeId, CostConsumptionProductType productType)
			: base(materialModel, width, depth, length, requestedUsage, roundingWastageSchemeId, entityTypeId, memberType, applicationCategoryId, materialCategoryId, useAlternateLengthCost, costWastageSchemeId, productType)
		{
		}

		public MaterialPieceInfoWithCost(IMaterialProduct materialProduct, float width, float depth, float length, StockLengthUsageTypes requestedUsage, Guid roundingWastageSchemeId, Guid entityTypeId, LormeNix.EntityTypes.EntityTypeMember memberType, Guid applicationCategoryId, Guid materialCategoryId, bool useAlternateLengthCost, Guid costWastageSchemeId, CostConsumptionProductType productType)
			: base(materialProduct, width, depth, length, requestedUsage, roundingWastageSchemeId, entityTypeId, memberType, applicationCategoryId, materialCategoryId, useAlternateLengthCost, costWastageSchemeId, productType)
		{
		}

		// The following two constructors are here to fake an overload, this is not allowed in the language specification to declare a 
		// default for an argument in an overload.
		// See http://msdn.microsoft.com/en-us/library/w1zh1wy7.aspx
		public MaterialPieceInfoWithCost(LormeNix.MaterialManagement.BusinessModel.IMaterialModel materialModel, float width, float depth, float length, StockLengthUsageTypes requestedUsage, Guid roundingWastageSchemeId, Guid entityTypeId, LormeNix.EntityTypes.EntityTypeMember memberType, Guid applicationCategoryId, Guid materialCategoryId, bool useAlternateLengthCost)
			: base(materialModel, width, depth, length, requestedUsage, roundingWastageSchemeId, entityTypeId, memberType, applicationCategoryId, materialCategoryId, useAlternateLengthCost)
		{
		}

		/// <summary>
		/// Goes through the base short form, so the cost wastage scheme id becomes Guid.Empty and
		/// the product type its default value.
		/// </summary>
		public MaterialPieceInfoWithCost(IMaterialProduct materialProduct, float width, float depth, float length, StockLengthUsageTypes requestedUsage, Guid roundingWastageSchemeId, Guid entityTypeId, LormeNix.EntityTypes.EntityTypeMember memberType, Guid applicationCategoryId, Guid materialCategoryId, bool useAlternateLengthCost)
			: base(materialProduct, width, depth, length, requestedUsage, roundingWastageSchemeId, entityTypeId, memberType, applicationCategoryId, materialCategoryId, useAlternateLengthCost)
		{
		}

		/// <summary>
		/// The base copy constructor runs first and throws ArgumentNullException for a null source
		/// before the cost line below is reached.
		/// </summary>
		public MaterialPieceInfoWithCost(MaterialPieceInfoWithCost pieceInfoWithCost)
			: base(pieceInfoWithCost)
		{
			// Replaces the default cost made by the field initializer with a new instance built
			// from the source's cost, so the copy does not share the source's MaterialPieceCost
			// object.
			_pieceCost = new MaterialPieceCost(pieceInfoWithCost.PieceCost);
		}
	}
}
