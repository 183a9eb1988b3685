/*
 * Holds the size, stock-length usage, material, wastage scheme, category and cost settings that
 * describe one piece of material. A piece is built from either a material model or a material
 * product, and each constructor derives the other from the one it is given: the product from the
 * model's Handle, or the model by looking up the product's Key. The eleven-argument constructors
 * forward to the full ones, filling the cost wastage scheme id with Guid.Empty and the product
 * type with its default value. A copy constructor builds a new piece from an existing one. After
 * construction only the actual length, stock-length usage and accumulation flag can change.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.API
{
	/// <summary>
	/// Contains all of the properties that apply to a given material piece.
	/// </summary>
	public class MaterialPieceInfo
	{
		private readonly float _width;
		private readonly float _depth;
		/// <summary>
		/// Writable through ActualLength, unlike width and depth, which are fixed once the piece is
		/// built.
		/// </summary>
		private float _actualLength;
		private StockLengthUsageTypes _requestedUsage;
		/// <summary>
		/// Comes either straight from the caller or from the model's Handle, depending on which
		/// constructor ran.
		/// </summary>
		private readonly IMaterialProduct _materialProduct;
		/// <summary>
		/// Comes either straight from the caller or from a lookup by the product's Key in
		/// MaterialApi.Definitions.
		/// </summary>
		private readonly LormeNix.MaterialManagement.BusinessModel.IMaterialModel _materialModel;
		private readonly Guid _roundingWastageSchemeId;
		private readonly Guid _entityTypeId;
		private readonly LormeNix.EntityTypes.EntityTypeMember _memberType;
		private readonly Guid _applicationCategoryId;
		private readonly Guid _materialCategoryId;
		private readonly bool _useAlternateLengthCost;
		private readonly Guid _costWastageSchemeId;
		private readonly CostConsumptionProductType _productType;
		/// <summary>
		/// Written only through IsAccumulationPiece; no constructor assigns it, so every new piece
		/// starts with false.
		/// </summary>
		private bool _isAccumulationPiece;

		public float Width
		{
			get { return _width; }
		}

		public float Depth
		{
			get { return _depth; }
		}

		public float ActualLength
		{
			get { return _actualLength; }
			set { _actualLength = value; }
		}

		public Common.StockLengthUsageTypes StockLengthUsage
		{
			get { return _requestedUsage; }
			set { _requestedUsage = value; }
		}

		/// <summary>
		/// There are places in the code where only the material product and ID are known, but not the material model,
		/// due to the difference between MaterialModelAccess and proper .Net interface objects.
		/// </summary>
		public IMaterialProduct MaterialProduct
		{
			get { return _materialProduct; }
		}

		public LormeNix.MaterialManagement.BusinessModel.IMaterialModel MaterialModel
		{
			get { return _materialModel; }
		}

		public Guid RoundingWastageSchemeId
		{
			get { return _roundingWastageSchemeId; }
		}

		public Guid EntityTypeId
		{
			get { return _entityTypeId; }
		}

		public LormeNix.EntityTypes.EntityTypeMember MemberType
		{
			get { return _memberType; }
		}

		public Guid ApplicationCategoryId
		{
			get { return _applicationCategoryId; }
		}

		public Guid MaterialCategoryId
		{
			get { return _materialCategoryId; }
		}

		public bool UseAlternateLengthCost
		{
			get { return _useAlternateLengthCost; }
		}

		public Guid CostWastageSchemeId
		{
			get { return _costWastageSchemeId; }
		}

		public CostConsumptionProductType ProductType
		{
			get { return _productType; }
		}

		public bool IsAccumulationPiece
		{
			get { return _isAccumulationPiece; }
			set { _isAccumulationPiece = value; }
		}

		public MaterialPieceInfo(LormeNix.MaterialManagement.BusinessModel.IMaterialModel materialModel, float width,
			float depth, float length, StockLengthUsageTypes requestedUsage, Guid roundingWastageSchemeId,
			Guid entityTypeId, LormeNix.EntityTypes.EntityTypeMember memberType, Guid applicationCategoryId, Guid materialCategoryId,
			bool useAlternateLengthCost,
			Guid costWastageSchemeId, CostConsumptionProductType productType)
		{
			// Checked first because the model's Handle is read below to fill the product.
			if (materialModel == null)
				throw new ArgumentNullException("materialModel");
			_width = width;
			_depth = depth;
			_actualLength = length;
			_requestedUsage = requestedUsage;
			_materialModel = materialModel;
			// Deriving the product here means MaterialProduct is filled even though the caller
			// passed only a model.
			_materialProduct = _materialModel.Handle;
			_roundingWastageSchemeId = roundingWastageSchemeId;
			_entityTypeId = entityTypeId;
			_memberType = memberType;
			_applicationCategoryId = applicationCategoryId;
			_materialCategoryId = materialCategoryId;
			_useAlternateLengthCost = useAlternateLengthCost;
			_costWastageSchemeId = costWastageSchemeId;
			_productType = productType;
		}

		public MaterialPieceInfo(IMaterialProduct materialProduct, float width,
			float depth, float length, StockLengthUsageTypes requestedUsage, Guid roundingWastageSchemeId,
			Guid entityTypeId, LormeNix.EntityTypes.EntityTypeMember memberType, Guid applicationCategoryId, Guid materialCategoryId,
			bool useAlternateLengthCost,
			Guid costWastageSchemeId, CostConsumptionProductType productType)
		{
			// Checked first because the product's Key is needed below to look up the model.
			if (materialProduct == null)
				throw new ArgumentNullException("materialProduct");
			_width = width;
			_depth = depth;
			_actualLength = length;
			_requestedUsage = requestedUsage;
			_materialProduct = materialProduct;
			// This path serves callers that know only the product; the model is resolved from the
			// shared definitions by the product's Key.
			_materialModel = MaterialApi.Definitions.FindMaterialModel(_materialProduct.Key);
			_roundingWastageSchemeId = roundingWastageSchemeId;
			_entityTypeId = entityTypeId;
			_memberType = memberType;
			_applicationCategoryId = applicationCategoryId;
			_materialCategoryId = materialCategoryId;
			_useAlternateLengthCost = useAlternateLengthCost;
			_costWastageSchemeId = costWastageSchemeId;
			_productType = productType;
		}

		// The following two constructors are here to fake an overload, this is not allowed in the language specification to declare a 
		// default for an argument in an overload.
		// See http://msdn.microsoft.com/en-us/library/w1zh1wy7.aspx
		public MaterialPieceInfo(LormeNix.MaterialManagement.BusinessModel.IMaterialModel materialModel, float width,
		float depth, float length, StockLengthUsageTypes requestedUsage, Guid roundingWastageSchemeId,
		Guid entityTypeId, LormeNix.EntityTypes.EntityTypeMember memberType, Guid applicationCategoryId, Guid materialCategoryId,
		bool useAlternateLengthCost) : this(materialModel, width, depth, length, requestedUsage, roundingWastageSchemeId,
		entityTypeId, memberType, applicationCategoryId, materialCategoryId,
		useAlternateLengthCost, new Guid(), default(CostConsumptionProductType))
		{
		}

		/// <summary>
		/// Uses the same defaults as the model-based short form: Guid.Empty for the cost wastage
		/// scheme and the enum's default value for the product type.
		/// </summary>
		public MaterialPieceInfo(IMaterialProduct materialProduct, float width,
			float depth, float length, StockLengthUsageTypes requestedUsage, Guid roundingWastageSchemeId,
			Guid entityTypeId, LormeNix.EntityTypes.EntityTypeMember memberType, Guid applicationCategoryId, Guid materialCategoryId,
			bool useAlternateLengthCost) : this(materialProduct, width, depth, length, requestedUsage, roundingWastageSchemeId,
		entityTypeId, memberType, applicationCategoryId, materialCategoryId,
		useAlternateLengthCost, new Guid(), default(CostConsumptionProductType))
		{
		}

		/// <summary>
		/// This constructor exists to make copying the instance easy.
		/// </summary>
		/// <param name="pieceInfo">Another instance of this class.</param>
		public MaterialPieceInfo(MaterialPieceInfo pieceInfo)
		{
			// A null source is rejected before any of its properties are read.
			if (pieceInfo == null)
				throw new ArgumentNullException("pieceInfo");
			_width = pieceInfo.Width;
			_depth = pieceInfo.Depth;
			_actualLength = pieceInfo.ActualLength;
			_requestedUsage = pieceInfo.StockLengthUsage;
			// The model and product references are assigned, not cloned, so the copy and the
			// source point to the same material objects.
			_materialModel = pieceInfo.MaterialModel;
			_materialProduct = pieceInfo.MaterialProduct;
			_roundingWastageSchemeId = pieceInfo.RoundingWastageSchemeId;
			_entityTypeId = pieceInfo.EntityTypeId;
			_memberType = pieceInfo.MemberType;
			_applicationCategoryId = pieceInfo.ApplicationCategoryId;
			_materialCategoryId = pieceInfo.MaterialCategoryId;
			_useAlternateLengthCost = pieceInfo.UseAlternateLengthCost;
			_costWastageSchemeId = pieceInfo.CostWastageSchemeId;
			_productType = pieceInfo.ProductType;
		}
	}
}
