using System;
using System.Globalization;
using System.Xml;

namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// CostLength is the storage class for all of the lumber costs from
	/// your plant to dealer partners.
	/// Its purpose is to gather lumber pricing data for transmission to the
	/// price depot.
	/// </summary>
	/// <remarks>
	/// This structure is directly mirrored for serialization purposes.
	/// </remarks>
	public class CostLength
	{
		/// <summary>Empty Constructor for the CostLength structure.</summary>
		public CostLength()
		{
		}

		/// <summary>
		/// Cost is a public property that stores the cost of this material
		/// at the given length (below).
		/// </summary>
		public float Cost
		{
			get { return this.cost; }
			set	{ this.cost = value; }
		}

		/// <summary>
		/// Price is a non-mirrored public property that stores the price of this material
		/// at the given length (below).
		/// </summary>
		public float Price
		{
			get { return this._price; }
			set	{ this._price = value; }
		}

		/// <summary>
		/// Length is a public property that stores the length of this material.
		/// </summary>
		public float Length
		{
			get { return this.length; }
			set	{ this.length = value; }
		}

		/// <summary>
		/// Type is a public property that stores the Type used for this value.
		/// </summary>
		/// <remarks>
		/// The readme.txt contained on each release states that Type can only be
		/// 1.
		/// </remarks>
		public int Type
		{
			get { return this.type; }
			set	{ this.type = value; }
		}

		/// <summary>
		/// Costper is a public property storing the units of costper.
		/// </summary>
		/// <remarks>
		/// The readme.txt states:
		///	0: Calculate bdft based on inch_length * ft_width * ft_depth
		///	(Sheeting only)
		///	1: Calculate bdft based on ft_length * ft_width * ft_depth
		///	2: Cost per item (no measurements)
		/// </remarks>
		public int Costper
		{
			get { return this.costper; }
			set	{ this.costper = value; }
		}

		/// <summary>
		/// Stocked is a public property that stores, when true, that this
		/// length is always stocked anywhere we ship.
		/// </summary>
		public int Stocked
		{
			get { return this.stocked; }
			set	{ this.stocked = value; }
		}

		/// <summary>
		/// Usage is a public property stored false if no lumber was ordered of
		/// this cost data in the last two months.
		/// </summary>
		public int Usage
		{
			get { return this.usage; }
			set	{ this.usage = value; }
		}

		/// <summary>
		/// OriginalCost is a public property stored true if no other dealer
		/// partners have reported lumber cost data for this material at this
		/// length.
		/// </summary>
		/// <remarks>OriginalCost is a non-mirrored member variable.</remarks>
		public float OriginalCost
		{
			get { return this.originalCost; }
			set	{ this.originalCost = value; }
		}

		#region Private Member Variables

		/// <summary>
		/// CostGroupArray.Write keeps a material only if at least one of its CostLength entries has
		/// a Cost above zero.
		/// </summary>
		private float cost;
		private float _price;
		private float length;
		private int type;
		private int costper;
		/// <summary>
		/// Stocked and Usage are ints even though they are described as true/false, and they are
		/// written as their numbers.
		/// </summary>
		private int stocked;
		private int usage;
		private float originalCost;

		#endregion // Private Member Variables

		#region Private Utility Functions

		/// <summary>
		/// Returns an xmlDoc Element containing the information stored within
		/// this CostLength structure.
		/// </summary>
		public XmlElement GetCostLengthElement(XmlDocument xmlDoc)
		{
			// Produces, for example, <Cost length="96" type="1" costper="1" stocked="1"
			// usage="0">3.5</Cost>. Price and OriginalCost are never written. The float values are
			// formatted with the invariant culture.
			XmlElement temp = xmlDoc.CreateElement("Cost");
			// Create strings to clarify XmlText
			string tempCost = this.cost.ToString(CultureInfo.InvariantCulture);
			string tempLength = this.length.ToString(CultureInfo.InvariantCulture);
			string tempType = this.type.ToString();
			string tempCostper = this.costper.ToString();
			string tempStocked = this.stocked.ToString();
			string tempUsage = this.usage.ToString();
			// Create a string of the value because the parameter of the
			// XmlText is a string
			XmlText temp2 = xmlDoc.CreateTextNode(tempCost);
			temp.SetAttribute("length", tempLength);
			temp.SetAttribute("type", tempType);
			temp.SetAttribute("costper", tempCostper);
			temp.SetAttribute("stocked", tempStocked);
			temp.SetAttribute("usage", tempUsage);
			temp.AppendChild(temp2);
			return (temp);
		}

		#endregion // Private Utility Functions

	} // End CostLength Class
}
