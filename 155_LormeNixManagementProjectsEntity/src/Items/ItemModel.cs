/*
 * Maps one item row of a structure or set and exposes the figures that pricing, navigation and
 * image views read from it. Length, ply, piece, component and the category label are built on
 * first read from the item type and the loaded Pieces and ComponentLinkedItems collections, and
 * are then kept, so those collections must be loaded before anything reads them. The three
 * quantities add up to TotalQuantity, which together with the first record in Pricings gives
 * TotalCost and TotalPrice. GetAllPieces gathers pieces through child links at every depth.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.Invoicing;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.Units.UI;
using System.Globalization;
using LormeNix.Materials.API;
using LormeNix.Geometry;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    [Table("BusinessMgmt.Items")]
    public class ItemModel : ObservableObject, IBusinessObjectModel, IImageDecorator, IPriceableItem, IQuantifiable, IItemNavigationNode, IPricingContextProvider, IHasComponent
    {
        /// <summary>
        /// Each Lazy field caches its getter's first result for the life of the object; later
        /// changes to ItemTypeByte, Pieces or the link collections do not refresh it.
        /// </summary>
        private readonly Lazy<float?> _length;
        private readonly Lazy<PieceModel> _piece;
        private readonly Lazy<byte?> _ply;
        private readonly Lazy<string> _itemType;
        private readonly Lazy<ComponentModel> _component;
        private SealInformation _sealInformation;
        LengthConverter _lengthConverter = new LengthConverter();
        public ItemModel()
        {
            // GetPly and GetLength read Component and _piece through their own Lazy fields, so one
            // item builds each of these values at most once.
            _component = new Lazy<ComponentModel>(GetComponent);
            _length = new Lazy<float?>(GetLength);
            _piece = new Lazy<PieceModel>(GetPiece);
            _ply = new Lazy<byte?>(GetPly);
            _itemType = new Lazy<string>(GetItemTypeString);
        }

        [InverseProperty("Item")]
        internal ICollection<TransactionGroupItemModel> TransactionGroupItems { get; } = new List<TransactionGroupItemModel>();

        [InverseProperty("Item")]
        internal ICollection<ItemPricingModel> Pricings { get; } = new List<ItemPricingModel>();

        /// <summary>
        /// Links whose Item is this item; GetComponent reads only the first one's Component.
        /// </summary>
        [InverseProperty("Item")]
        internal ICollection<ComponentLinkedItemModel> ComponentLinkedItems { get; } = new List<ComponentLinkedItemModel>();

        /// <summary>
        /// Links whose AssociatedItem is this item; GetAllPiecesOfComponentLinkedItem follows their
        /// Item side to collect child pieces.
        /// </summary>
        [InverseProperty("AssociatedItem")]
        internal ICollection<ComponentLinkedItemModel> ChildComponentLinkItems { get; } = new List<ComponentLinkedItemModel>();
        #region Database Mapped Columns

        [Column("Items_Id")]
        [Key]
        public long DatabaseId { get; internal set; }

        [NotMapped]
        public Guid? AggregateSetId => this.AggregateSet?.Id;

        [Column("AggregateSets_Id")]
        [ForeignKey(nameof(AggregateSet))]
        public long? AggregateSetDbId { get; set; }

        /// <summary>
        /// Nullable; when it is null, ParentDbId falls back to StructureDbId.
        /// </summary>
        [Column("Sets_Id")]
        [ForeignKey(nameof(Set))]
        public long? SetDatabaseId { get; private set; }

        [Column("Structures_Id")]
        [ForeignKey(nameof(Structure))]
        public long StructureDbId { get; private set; }

        [Column("CalculatedQuantity")]
        public decimal CalculatedQuantity { get; internal set; }

        [Column("NominalVolume")]
        public float NominalVolume { get; internal set; }

        [Column("Description")]
        public string Description { get; private set; }

        /// <summary>
        /// Guid identity in its own column; the table's key is DatabaseId, which pieces and cost
        /// breakdowns reference.
        /// </summary>
        [Column("ItemsID")]
        public Guid Id { get; internal set; }

        [Column("IsSpecialOrder")]
        public bool IsSpecialOrder { get; private set; }

        /// <summary>
        /// Pieces A1:A2:A3<br/>
        /// A1 = 4x6,4x9...<br/>
        /// A2 = 2x2<br/>
        /// A3 = 1x1. <br/>
        /// Rectangular Pieces = 2<br/>
        /// </summary>
        [Column("RectangularPieces")]
        public int RectangularPieces { get; private set; }

        /// <summary>
        /// Raw stored value; ItemType casts it, and every lazy getter branches on that result.
        /// </summary>
        [Column("ItemType")]
        public byte ItemTypeByte { get; internal set; }

        [Column("ItemName")]
        public string Name { get; internal set; }

        [Column("Transactions_Id")]
        public long OrderTransactionDatabaseId { get; private set; }

        [Column("UserQuantity")]
        public decimal UserQuantity { get; internal set; }

        [Column("WasteQuantity")]
        public decimal WasteQuantity { get; internal set; }

        [Column("ManualCategory")]
        public string ManualCategory { get; internal set; }
        #endregion Database Mapped Columns

        #region Property Helpers
        [NotMapped]
        public float? Length => this._length.Value;

        /// <summary>
        /// Reads the cached length, treating null as 0, and passes it through the length converter
        /// with the "AngleSpecial" parameter and the current culture; the result is null when the
        /// converter does not return a string.
        /// </summary>
        [NotMapped]
        public string LengthDisplay => _lengthConverter.Convert(_length.Value ?? 0, typeof(float), "AngleSpecial", CultureInfo.CurrentCulture) as string;

        [NotMapped]
        public ItemAndPieceType ItemType
        {
            // A plain cast, so a byte outside the named members matches none of the switch cases
            // below and takes their fall-through path.
            get { return (ItemAndPieceType)this.ItemTypeByte; }
        }

        [NotMapped]
        public byte? Ply => this._ply.Value;

        [NotMapped]
        public SealInformation SealInformation
        {
            get { return this._sealInformation; }
            // Not mapped, so it is null after loading until a caller assigns one through this
            // setter.
            set { this.Set(ref this._sealInformation, value); }
        }

        [NotMapped]
        public float TotalQuantity => (float)(CalculatedQuantity + WasteQuantity + UserQuantity);
        #endregion Property Helpers

        [InverseProperty("Item")]
        public virtual ICollection<PieceModel> Pieces { get; } = new List<PieceModel>();
        [InverseProperty("Item")]
        public ICollection<ItemCostBreakdownModel> ItemCostBreakdowns { get; } = new List<ItemCostBreakdownModel>();

        public SetModel AggregateSet { get; private set; }
        public SetModel Set { get; private set; }
        public StructureModel Structure { get; private set; }

        #region BusinessObject
        [NotMapped]
        public BusinessObjectType BusinessObjectType => BusinessObjectType.Item;
        #endregion BusinessObject

        #region IPriceableItem
        #region IPricingContextProvider
        [NotMapped]
        public PricingLevel PricingGroupLevel => PricingLevel.Item;
        #endregion IPricingContextProvider

        [NotMapped]
        public decimal? TotalCost => Pricing == null ? default(decimal?) : Pricing.CostAmountToBaseMarginOn * (decimal)TotalQuantity;

        [NotMapped]
        public decimal? TotalPrice => Pricing == null ? default(decimal?) : Pricing.LockedUnitSellingPrice * (decimal)TotalQuantity + Pricing.LockedUnitSellingPriceNotDistributed;

        [NotMapped]
        public long? ParentDbId => SetDatabaseId ?? StructureDbId;
        #endregion IPriceableItem

        #region IImageDecorator
        [NotMapped]
        public ComponentModel Component => this._component.Value;
        [NotMapped]
        public bool IsColorInFieldFramedItem { get; set; }
        [NotMapped]
        public double LinealLength => ((double?)this.Component?.Span) * this.Component?.Ply ?? 0.0;
        #endregion IImageDecorator

        #region IPricingContextProvider
        /// <summary>
        /// Returns the active Pricing Record for this business object.
        /// </summary>
        [NotMapped]
        public IPricingRecord Pricing => Pricings.Any() ? Pricings.First() : null;
        #endregion IPricingContextProvider

        [NotMapped]
        public ICollection<TrackingPointModel> TrackingPoints { get; set; }

        public short DesignStatus { get; set; }

        private ComponentModel GetComponent()
        {
            ComponentModel model = null;
            // Only Component items have a component; every other type gets null even if links
            // exist.
            if (this.ItemType == ItemAndPieceType.Component)
            {
                ComponentLinkedItemModel linked = this.ComponentLinkedItems?.FirstOrDefault();
                if (linked != null)
                    model = linked.Component;
            }
            return model;
        }

        private PieceModel GetPiece()
        {
            PieceModel model = null;
            // Only these two types read a single first piece; every other type gets null here.
            if (this.ItemType == ItemAndPieceType.Piece || this.ItemType == ItemAndPieceType.BulkSolidLumber)
                model = this.Pieces?.FirstOrDefault();
            return model;
        }

        private byte? GetPly()
        {
            byte? ply = null;
            // Component ply comes from the cached component and piece ply from the cached first
            // piece; any other type, or a missing component or piece, gives null.
            if (this.ItemType == ItemAndPieceType.Component)
                ply = this.Component?.Ply;
            else if (this.ItemType == ItemAndPieceType.Piece || this.ItemType == ItemAndPieceType.BulkSolidLumber)
                ply = this._piece.Value?.PlyCount;
            return ply;
        }

        /// <summary>
        /// Piece and BulkSolidLumber report a length only when the material is a stock-length
        /// material. ProcessAffectedPiece and Composite read the stock length of their first
        /// piece. Any other type gets null.
        /// </summary>
        private float? GetLength()
        {
            float? length = null;
            switch (this.ItemType)
            {
                // Component items take Component.Length, which is null when no component is
                // linked.
                case ItemAndPieceType.Component:
                    length = this.Component?.Length;
                    break;
                case ItemAndPieceType.Piece:
                case ItemAndPieceType.BulkSolidLumber:
                    var piece = this._piece.Value;
                    if (piece != null)
                    {
                        var material = piece.Material;
                        // The material's key is built from its row ids on first read; without a
                        // material the length stays null.
                        if (material != null && MaterialApi.Costs.IsStockLengthMaterial(material.MaterialKey))
                            length = piece.StockLength;
                    }
                    break;
                case ItemAndPieceType.ProcessAffectedPiece:
                case ItemAndPieceType.Composite:
                    length = this.Pieces?.FirstOrDefault()?.StockLength;
                    break;
            }

            return length;
        }

        /// <summary>
        /// Component items read Component.ProductCategory; a Component item with no linked
        /// component and unlisted categories fall through to the misc label.
        /// </summary>
        private string GetItemTypeString()
        {
            switch (this.ItemType)
            {
                case ItemAndPieceType.Component:
                    // A null component makes this switch match nothing, so the break below leads
                    // to the misc label.
                    switch (Component?.ProductCategory)
                    {
                        case ProductCategoryEnum.FloorTrusses:
                            return Resource.PricingDetails_ProductCategoryFloorTrusses;
                        case ProductCategoryEnum.RoofTrusses:
                            return Resource.PricingDetails_ProductCategoryRoofTrusses;
                        case ProductCategoryEnum.WallPanels:
                            return Resource.PricingDetails_ProductCategoryWallPanels;
                    }
                    break;
                case ItemAndPieceType.Composite:
                    return Resource.PricingDetails_ProductCategoryComposites;
            }
            return Resource.PricingDetails_ProductCategoryMiscItems;
        }

        #region IPriceableEntity
        long? IPriceableEntity.DatabaseId => this.DatabaseId;
        #endregion IPriceableEntity

        public IEnumerable<IPolygonMember> GetPolygonMembers()
        {
            if (this.Component != null)
                foreach (var cp in this.Component.ComponentPieces)
                    cp.Polygon = new Polygon2D(cp.ComponentPiecePoints.Select(cpp => new Point2D(cpp.XDim, cpp.YDim)));
            return this.Component?.ComponentPieces ?? new List<ComponentPiecesModel>();
        }

        #region IItemNavigationNode
        /// <summary>
        /// Starts with this item's own pieces and then adds pieces from child linked items,
        /// recursing through grandchildren and deeper.
        /// </summary>
        public IEnumerable<PieceModel> GetAllPieces()
        {
            // Copies the item's own pieces so that adding child pieces leaves the Pieces
            // collection untouched.
            var pieces = new List<PieceModel>(this.Pieces);
            GetAllPiecesOfComponentLinkedItem(pieces, this);
            return pieces;
        }

        public string GetTrussType()
        {
            // Falls back to the not-applicable label when there is no component or the component
            // has no attributes.
            return Component?.Attributes?.TypeName ?? Resource.PricingDetails_NotApplicable;
        }

        public string GetItemType()
        {
            return _itemType.Value;
        }
        #endregion IItemNavigationNode

        #region IHasComponent
        public bool HasComponent => this.Component != null;
        #endregion Has Component

        /// <summary>
        /// Depth first: each child's pieces are appended, then that child's own children, before
        /// the next sibling. Example: this item with child A, whose child is B, and a second child
        /// C yields own pieces, then A, B, C.
        /// </summary>
        private void GetAllPiecesOfComponentLinkedItem(List<PieceModel> pieces, ItemModel item)
        {
            // Stops at an item with no child links; a null item adds nothing.
            if (item != null && item.ChildComponentLinkItems.Any())
            {
                foreach (var componentLink in item.ChildComponentLinkItems)
                {
                    pieces.AddRange(componentLink.Item.Pieces);
                    GetAllPiecesOfComponentLinkedItem(pieces, componentLink.Item);
                }
            }
        }
    }
}
