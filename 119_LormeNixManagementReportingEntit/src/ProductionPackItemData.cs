/*
 * Describes one item line within a production pack. Its own id goes to the IntData base, while
 * itemsId, the optional groupId and the group and item references tie it to an item and a group.
 * It also carries quantity, quantity built, product category, length and height as floats, and
 * span, thickness, ply, overhang, stub and cantilever dimensions as doubles. A wall type and a
 * reference-field dictionary complete it. Every property has a setter, so any value may change
 * after construction.
 */
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.Entities
{
	public class ProductionPackItemData : IntData
	{
		#region Private Variables
		private long _itemsId;
		/// <summary>
		/// A null group id is stored and returned as is.
		/// </summary>
		private long? _groupId;
		private int _quantity;
		private int _quantityBuilt;
		private string _groupReference;
		private string _itemReference;
		private ProductCategoryEnum _productType;
		/// <summary>
		/// Kept as float to match the lengthDim and heightDim parameters, while the other
		/// dimensions are double.
		/// </summary>
		private float _length;
		private float _height;
		private double _spanDim;
		private double _thicknessDim;
		private double _ply;
		private double _leftTopChordOverhangDim;
		private double _rightTopChordOverhangDim;
		private double _leftStubDim;
		private double _rightStubDim;
		private double _leftCantileverDim;
		private double _rightCantileverDim;
		private string _wallType;
		private Dictionary<string, object> _referenceFields;
		#endregion Private Variables

		#region Constructors
		/// <summary>
		/// The parameter order differs from the field order. groupReference comes before
		/// itemReference and quantityBuilt follows productType, so positional arguments must follow
		/// this signature.
		/// </summary>
		public ProductionPackItemData(long id, long itemsId, long? groupId, int quantity, string groupReference, string itemReference, 
			ProductCategoryEnum productType, int quantityBuilt, float lengthDim, float heightDim, double spanDim, double thicknessDim, double ply,
			double leftTopChordOverhangDim, double rightTopChordOverhangDim, double leftStubDim, double rightStubDim, double leftCantileverDim, 
			double rightCantileverDim, string wallType)
		: base (id)
		{
			_itemsId = itemsId;
			_groupId = groupId;
			_quantity = quantity;
			_itemReference = itemReference;
			_groupReference = groupReference;
			_productType = productType;
			_quantityBuilt = quantityBuilt;
			_length = lengthDim;
			_height = heightDim;
			_spanDim = spanDim;
			_thicknessDim = thicknessDim;
			_ply = ply;
			_leftTopChordOverhangDim = leftTopChordOverhangDim;
			_rightTopChordOverhangDim = rightTopChordOverhangDim;
			_leftStubDim = leftStubDim;
			_rightStubDim = rightStubDim;
			_leftCantileverDim = leftCantileverDim;
			_rightCantileverDim = rightCantileverDim;
			_wallType = wallType;
			// Starts empty so entries can be added at once. The setter may replace it, including
			// with null.
			_referenceFields = new Dictionary<string, object>();
		}
		#endregion Constructors

		#region Public Properties
		public long ItemsId { get { return _itemsId; } set { _itemsId = value; } }
		public long? GroupId { get { return _groupId; } set { _groupId = value; } }
		/// <summary>
		/// Quantity and QuantityBuilt are stored separately with no check between them. For
		/// example, 5 and 7 are kept as given.
		/// </summary>
		public int Quantity { get { return _quantity; } set { _quantity = value; } }
		public int QuantityBuilt { get { return _quantityBuilt; } set { _quantityBuilt = value; } }
		public string GroupReference { get { return _groupReference; } set { _groupReference = value; } }
		public string ItemReference { get { return _itemReference; } set { _itemReference = value; } }
		public ProductCategoryEnum ProductType { get { return _productType; } set { _productType = value; } }
		/// <summary>
		/// LengthDim and HeightDim read the fields filled from the lengthDim and heightDim
		/// arguments.
		/// </summary>
		public float LengthDim { get { return _length; } set { _length = value; } }
		public float HeightDim { get { return _height; } set { _height = value; } }
		public double SpanDim { get { return _spanDim; } set { _spanDim = value;} }
		public double ThicknessDim { get { return _thicknessDim; } set { _thicknessDim = value;} }
		public double Ply { get { return _ply; } set { _ply = value; } }
		public double LeftTopChordOverhangDim { get { return _leftTopChordOverhangDim; } set { _leftTopChordOverhangDim = value; } }
		public double RightTopChordOverhangDim { get { return _rightTopChordOverhangDim; } set { _rightTopChordOverhangDim = value; } }
		public double LeftStubDim { get { return _leftStubDim; } set { _leftStubDim = value; } }
		public double RightStubDim { get { return _rightStubDim; } set { _rightStubDim = value; } }
		public double LeftCantileverDim { get { return _leftCantileverDim; } set { _leftCantileverDim = value; } }
		/// <summary>
		/// Exposes the rightCantileverDim constructor argument under this property name.
		/// </summary>
		public double RightCentileverDim { get { return _rightCantileverDim; } set { _rightCantileverDim = value; } }
		public string WallType { get { return _wallType; } set { _wallType = value; } }
		public Dictionary<string, object> ReferenceFields
		{
			get { return _referenceFields; }
			set { _referenceFields = value; }
		}
		#endregion Public Properties
	}
}
