using System.Xml;
using System.Collections;

namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// CostLengthArray extends an ArrayList to contain collections of
	/// CostLength structures - the costs for each length of lumber as identified
	/// by lumber id.
	/// </summary>
	/// <remarks>
	/// This structure is directly mirrored for serialization purposes.
	/// </remarks>
	public class CostLengthArray : System.Collections.ArrayList
	{
		/// <summary>Default empty constructor.</summary>
		public CostLengthArray()
		{
		}

		/// <summary>
		/// ID is a public property that stores the CostGroup the costs within
		/// this structure are organized under.
		/// </summary>
		public int ID
		{
			get { return this.id; }
			set	{ this.id = value; }
		}
					
		/// <summary>
		/// Name is a public property that stores the name of the CostGroup
		/// the costs within this structure are organized under.
		/// </summary>
		/// <remarks>
		/// Name is a non-mirrored member variable.
		/// </remarks>
		public string Name
		{
			get { return this.name; }
			set	{ this.name = value; }
		}

		private int id;
		private string name;

		/// <summary>
		/// Returns an xmlDoc Element containing the information stored within
		/// this CostLengthArray.
		/// </summary>
		public XmlElement GetCostGroupElement(XmlDocument xmlDoc)
		{
			// The Group element is returned with no children; CostGroupArray.Write appends the
			// Cost elements to it. Name is not written.
			XmlElement temp = xmlDoc.CreateElement("Group");
			temp.SetAttribute("id", this.id.ToString());
			return (temp);
		}

		/// <summary>
		/// SortByLength performs an insertion sort of all of the lengths stored
		/// within this collection.  Insertion sort is used because these 
		/// collections are almost always almost sorted.
		/// </summary>
		public void SortByLength()
		{
			// The sort is stable: the strict > comparison leaves equal lengths in their original
			// order. For example, 96, 120, 108 becomes 96, 108, 120: 120 shifts right and 108 goes
			// into index 1. Every item must be a CostLength.
			for (int i = 1; i < Count; i++)
			{
				int j;
				CostLength CL = (CostLength)this[i];
				float key = CL.Length;
				for (j = i; (j > 0) && (((CostLength)this[j-1]).Length > key); j--)
				{
					this[j] = this[j-1];
				}
				this[j] = CL;
			}
		}

	} // End CostLengthArray Class
}
