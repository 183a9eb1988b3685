/*
 * Represents one piece of an item, holding its name, dimensions, costing figures, material link
 * and links to its owning item, parent piece and component member. Most public setters write
 * through the base Set helper, and notifications raised through OnPropertyChanged are dropped
 * while _ignoreChangeNotifications is true. Clone and the protected copy constructor copy every
 * field through CopyContentsTo with notifications muted. IsSimilar and CheckIfHasChanges compare
 * two pieces in different ways: the first uses exact equality on a subset of fields, the second
 * uses tolerances on a wider set. ResolveDependencies then remaps the copy's identifiers through a
 * shared id dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ProjectManagement.BusinessEntities.Shared;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
	/// <summary>
	/// _materialKey and _ignoreChangeNotifications are NonSerialized. After deserialization the key
	/// is null again, and the MaterialKey getter rebuilds it from the serialized _materialId and
	/// _matCatId.
	/// </summary>
	[Serializable]
	public class Piece : BaseEntity, IParentId
	{
		public static class Constant
		{
			/// <summary>
			/// This value must stay equal to the name of the private _associatedFormulas field
			/// below. If that field is renamed, this string has to change with it.
			/// </summary>
			public const string AssociatedFormulasFieldName = "_associatedFormulas";
		}

		private string _name;

		private string _description;

		private float _quantity;

		private object _itemImage;

		private double _width;

		private string _grade;

		private string _species;

		private double _length;

		private double _stockWidth;

		private float? _actualWidth;

		private double _stockThickness;

		private double _depth;

		private float? _actualThickness;

		private float _actualMeasurement;

		private Guid _itemsId;

		private long _itemsDbId;

		private ItemAndPieceType _pieceType;

		private string _plateType;

		private float _stockLength;

		private decimal _unitCost;

		private decimal _totalCost;

		/// <summary>
		/// This is a cached key. It is filled by the Material setter or the database constructor,
		/// or lazily by the MaterialKey getter.
		/// </summary>
		[NonSerialized]
		private MaterialKey _materialKey;

		/// <summary>
		/// _materialId and _matCatId are the serialized halves of the material key. The Material
		/// setter, the database constructor and CopyContentsTo keep them in step with _materialKey.
		/// </summary>
		private Guid? _materialId;

		private Guid? _matCatId;

		private string _usage;

		private decimal _cost;

		private Guid? _parentPiecesID;

		private long? _parentPiecesDbID;

		private Guid? _componentMemberId;

		private long? _componentMemberDbId;

		[Associate(true)]
		private ComponentMember _componentMember;

		private CostingUnitBaseType _basedUnitsType;

		private Guid? _materialCategoriesID;

		private bool _isRebuild;

		private byte? _plyCount;

		/// <summary>
		/// This defaults to true. It changes only through the setter, the constructor taking the
		/// costing flags, or a copy.
		/// </summary>
		private bool _isRoundedToStockLength = true;

		private bool _isAlternateLengthCosting;

		private bool _isSpecialOrder;

		private double _actualVolume;

		private double _nominalVolume;

		private double _weight;

		/// <summary>
		/// The collection is created non-null, but ResolveDependencies replaces it on copies and
		/// CopyContentsTo may swap in another collection instance.
		/// </summary>
		private EntityCollection<AssociatedFormula> _associatedFormulas = new EntityCollection<AssociatedFormula>();

		/// <summary>
		/// The attribute names _materialId as the field tied to this product, so _materialId must
		/// keep that name.
		/// </summary>
		[Associate("_materialId")]
		private IMaterialProduct _materialProduct;

		private Guid? _modelEntityPieceId;

		private NonComponentMember _nonComponentMember;

		/// <summary>
		/// This is protected and not serialized. It is true only while CopyContentsTo fills a
		/// target from a context whose CopyIgnoreFields includes ChangeNotifications, and it is
		/// reset to false at the end of that method.
		/// </summary>
		[NonSerialized]
		protected bool _ignoreChangeNotifications;

		/// <summary>
		/// The setters of ComponentMember, NonComponentMember, PlyCount, MaterialCategoriesID and
		/// IsRebuild assign the field directly instead of going through Set or OnPropertyChanged.
		/// </summary>
		public ComponentMember ComponentMember
		{
			get
			{
				return _componentMember;
			}
			set
			{
				_componentMember = value;
			}
		}

		public NonComponentMember NonComponentMember
		{
			get
			{
				return _nonComponentMember;
			}
			set
			{
				_nonComponentMember = value;
			}
		}

		public byte? PlyCount
		{
			get
			{
				return _plyCount;
			}
			set
			{
				_plyCount = value;
			}
		}

		public Guid? MaterialCategoriesID
		{
			get
			{
				return _materialCategoriesID;
			}
			set
			{
				_materialCategoriesID = value;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				Set(ref _name, value, "Name");
			}
		}

		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				Set(ref _description, value, "Description");
			}
		}

		public float Quantity
		{
			get
			{
				return _quantity;
			}
			set
			{
				Set(ref _quantity, value, "Quantity");
			}
		}

		public object ItemImage
		{
			get
			{
				return _itemImage;
			}
			set
			{
				Set(ref _itemImage, value, "ItemImage");
			}
		}

		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				Set(ref _width, value, "Width");
			}
		}

		public string Grade
		{
			get
			{
				return _grade;
			}
			set
			{
				Set(ref _grade, value, "Grade");
			}
		}

		public string Species
		{
			get
			{
				return _species;
			}
			set
			{
				Set(ref _species, value, "Species");
			}
		}

		public double Length
		{
			get
			{
				return _length;
			}
			set
			{
				Set(ref _length, value, "Length");
			}
		}

		public double StockWidth
		{
			get
			{
				return _stockWidth;
			}
			set
			{
				Set(ref _stockWidth, value, "StockWidth");
			}
		}

		public float? ActualWidth
		{
			get
			{
				return _actualWidth;
			}
			set
			{
				Set(ref _actualWidth, value, "ActualWidth");
			}
		}

		/// <summary>
		/// The width is multiplied by ActualMeasurement, for example 3.5 × 96 = 336. When
		/// ActualWidth is null the result is 0 rather than null.
		/// </summary>
		public float ActualArea
		{
			get
			{
				if (ActualWidth.HasValue)
				{
					return ActualWidth.Value * ActualMeasurement;
				}
				return 0f;
			}
		}

		public double StockThickness
		{
			get
			{
				return _stockThickness;
			}
			set
			{
				Set(ref _stockThickness, value, "StockThickness");
			}
		}

		public double Depth
		{
			get
			{
				return _depth;
			}
			set
			{
				Set(ref _depth, value, "Depth");
			}
		}

		public float? ActualThickness
		{
			get
			{
				return _actualThickness;
			}
			set
			{
				Set(ref _actualThickness, value, "ActualThickness");
			}
		}

		public float ActualMeasurement
		{
			get
			{
				return _actualMeasurement;
			}
			set
			{
				Set(ref _actualMeasurement, value, "ActualMeasurement");
			}
		}

		public Guid ItemsId
		{
			get
			{
				return _itemsId;
			}
			set
			{
				Set(ref _itemsId, value, "ItemsId");
			}
		}

		public long ItemsDbId
		{
			get
			{
				return _itemsDbId;
			}
			set
			{
				Set(ref _itemsDbId, value, "ItemsDbId");
			}
		}

		public Guid? ComponentMemberId
		{
			get
			{
				return _componentMemberId;
			}
			set
			{
				Set(ref _componentMemberId, value, "ComponentMemberId");
			}
		}

		public long? ComponentMemberDbId
		{
			get
			{
				return _componentMemberDbId;
			}
			set
			{
				Set(ref _componentMemberDbId, value, "ComponentMemberDbId");
			}
		}

		public ItemAndPieceType PieceType
		{
			get
			{
				return _pieceType;
			}
			set
			{
				Set(ref _pieceType, value, "PieceType");
			}
		}

		public string PlateType
		{
			get
			{
				return _plateType;
			}
			set
			{
				Set(ref _plateType, value, "PlateType");
			}
		}

		public float StockLength
		{
			get
			{
				return _stockLength;
			}
			set
			{
				Set(ref _stockLength, value, "StockLength");
			}
		}

		public decimal UnitCost
		{
			get
			{
				return _unitCost;
			}
			set
			{
				Set(ref _unitCost, value, "UnitCost");
			}
		}

		public decimal TotalCost
		{
			get
			{
				return _totalCost;
			}
			set
			{
				Set(ref _totalCost, value, "TotalCost");
			}
		}

		public decimal Cost
		{
			get
			{
				return _cost;
			}
			set
			{
				Set(ref _cost, value, "Cost");
			}
		}

		public string Usage
		{
			get
			{
				return _usage;
			}
			set
			{
				Set(ref _usage, value, "Usage");
			}
		}

		public Guid? ParentPiecesID
		{
			get
			{
				return _parentPiecesID;
			}
			set
			{
				Set(ref _parentPiecesID, value, "ParentPiecesID");
			}
		}

		public long? ParentPiecesDbID
		{
			get
			{
				return _parentPiecesDbID;
			}
			set
			{
				Set(ref _parentPiecesDbID, value, "ParentPiecesDbID");
			}
		}

		/// <summary>
		/// This property is read-only. The material id changes only through the Material setter,
		/// the database constructors or CopyContentsTo.
		/// </summary>
		public Guid? MaterialId => _materialId;

		/// <summary>
		/// The key is built lazily from the two id fields and cached. The getter returns null when
		/// no material id is set. When _materialId has a value, _matCatId is expected to have one
		/// too, because .Value is read without a check.
		/// </summary>
		public MaterialKey MaterialKey
		{
			get
			{
				if (_materialKey == null && _materialId.HasValue)
				{
					_materialKey = new MaterialKey(_matCatId.Value, _materialId.Value);
				}
				return _materialKey;
			}
		}

		/// <summary>
		/// This key is read from the loaded product only. After the database constructor, which
		/// sets the key but no product, this returns null even though MaterialKey does not.
		/// </summary>
		public MaterialKey ParentMaterialKey => _materialProduct?.Key;

		public IMaterialProduct Material
		{
			get
			{
				return _materialProduct;
			}
			set
			{
				// Assigning the same reference does nothing. Assigning null clears the key and
				// both ids. A new product refreshes all three from its Key before the single
				// Material notification is raised.
				if (value != _materialProduct)
				{
					_materialProduct = value;
					_materialKey = _materialProduct?.Key;
					_materialId = _materialKey?.EntityID;
					_matCatId = _materialKey?.MaterialCategoryKey;
					OnPropertyChanged("Material");
				}
			}
		}

		public CostingUnitBaseType BasedUnitsType
		{
			get
			{
				return _basedUnitsType;
			}
			set
			{
				Set(ref _basedUnitsType, value, "BasedUnitsType");
			}
		}

		public bool IsRoundedToStockLength
		{
			get
			{
				return _isRoundedToStockLength;
			}
			set
			{
				Set(ref _isRoundedToStockLength, value, "IsRoundedToStockLength");
			}
		}

		public bool IsAlternateLengthCosting
		{
			get
			{
				return _isAlternateLengthCosting;
			}
			set
			{
				Set(ref _isAlternateLengthCosting, value, "IsAlternateLengthCosting");
			}
		}

		public bool IsRebuild
		{
			get
			{
				return _isRebuild;
			}
			set
			{
				_isRebuild = value;
			}
		}

		public bool IsSpecialOrder
		{
			get
			{
				return _isSpecialOrder;
			}
			set
			{
				Set(ref _isSpecialOrder, value, () => IsSpecialOrder);
			}
		}

		/// <summary>
		/// Computes nominal depth × nominal width × StockLength / 144, for example 2 × 6 × 96 / 144
		/// = 8. Dividing by 144 turns cubic inches into board feet, so all three values are taken
		/// as inches. The result is 0 when the material is missing or is not ILumber.
		/// </summary>
		public float BoardFeet
		{
			get
			{
				ILumber lumber = Material as ILumber;
				if (lumber == null)
				{
					return 0f;
				}
				return lumber.NominalDepth * lumber.NominalWidth * (float)StockLength / 144f;
			}
		}

		public double ActualVolume
		{
			get
			{
				return _actualVolume;
			}
			set
			{
				Set(ref _actualVolume, value, "ActualVolume");
			}
		}

		public double NominalVolume
		{
			get
			{
				return _nominalVolume;
			}
			set
			{
				Set(ref _nominalVolume, value, "NominalVolume");
			}
		}

		public double Weight
		{
			get
			{
				return _weight;
			}
			set
			{
				// The value is stored rounded to 4 decimal places, so 12.345678 becomes 12.3457.
				// The equality check inside Set sees only the rounded value.
				Set(ref _weight, Math.Round(value, 4), "Weight");
			}
		}

		public EntityCollection<AssociatedFormula> AssociatedFormulas
		{
			get
			{
				return _associatedFormulas;
			}
			set
			{
				Set(ref _associatedFormulas, value, "AssociatedFormulas");
			}
		}

		/// <summary>
		/// Returns the parent piece's id for a nested piece. A top-level piece falls back to its
		/// owning item's id.
		/// </summary>
		public Guid ParentId => _parentPiecesID ?? _itemsId;

		public Guid? ModelEntityPieceId
		{
			get
			{
				return _modelEntityPieceId;
			}
			set
			{
				Set(ref _modelEntityPieceId, value, "ModelEntityPieceId");
			}
		}

		public Piece()
		{
		}

		public Piece(Guid id)
			: base(id, null)
		{
		}

		/// <summary>
		/// Builds a piece from a component member, which must be non-null because it is read at
		/// once. Going through the Material setter fills the key and both ids. The category comes
		/// from the product key only when the member has a material.
		/// </summary>
		public Piece(Guid id, Guid itemsId, ComponentMember componentMember, Guid? modelEntityPieceId)
			: this(id)
		{
			_componentMember = componentMember;
			_componentMemberDbId = _componentMember.DatabaseId;
			_componentMemberId = _componentMember.Id;
			Material = _componentMember.Material;
			if (_materialProduct != null)
			{
				MaterialCategoriesID = _materialProduct.Key.MaterialCategoryKey;
			}
			_itemsId = itemsId;
			_modelEntityPieceId = modelEntityPieceId;
		}

		/// <summary>
		/// This constructor does not chain to this(id), so Id is left to the base default
		/// constructor. No material or key is set.
		/// </summary>
		public Piece(Guid itemId, string name, float stockLength, float actualMeasurement, ItemAndPieceType pieceType, Guid? materialCategoryId, Guid? modelEntityPieceId)
		{
			_itemsId = itemId;
			_name = name;
			_pieceType = pieceType;
			_materialCategoriesID = materialCategoryId;
			_actualMeasurement = actualMeasurement;
			_stockLength = stockLength;
			_modelEntityPieceId = modelEntityPieceId;
		}

		/// <summary>
		/// Loads a piece from stored values. Fields are assigned directly, so no notifications are
		/// raised. The key is set without a product, so Material and ParentMaterialKey stay null
		/// until a product is assigned.
		/// </summary>
		public Piece(Guid id, long piecesDbId, long itemsDbId, Guid itemsId, MaterialKey materialKey, Guid? materialCategoryId, CostingUnitBaseType basedUnitsType, decimal cost, string usage, float stockLength, float actualMeasurement, float? actualWidth, float? actualThickness, decimal unitCost, ItemAndPieceType pieceType, long? parentPiecesDbID, Guid? parentPiecesID, float quantity, SqlBinary timeStamp, Guid? modelEntityPieceId, double actualVolume, double nominalVolume, double weight)
			: this(id)
		{
			_quantity = quantity;
			_itemsId = itemsId;
			_pieceType = pieceType;
			_stockLength = stockLength;
			_actualMeasurement = actualMeasurement;
			_actualWidth = actualWidth;
			_actualThickness = actualThickness;
			_unitCost = unitCost;
			_basedUnitsType = basedUnitsType;
			_cost = cost;
			_usage = usage;
			_parentPiecesDbID = parentPiecesDbID;
			_parentPiecesID = parentPiecesID;
			_materialKey = materialKey;
			_materialId = _materialKey?.EntityID;
			_matCatId = _materialKey?.MaterialCategoryKey;
			_materialCategoriesID = materialCategoryId;
			// The timestamp and database id are written onto base state so the loaded piece keeps
			// its stored identity.
			base.TimeStamp = timeStamp;
			_databaseId = piecesDbId;
			_itemsDbId = itemsDbId;
			_modelEntityPieceId = modelEntityPieceId;
			_actualVolume = actualVolume;
			_nominalVolume = nominalVolume;
			_weight = weight;
		}

		/// <summary>
		/// Same as the previous constructor, but it also sets the two costing flags. Without them,
		/// _isRoundedToStockLength keeps its default of true.
		/// </summary>
		public Piece(Guid id, long piecesDbId, long itemsDbId, Guid itemsId, MaterialKey materialKey, Guid? materialCategoryId, CostingUnitBaseType basedUnitsType, decimal cost, string usage, float stockLength, float actualMeasurement, float? actualWidth, float? actualThickness, decimal unitCost, ItemAndPieceType pieceType, long? parentPiecesDbID, Guid? parentPiecesID, float quantity, bool IsRoundedToStockLength, bool IsAlternateLengthCosting, SqlBinary timeStamp, Guid? modelEntityPieceId, double actualVolume, double nominalVolume, double weight)
			: this(id, piecesDbId, itemsDbId, itemsId, materialKey, materialCategoryId, basedUnitsType, cost, usage, stockLength, actualMeasurement, actualWidth, actualThickness, unitCost, pieceType, parentPiecesDbID, parentPiecesID, quantity, timeStamp, modelEntityPieceId, actualVolume, nominalVolume, weight)
		{
			_isRoundedToStockLength = IsRoundedToStockLength;
			_isAlternateLengthCosting = IsAlternateLengthCosting;
		}

		/// <summary>
		/// The copy keeps the source's Id and database id. The deep copy draws on the entity cache
		/// for this runtime type.
		/// </summary>
		protected Piece(Piece toCopy)
			: base(toCopy._id, toCopy._databaseId)
		{
			// CopyIgnoreFields.ChangeNotifications mutes change notifications on the new instance while
			// CopyContentsTo fills it.
			CopyToEntityContext copyToEntityContext = new CopyToEntityContext(EntityCacheFactory.Instance.GetCache(GetType()), CopyMethod.Deep, CopyIgnoreFields.ChangeNotifications);
			toCopy.CopyContentsTo(copyToEntityContext, this);
		}

		/// <summary>
		/// The clone shares the original's Id and database id, so it is an identical twin of the
		/// original, not a new entity.
		/// </summary>
		public override object Clone()
		{
			return new Piece(this);
		}

		/// <summary>
		/// Copies each field onto the target, mostly through the public setters. Notifications are
		/// muted only when the context asks for it.
		/// </summary>
		protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
		{
			Piece piece = (Piece)target;
			piece._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);
			piece.Id = _id;
			piece.DatabaseId = _databaseId;
			piece.HasChildChanged = base.HasChildChanged;
			piece.TimeStamp = base.TimeStamp;
			piece.Name = _name;
			piece.Description = _description;
			piece.Quantity = _quantity;
			piece.ItemImage = _itemImage;
			piece.Width = _width;
			piece.Grade = _grade;
			piece.Species = _species;
			piece.Length = _length;
			piece.StockWidth = _stockWidth;
			piece.ActualWidth = _actualWidth;
			piece.StockThickness = _stockThickness;
			piece.Depth = _depth;
			piece.ActualThickness = _actualThickness;
			piece.ActualMeasurement = _actualMeasurement;
			piece.ItemsId = _itemsId;
			piece.ItemsDbId = _itemsDbId;
			piece.PieceType = _pieceType;
			piece.PlateType = _plateType;
			piece.StockLength = _stockLength;
			piece.UnitCost = _unitCost;
			piece.TotalCost = _totalCost;
			// The key and its two ids have no setters, so they are copied as fields before
			// Material is assigned.
			piece._materialKey = _materialKey;
			piece._materialId = _materialId;
			piece._matCatId = _matCatId;
			piece.Usage = _usage;
			piece.Cost = _cost;
			piece.ParentPiecesID = _parentPiecesID;
			piece.ParentPiecesDbID = _parentPiecesDbID;
			piece.ComponentMemberId = _componentMemberId;
			piece.ComponentMemberDbId = _componentMemberDbId;
			piece.ComponentMember = _componentMember;
			piece.BasedUnitsType = _basedUnitsType;
			piece.MaterialCategoriesID = _materialCategoriesID;
			piece.IsRebuild = _isRebuild;
			piece.PlyCount = _plyCount;
			// The target receives the same collection instance, not a copy. ResolveDependencies is
			// where a copy gets its own formula objects.
			piece.AssociatedFormulas = _associatedFormulas;
			piece.IsRoundedToStockLength = _isRoundedToStockLength;
			piece.IsAlternateLengthCosting = _isAlternateLengthCosting;
			piece.IsSpecialOrder = _isSpecialOrder;
			piece.ActualVolume = _actualVolume;
			piece.NominalVolume = _nominalVolume;
			piece.Weight = _weight;
			// This runs after the key fields are copied. If the source has a product, the setter
			// recomputes the key and ids from it. If the source has none and the target has none
			// either, the setter does nothing and the copied key stays.
			piece.Material = _materialProduct;
			piece.ModelEntityPieceId = _modelEntityPieceId;
			piece.NonComponentMember = _nonComponentMember;
			// Notifications are re-enabled only here, so a throw partway through would leave the
			// target muted.
			piece._ignoreChangeNotifications = false;
			return true;
		}

		/// <summary>
		/// Drops notifications while a copy is being filled. Every other path goes to the base
		/// implementation.
		/// </summary>
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			if (!_ignoreChangeNotifications)
			{
				base.OnPropertyChanged(propertyName);
			}
		}

		/// <summary>
		/// Uses exact equality on a subset of fields. It does not compare Id, the stock dimensions,
		/// StockLength, costs, Usage, BasedUnitsType or ComponentMemberId. modifiedPiece must be
		/// non-null. ItemImage is compared with object ==. The MaterialKey comparison forces the
		/// lazy key build on both pieces.
		/// </summary>
		public bool IsSimilar(Piece modifiedPiece)
		{
			if (_name == modifiedPiece._name && _description == modifiedPiece._description && _quantity == modifiedPiece._quantity && _itemImage == modifiedPiece._itemImage && _width == modifiedPiece._width && _grade == modifiedPiece._grade && _species == modifiedPiece._species && _length == modifiedPiece._length)
			{
				float? actualWidth = _actualWidth;
				float? actualWidth2 = modifiedPiece._actualWidth;
				// Nullable values count as equal when both are null, or when both have values and
				// the values match.
				if (actualWidth.GetValueOrDefault() == actualWidth2.GetValueOrDefault() && actualWidth.HasValue == actualWidth2.HasValue && _depth == modifiedPiece._depth)
				{
					actualWidth2 = _actualThickness;
					actualWidth = modifiedPiece._actualThickness;
					if (actualWidth2.GetValueOrDefault() == actualWidth.GetValueOrDefault() && actualWidth2.HasValue == actualWidth.HasValue && _itemsId == modifiedPiece._itemsId && _actualVolume == modifiedPiece._actualVolume && _nominalVolume == modifiedPiece._nominalVolume && _weight == modifiedPiece._weight)
					{
						long? componentMemberDbId = _componentMemberDbId;
						long? componentMemberDbId2 = modifiedPiece._componentMemberDbId;
						if (componentMemberDbId.GetValueOrDefault() == componentMemberDbId2.GetValueOrDefault() && componentMemberDbId.HasValue == componentMemberDbId2.HasValue && _isRebuild == modifiedPiece._isRebuild && _pieceType == modifiedPiece._pieceType && _isRoundedToStockLength == modifiedPiece._isRoundedToStockLength && _isAlternateLengthCosting == modifiedPiece._isAlternateLengthCosting && _actualMeasurement == modifiedPiece._actualMeasurement && MaterialKey == modifiedPiece.MaterialKey)
						{
							Guid? parentPiecesID = _parentPiecesID;
							Guid? parentPiecesID2 = modifiedPiece._parentPiecesID;
							// Two null parent ids count as equal. A null on one side only, or two
							// different values, fails the check.
							if (!(parentPiecesID.HasValue != parentPiecesID2.HasValue || (parentPiecesID.HasValue && parentPiecesID.GetValueOrDefault() != parentPiecesID2.GetValueOrDefault())))
							{
								parentPiecesID2 = _materialCategoriesID;
								parentPiecesID = modifiedPiece._materialCategoriesID;
								if (!(parentPiecesID2.HasValue != parentPiecesID.HasValue || (parentPiecesID2.HasValue && parentPiecesID2.GetValueOrDefault() != parentPiecesID.GetValueOrDefault())))
								{
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true when target differs from this piece. It returns true if the base check
		/// reports a change or if target is not a Piece. Numeric fields are compared with
		/// PrecisionHelper tolerances chosen per property type, and the decimal costs use a
		/// tolerance argument of 4.
		/// </summary>
		protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
		{
			if (base.CheckIfHasChanges(context, target).GetValueOrDefault())
			{
				return true;
			}
			if (target is Piece piece)
			{
				// This flag becomes true only when every scalar, id and key comparison in the
				// nested checks passes.
				bool unchanged = false;
				// Unlike IsSimilar, this check includes Id, the stock dimensions, StockLength,
				// UnitCost, TotalCost, Cost and Usage.
				if (_id == target.Id && _name == piece._name && _description == piece._description && PrecisionHelper.IsWithinTolerance(_quantity, piece._quantity, PrecisionHelper.PropertyType.SpecialQuantity) && _itemImage == piece._itemImage && PrecisionHelper.IsWithinTolerance(_width, piece._width, PrecisionHelper.PropertyType.Regular) && _grade == piece._grade && _species == piece._species && PrecisionHelper.IsWithinTolerance(_length, piece._length, PrecisionHelper.PropertyType.Regular) && PrecisionHelper.IsWithinTolerance(_stockWidth, piece._stockWidth, PrecisionHelper.PropertyType.Regular) && PrecisionHelper.IsWithinTolerance(_actualWidth, piece._actualWidth, PrecisionHelper.PropertyType.Regular) && PrecisionHelper.IsWithinTolerance(_stockThickness, piece._stockThickness, PrecisionHelper.PropertyType.Regular) && PrecisionHelper.IsWithinTolerance(_depth, piece._depth, PrecisionHelper.PropertyType.Regular) && PrecisionHelper.IsWithinTolerance(_actualThickness, piece._actualThickness, PrecisionHelper.PropertyType.Regular) && _itemsId == piece._itemsId && PrecisionHelper.IsWithinTolerance(_stockLength, piece._stockLength, PrecisionHelper.PropertyType.Regular) && PrecisionHelper.IsWithinTolerance(_actualVolume, piece._actualVolume, PrecisionHelper.PropertyType.Volume) && PrecisionHelper.IsWithinTolerance(_nominalVolume, piece._nominalVolume, PrecisionHelper.PropertyType.Volume) && PrecisionHelper.IsWithinTolerance(_weight, piece._weight, PrecisionHelper.PropertyType.Regular) && PrecisionHelper.IsWithinTolerance(_unitCost, piece._unitCost, 4) && PrecisionHelper.IsWithinTolerance(_totalCost, piece._totalCost, 4) && _usage == piece._usage && PrecisionHelper.IsWithinTolerance(_cost, piece._cost, 4))
				{
					long? componentMemberDbId = _componentMemberDbId;
					long? componentMemberDbId2 = piece._componentMemberDbId;
					if (componentMemberDbId.GetValueOrDefault() == componentMemberDbId2.GetValueOrDefault() && componentMemberDbId.HasValue == componentMemberDbId2.HasValue)
					{
						Guid? componentMemberId = _componentMemberId;
						Guid? componentMemberId2 = piece._componentMemberId;
						// Both the Guid and the database id of the component member must match,
						// with nulls handled as in the other nullable checks.
						if (!(componentMemberId.HasValue != componentMemberId2.HasValue || (componentMemberId.HasValue && componentMemberId.GetValueOrDefault() != componentMemberId2.GetValueOrDefault())) && _isRebuild == piece._isRebuild && _pieceType == piece._pieceType && _isRoundedToStockLength == piece._isRoundedToStockLength && _isAlternateLengthCosting == piece._isAlternateLengthCosting && _basedUnitsType == piece._basedUnitsType && PrecisionHelper.IsWithinTolerance(_actualMeasurement, piece._actualMeasurement, PrecisionHelper.PropertyType.Regular) && MaterialKey == piece.MaterialKey)
						{
							componentMemberId2 = _parentPiecesID;
							componentMemberId = piece._parentPiecesID;
							if (!(componentMemberId2.HasValue != componentMemberId.HasValue || (componentMemberId2.HasValue && componentMemberId2.GetValueOrDefault() != componentMemberId.GetValueOrDefault())) && _basedUnitsType == piece._basedUnitsType)
							{
								componentMemberId = _materialCategoriesID;
								componentMemberId2 = piece._materialCategoriesID;
								if (!(componentMemberId.HasValue != componentMemberId2.HasValue || (componentMemberId.HasValue && componentMemberId.GetValueOrDefault() != componentMemberId2.GetValueOrDefault())))
								{
									unchanged = true;
								}
							}
						}
					}
				}
				// A scalar difference is reported at once, without looking at the formulas.
				if (!unchanged)
				{
					return true;
				}
				// Only deep detection compares the formula collections. A shallow check treats
				// matching scalars as no change.
				if (context.ChangeDetectionMethod == ChangeDetectionMethod.Deep)
				{
					return ChangedEntityHelper.HasChanges(context, _associatedFormulas, piece._associatedFormulas);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Collects the base child changes plus the changes in the formula collection, keyed by the
		/// field name. A target that is not a Piece yields an empty collection.
		/// </summary>
		protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
		{
			LinkedCollection<ChangedEntity> linkedCollection;
			if (TryCastToEntityType<Piece>(other, out var entityType))
			{
				linkedCollection = base.GetChangesFromChildren(context, other) ?? new LinkedCollection<ChangedEntity>();
				AddChildChanges(linkedCollection, context, "_associatedFormulas", _associatedFormulas, entityType?._associatedFormulas);
			}
			else
			{
				linkedCollection = new LinkedCollection<ChangedEntity>();
			}
			return linkedCollection;
		}

		/// <summary>
		/// Prepares a fresh copy. idDictionary maps original ids to copied ids and is shared across
		/// the entities being copied.
		/// </summary>
		protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
		{
			Piece piece = (Piece)copy;
			base.ResolveDependencies(copy, idDictionary);
			// Each formula is copied through GetCopy with the same dictionary, so the copy no
			// longer shares formula objects with the original.
			piece._associatedFormulas = new EntityCollection<AssociatedFormula>(_associatedFormulas.Select((AssociatedFormula af) => (AssociatedFormula)af.GetCopy(idDictionary)).ToArray());
			// ItemsId is remapped only when the item was copied. Otherwise the copy keeps pointing
			// at the original item.
			if (idDictionary.ContainsKey(_itemsId))
			{
				piece.ItemsId = idDictionary[_itemsId];
			}
			if (_componentMemberId.HasValue)
			{
				if (idDictionary.ContainsKey(_componentMemberId.Value))
				{
					piece.ComponentMemberId = idDictionary[_componentMemberId.Value];
				}
				else
				{
					piece.ComponentMemberId = Guid.NewGuid();
					idDictionary.Add(_componentMemberId.Value, piece._componentMemberId.Value);
				}
			}
			if (_parentPiecesID.HasValue)
			{
				// The parent piece must already be in the dictionary, so parents are resolved
				// before their children. A missing key throws KeyNotFoundException.
				piece.ParentPiecesID = idDictionary[_parentPiecesID.Value];
			}
			// Database ids are cleared so that the copy counts as not yet stored.
			piece.ItemsDbId = 0L;
			piece.ParentPiecesDbID = null;
			piece.ComponentMemberDbId = null;
		}
	}
}
