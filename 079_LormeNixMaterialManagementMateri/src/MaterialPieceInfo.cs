using LormeNix.EntityTypes;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using System;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
    /// <summary>
    /// Piece of material information
    /// </summary>
    public class MaterialPieceInfo
    {
        #region Private Members

        float _width;
        float _depth;
        float _actualLength;
        Usage _requestedUsage;
        IMaterial _material;
        /// <summary>
        /// The scheme and category ids, the member type and the product type are readonly and are
        /// fixed at construction; only length, usage and the alternate cost flag can change
        /// afterward.
        /// </summary>
        readonly Guid _roundingWastageSchemeId;
        readonly Guid _entityTypeId;
        readonly EntityTypeMember _memberType;
        readonly Guid _applicationCategoryId;
        readonly Guid _materialCategoryId;
        bool _useAlternateLengthCost;
        readonly Guid _costWastageSchemeId;
        readonly CostConsumptionProductTypeEnum _productType;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new MaterialPieceInfo instance.
        /// </summary>
        /// <param name="material">Material MaterialInfo.</param>
        /// <param name="width">Width of the material.</param>
        /// <param name="depth">Depth of the material.</param>
        /// <param name="length">Actual length of the material piece.</param>
        /// <param name="requestedUsage">Requested usage of the material.</param>
        /// <param name="roundingWastageSchemeId">The id of the rounding wastage scheme to consider.</param>
        /// <param name="entityTypeId">The entity type id of the material piece (need a ProdEntityManagerBC!!!).  If 
        /// Guid.Empty the entity has no affect on the choice of rounding and wastage rule.</param>
        /// <param name="memberType">The member type if the entity type is supplied.</param>
        /// <param name="applicationCategoryId">The application category id of the material piece assemblies.  If 
        /// Guid.Empty the application category has no affect on the choice of rounding and wastage rule.</param>
        /// <param name="materialCategoryId">The material category id of the material.  If Guid.Empty the material 
        /// category has no affect on the choice of rounding and wastage rule.</param>
        /// <param name="useAlternateLengthCost">Falg indicating to attempt to use alternate cost.</param>
        /// <param name="costWastageSchemeId">The id of the cost wastage scheme to consider.</param>
        /// <param name="productType">the product type the usage supports.</param>
        public MaterialPieceInfo(IMaterial material, float width, float depth, float length, Usage requestedUsage, Guid roundingWastageSchemeId,
            Guid entityTypeId, EntityTypeMember memberType, Guid applicationCategoryId, Guid materialCategoryId, bool useAlternateLengthCost,
            Guid costWastageSchemeId, CostConsumptionProductTypeEnum productType)
        {
            // A material is required because rule lookup and costing both depend on it; width,
            // depth and length are not range checked here.
            if (material == null)
            {
                throw new ArgumentNullException("material");
            }

            _width = width;
            _depth = depth;
            _actualLength = length;
            _requestedUsage = requestedUsage;
            _material = material;
            _roundingWastageSchemeId = roundingWastageSchemeId;
            _entityTypeId = entityTypeId;
            _memberType = memberType;
            _applicationCategoryId = applicationCategoryId;
            _materialCategoryId = materialCategoryId;
            _useAlternateLengthCost = useAlternateLengthCost;
            _costWastageSchemeId = costWastageSchemeId;
            // The ids are stored as given; Guid.Empty means that id plays no part in choosing the
            // rounding and wastage rule.
            _productType = productType;

	}

        /// <summary>
        /// Initializes a new MaterialPieceInfo instance.
        /// </summary>
        /// <param name="material">Material MaterialInfo.</param>
        /// <param name="width">Width of the material.</param>
        /// <param name="depth">Depth of the material.</param>
        /// <param name="length">Actual length of the material piece.</param>
        /// <param name="requestedUsage">Requested usage of the material.</param>
        /// <param name="roundingWastageSchemeId">The id of the rounding wastage scheme to consider.</param>
        /// <param name="entityTypeId">The entity type id of the material piece (need a ProdEntityManagerBC!!!).  If 
        /// Guid.Empty the entity has no affect on the choice of rounding and wastage rule.</param>
        /// <param name="memberType">The member type if the entity type is supplied.</param>
        /// <param name="applicationCategoryId">The application category id of the material piece assemblies.  If 
        /// Guid.Empty the application category has no affect on the choice of rounding and wastage rule.</param>
        /// <param name="materialCategoryId">The material category id of the material.  If Guid.Empty the material 
        /// category has no affect on the choice of rounding and wastage rule.</param>
        /// <param name="useAlternateLengthCost">Falg indicating to attempt to use alternate cost.</param>
        public MaterialPieceInfo(IMaterial material, float width, float depth, float length, Usage requestedUsage, Guid roundingWastageSchemeId,
            Guid entityTypeId, EntityTypeMember memberType, Guid applicationCategoryId, Guid materialCategoryId, bool useAlternateLengthCost)
            : this(material, width, depth, length, requestedUsage, roundingWastageSchemeId, entityTypeId, memberType, applicationCategoryId, materialCategoryId, useAlternateLengthCost, Guid.Empty, CostConsumptionProductTypeEnum.Undefined)
        {
        }

        /// <summary>
        /// Initializes a new MaterialPieceInfo instance.
        /// </summary>
        /// <param name="pieceInfo"></param>
        public MaterialPieceInfo(MaterialPieceInfo pieceInfo)
        {
            // The copy shares the same material reference as the source; only value fields and ids
            // are copied.
            if (pieceInfo == null)
            {
                throw new ArgumentNullException("pieceInfo");
            }

            _width = pieceInfo.Width;
            _depth = pieceInfo.Depth;
            _actualLength = pieceInfo.ActualLength;
            _requestedUsage = pieceInfo.RequestedUsage;
            _material = pieceInfo.Material;
            _roundingWastageSchemeId = pieceInfo.RoundingWastageSchemeId;
            _entityTypeId = pieceInfo.EntityTypeId;
            _memberType = pieceInfo.MemberType;
            _applicationCategoryId = pieceInfo.ApplicationCategoryId;
            _materialCategoryId = pieceInfo.MaterialCategoryId;
            _useAlternateLengthCost = pieceInfo.UseAlternateLengthCost;
            _costWastageSchemeId = pieceInfo.CostWastageSchemeId;
            _productType = pieceInfo.ProductType;
            
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the width of a Material.
        /// </summary>
        public float Width
        {
            get
            {
                return _width;
            }
        }


        /// <summary>
        /// Gets the depth of a Material.
        /// </summary>
        public float Depth
        {
            get
            {
                return _depth;
            }
        }


        /// <summary>
        /// Gets or sets the actual length of the material piece.
        /// </summary>
        public float ActualLength
        {
            get { return _actualLength; }
            set { _actualLength = value; }
        }


        /// <summary>
        /// Gets or sets the requestedUsage value.
        /// </summary>
        public Usage RequestedUsage
        {
            get
            {
                return _requestedUsage;
            }
            set
            {
                _requestedUsage = value;
            }
        }

        /// <summary>
        /// Gets the material.
        /// </summary>
        public IMaterial Material
        {
            get
            {
                return _material;
            }
        }

        /// <summary>
        /// Gets the length rounding and wastage scheme id to use.
        /// </summary>
        public Guid RoundingWastageSchemeId
        {
            get
            {
                return _roundingWastageSchemeId;
            }
        }

        /// <summary>
        /// Gets the entity type for the material if one exists.
        /// </summary>
        public Guid EntityTypeId
        {
            get
            {
                return _entityTypeId;
            }
        }

        /// <summary>
        /// Gets the member type for the material if one exists.
        /// </summary>
        public EntityTypeMember MemberType
        {
            get
            {
                return _memberType;
            }
        }

        /// <summary>
        /// Gets the application category id (to use in rounding and wastage scheme rule lookup).
        /// </summary>
        public Guid ApplicationCategoryId
        {
            get
            {
                return _applicationCategoryId;
            }
        }

        /// <summary>
        /// Gets the material category id (to use in rounding and wastage scheme rule lookup).
        /// </summary>
        public Guid MaterialCategoryId
        {
            get
            {
                return _materialCategoryId;
            }
        }

        /// <summary>
        /// Flag indicting to attempt to use alternate cost.
        /// </summary>
        public bool UseAlternateLengthCost
        {
            get
            {
                return _useAlternateLengthCost;
            }
        }

        /// <summary>
        /// Gets the cost rounding and wastage scheme id to use.
        /// </summary>
        public Guid CostWastageSchemeId
        {
            get
            {
                return _costWastageSchemeId;
            }
        }

        /// <summary>
        /// Gets the product type.
        /// </summary>
        public CostConsumptionProductTypeEnum ProductType { get { return _productType; } }
        #endregion
    }

    /// <summary>
    /// Piece of material information does with calculated cost.
    /// </summary>
    public class MaterialPieceInfoWithCost : MaterialPieceInfo
    {
        #region Private Members
        /// <summary>
        /// Every instance starts with a cost object holding -1 values, so PieceCost is never null.
        /// </summary>
        MaterialPieceCost _pieceCost = new MaterialPieceCost();
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new MaterialPieceInfoWithCost instance.
        /// </summary>
        /// <param name="material">Material MaterialInfo.</param>
        /// <param name="width">Width of the material.</param>
        /// <param name="depth">Depth of the material.</param>
        /// <param name="length">Actual length of the material piece.</param>
        /// <param name="requestedUsage">Requested usage of the material.</param>
        /// <param name="roundingWastageSchemeId">The id of the rounding wastage scheme to consider.</param>
        /// <param name="entityTypeId">The entity type id of the material piece.  If 
        /// Guid.Empty the entity has no affect on the choice of rounding and wastage rule.</param>
        /// <param name="memberType">The member type if the entity type is supplied.</param>
        /// <param name="applicationCategoryId">The application category id of the material piece assemblies.  If 
        /// Guid.Empty the application category has no affect on the choice of rounding and wastage rule.</param>
        /// <param name="materialCategoryId">The material category id of the material.  If Guid.Empty the material 
        /// category has no affect on the choice of rounding and wastage rule.</param>
        /// <param name="useAlternateLengthCost">Falg indicating to attempt to use alternate cost.</param>
        /// <param name="costWastageSchemeId">The id of the cost wastage scheme to consider.</param>
        /// <param name="productType">the product type the usage supports.</param>
        public MaterialPieceInfoWithCost(IMaterial material, float width, float depth, float length, Usage requestedUsage, Guid roundingWastageSchemeId,
            Guid entityTypeId, EntityTypeMember memberType, Guid applicationCategoryId, Guid materialCategoryId, bool useAlternateLengthCost,
            Guid costWastageSchemeId, CostConsumptionProductTypeEnum productType)
            : base(material, width, depth, length, requestedUsage, roundingWastageSchemeId, entityTypeId, memberType, applicationCategoryId,
                   materialCategoryId, useAlternateLengthCost, costWastageSchemeId, productType)
        {
        }

        /// <summary>
        /// Initializes a new MaterialPieceInfoWithCost instance.
        /// </summary>
        /// <param name="material">Material MaterialInfo.</param>
        /// <param name="width">Width of the material.</param>
        /// <param name="depth">Depth of the material.</param>
        /// <param name="length">Actual length of the material piece.</param>
        /// <param name="requestedUsage">Requested usage of the material.</param>
        /// <param name="roundingWastageSchemeId">The id of the rounding wastage scheme to consider.</param>
        /// <param name="entityTypeId">The entity type id of the material piece.  If 
        /// Guid.Empty the entity has no affect on the choice of rounding and wastage rule.</param>
        /// <param name="memberType">The member type if the entity type is supplied.</param>
        /// <param name="applicationCategoryId">The application category id of the material piece assemblies.  If 
        /// Guid.Empty the application category has no affect on the choice of rounding and wastage rule.</param>
        /// <param name="materialCategoryId">The material category id of the material.  If Guid.Empty the material 
        /// category has no affect on the choice of rounding and wastage rule.</param>
        /// <param name="useAlternateLengthCost">Falg indicating to attempt to use alternate cost.</param>
        public MaterialPieceInfoWithCost(IMaterial material, float width, float depth, float length, Usage requestedUsage, Guid roundingWastageSchemeId,
            Guid entityTypeId, EntityTypeMember memberType, Guid applicationCategoryId, Guid materialCategoryId, bool useAlternateLengthCost)
            : base(material, width, depth, length, requestedUsage, roundingWastageSchemeId, entityTypeId, memberType, applicationCategoryId,
                   materialCategoryId, useAlternateLengthCost)
        {
        }

        /// <summary>
        /// Initializes a new MaterialPieceInfoWithCost instance.
        /// </summary>
        /// <param name="pieceInfoWithCost"></param>
        public MaterialPieceInfoWithCost(MaterialPieceInfoWithCost pieceInfoWithCost) :
            base(pieceInfoWithCost)
        {
            // The cost is copied into a new object, so a change to the copy's cost does not reach
            // the source.
            _pieceCost = new MaterialPieceCost(pieceInfoWithCost.PieceCost);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the material piece's cost.
        /// </summary>
        public MaterialPieceCost PieceCost
        {
            get
            {
                return _pieceCost;
            }
            set
            {
                // Null is refused so that the rule that PieceCost is never null still holds.
                if (value == null)
                {
                    throw new ArgumentNullException("PieceCost");
                }

                _pieceCost = value;
            }
        }
        #endregion
    }
}
