using System.Runtime.Serialization;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
	/// <summary>
	/// This class holds inventory costing data against a material.
	/// </summary>
	[System.Serializable]
	public class InventoryCost : Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable
	{
		private string _name;
		private float _stockLength;
		private float _itemCost;
		private CostMethod _method;
		private bool _overLengthDefault;

		/// <summary>
		/// User friendly name of cost
		/// </summary>
		public string Name
		{
			get => _name;
		    set => _name = value;
		}

		/// <summary>
		/// Stock Length of material
		/// </summary>
		public float StockLength
		{
			get => _stockLength;
		    set => _stockLength = value;
		}

		/// <summary>
		/// Item cost of this material
		/// </summary>
		public float ItemCost
		{
			get => _itemCost;
		    set => _itemCost = value;
		}

		public CostMethod Method
		{
			get => _method;
		    set => _method = value;
		}

		public bool OverLengthDefault
		{
		    get => _overLengthDefault;
		    set => _overLengthDefault = value;
		}

		/// <summary>
		/// Intial constructor
		/// </summary>
		public InventoryCost()
		{
			// A new cost has an empty name and zero length and cost; Method keeps its enum
			// default.
			_name = "";
			_stockLength = 0.0f;
			_itemCost = 0.0f;
			_overLengthDefault = false;
		}

		public bool IsSame(InventoryCost cost)
		{
			// All fields, including Method, are compared.
			return (_name == cost._name &&
				_stockLength == cost._stockLength &&
				_itemCost == cost._itemCost &&
				_method == cost._method &&
				_overLengthDefault == cost._overLengthDefault
				);
		}

		#region Legacy Serialization

		private InventoryCost(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		#endregion
	}
}
