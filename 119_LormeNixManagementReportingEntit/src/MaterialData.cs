/*
 * Carries one material line of a piece for reporting. The long constructor fills identity,
 * quantity, naming, cost, length, category and flag values. Geometry, weights, grade, species,
 * area, volumes and the three field dictionaries are left at their defaults for later setters.
 * These values are exposed through the IMaterialAndAncillaryItemCommonData and IPartCodes members
 * plus a few extra identifiers. No property computes anything: values come in through the
 * constructor or setters and go out unchanged.
 */
using System;
using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Management.Reporting.Entities.Interfaces;

namespace LormeNix.Management.Reporting.Entities
{
	/// <summary>
	/// The id given to either constructor goes to the IntData base; this class keeps no id field of
	/// its own.
	/// </summary>
	public class MaterialData : IntData, IMaterialAndAncillaryItemCommonData, IPartCodes
	{
		#region Private Variables
		private Guid _materialId;
		private long _itemId;
		private long? _setId;
		private long _structureId;
		private float _quantity;
		private string _name;
		private string _alias;
		private string _description;
		private string _usage;
		private float _costLength;
		/// <summary>
		/// Area and nominal volume are not set by either constructor, so they stay 0 until a setter
		/// runs.
		/// </summary>
		private float _area;
		private float _nominalVolume;
		private string _costPer;
		private float _unitCost;
		private float _cost;
		/// <summary>
		/// Plate type, width, depth and both weights are likewise outside the constructor, as are
		/// grade, size and species below.
		/// </summary>
		private string _plateType;
		private float _width;
		private float _depth;
		private float _weight;
		private float _weightActual;
		private float _actualLength;
		private string _materialCategory;
		private string _product;
		private string _grade;
		private string _size;
		private string _species;
		private Guid? _facilitiesId;
		private long? _aggregateSetsID;
		/// <summary>
		/// No constructor creates this dictionary or the other two. Each is null until it is
		/// assigned through its setter, so readers must check for null.
		/// </summary>
		private Dictionary<string, object> _partCodeFields;
		private float _actualVolume;
		private int _sortOrder;
		private string _speciesShortName;
		private Guid _subcomponentId;
		private MaterialClassType _materialType;
		private float _density;
		private string _condition;
		private ItemAndPieceType _itemType;
		private Dictionary<string, object> _componentPieceGeometryDetailFields;
		private Dictionary<string,object> _consolidationFields;
		private float? _actualWidth;
		private float _sheetQuantity;
		private long _transactionId;
		private bool _isFactoryFitted;
		private bool _isRoundToStockLength;
		private string _materialGroupName;
		#endregion Private Variables

		#region Constructors
		/// <summary>
		/// Sets only the base id. Read-only properties such as Usage, Cost, SubcomponentId and
		/// TransactionId then keep their defaults (null, 0, Guid.Empty or false) for the object's
		/// lifetime, because only the long constructor writes those fields.
		/// </summary>
		public MaterialData ( long Id )
		: base ( Id )
		{
		}

		/// <summary>
		/// pieceId goes to the base, and costLength becomes what StockLength returns. Facility,
		/// aggregate set, condition, item type, sheet quantity and group name are not touched here.
		/// </summary>
		public MaterialData(long pieceId, Guid materialId, long itemId, long? setId, long structureId, float quantity, string name, string alias,
            string description, string usage, float costLength, string costPer, float unitCost, float cost,
			float actualLength, string materialCategory, string product, int sortOrder, Guid subcomponentId, 
			float density, MaterialClassType materialType, float? actualWidth, long transactionId, bool isFactoryFitted, bool isRoundToStockLength)
			: base(pieceId)
		{
			_materialId = materialId;
			_itemId = itemId;
			_setId = setId;
			_structureId = structureId;
			_quantity = quantity;
			_name = name;
			_alias = alias;
			_description = description;
			_usage = usage;
			_costLength = costLength;
			_costPer = costPer;
			_unitCost = unitCost;
			_cost = cost;
			_actualLength = actualLength;
			_materialCategory = materialCategory;
			_product = product;
			_sortOrder = sortOrder;
			_subcomponentId = subcomponentId;
			_density = density;
			_materialType = materialType;
			_actualWidth = actualWidth;
			_transactionId = transactionId;
			_isFactoryFitted = isFactoryFitted;
			_isRoundToStockLength = isRoundToStockLength;
		}
		#endregion Constructors

		#region Public Properties
		/// <summary>
		/// Reads and writes the same field that the costLength constructor argument fills. There is
		/// no separate stock length field.
		/// </summary>
		public float StockLength
		{
			get
			{
				return _costLength;
			}
			set
			{
				_costLength = value;
			}
		}

		/// <summary>
		/// Has no setter, like SetId, StructureId, Description, CostPer, UnitCost and Cost below,
		/// so only the long constructor can give it a value.
		/// </summary>
		public string Usage { get { return _usage; } }

		public Guid MaterialId
		{
			get { return _materialId; }
			set { _materialId = value; }
		}
		
		public Guid? FacilitiesId
		{
			get { return _facilitiesId; }
			set { _facilitiesId = value; }
		}

		public long? AggregateSetsID
		{
			get { return _aggregateSetsID; }
			set { _aggregateSetsID = value; }
		}

        public Dictionary<string, object> PartCodeFields
		{
			get { return _partCodeFields; }
			set { _partCodeFields = value; }
        }

        public Dictionary<string, object> ConsolidationFields
        {
            get { return _consolidationFields; }
            set { _consolidationFields = value; }
        }

        #region IMaterialAndAncillaryItemCommonData
		public long ItemId { get { return _itemId; } set { _itemId = value; } }
		public long? SetId { get { return _setId; } }
		public long StructureId { get { return _structureId; } }
		public float Quantity { get { return _quantity; } set { _quantity = value; } }
		public string Name { get { return _name; } set { _name = value; } }
		public string Alias { get { return _alias; } set { _alias = value; } }
		public string Description { get { return _description; } }
		public float Area { get { return _area; } set { _area = value; } }
		public float NominalVolume { get { return _nominalVolume; } set { _nominalVolume = value; } }
		public float ActualVolume { get { return _actualVolume; } set { _actualVolume = value; } }
		public string CostPer { get { return _costPer; } }
		public float UnitCost { get { return _unitCost; } }
		/// <summary>
		/// Cost is stored as passed, not derived. For example, with Quantity 2, UnitCost 5 and Cost
		/// 10, setting Quantity to 3 leaves Cost at 10.
		/// </summary>
		public float Cost { get { return _cost; } }
		#endregion IMaterialAndAncillaryItemCommonData

		#region IPartCodes
		public string PlateType { get { return _plateType; } set { _plateType = value; } }
		public float Width { get { return _width; } set { _width = value; } }
		public float Depth { get { return _depth; } set { _depth = value; } }
		public float Weight { get { return _weight; } set { _weight = value; } }
		/// <summary>
		/// ActualLength has its own field and constructor argument, separate from StockLength.
		/// </summary>
		public float ActualLength { get { return _actualLength; } set { _actualLength = value; } }
		public float WeightActual { get { return _weightActual; } set { _weightActual = value; } }
		public string MaterialCategory { get { return _materialCategory; } set { _materialCategory = value; } }
		public string Product { get { return _product; } set { _product = value; } }
		public string Condition { get { return _condition; } set { _condition = value; } }
		public string Grade { get { return _grade; } set { _grade = value; } }
		public string Size { get { return _size; } set { _size = value; } }
		public string Species { get { return _species; } set { _species = value; } }
		public int SortOrder { get { return _sortOrder; } set { _sortOrder = value; } }
		public string SpeciesShortName { get { return _speciesShortName; } set { _speciesShortName = value; } }
		public Guid SubcomponentId { get { return _subcomponentId; } }
		public float Density { get { return _density; } set { _density = value; } }
		public MaterialClassType MaterialType { get { return _materialType; } set { _materialType = value; } }
		public ItemAndPieceType ItemType { get { return _itemType; } set { _itemType = value; } }
		public Dictionary<string, object> ComponentPieceGeometryDetailFields { get { return _componentPieceGeometryDetailFields; } set { _componentPieceGeometryDetailFields = value; } }
		/// <summary>
		/// Unlike Width, this value may be null, and only the long constructor sets it. Width is a
		/// separate settable field that starts at 0.
		/// </summary>
		public float? ActualWidth { get { return _actualWidth; } }
		public float SheetQuantity { get { return _sheetQuantity; } set { _sheetQuantity = value; } }
		public long TransactionId
		{
			get { return _transactionId; }
		}
		public bool IsFactoryFitted
		{
			get {return _isFactoryFitted;}
		}
		public bool IsRoundToStockLength
		{
			get { return _isRoundToStockLength; }
			set { _isRoundToStockLength = value; }
		}
		public string MaterialGroupName
		{
			get
			{
				return _materialGroupName;
			}
			set
			{
				_materialGroupName = value;
			}
		}
		#endregion IPartCodes

		#endregion Public Properties
	}
}
