using System.Xml;
using System.Collections;

namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// The CostGroupMaterialMap is a Hashtable that contains MDBID (string) as
	/// keys and CostGroup objects (System.Collections.ArrayList) as values.
	/// It extends the basic hashtable structure to provide a matType integer
	/// (i.e. 1 | 2 | 3 | 4 | 5 | 6 | 14 ) and also adds the corresponding
	/// material name for the material type Id.
	/// </summary>
	/// <remarks>
	/// This structure is directly mirrored for serialization purposes.
	/// </remarks>
	public class CostGroupMaterialMap : System.Collections.Hashtable
	{
		/// <summary>Empty Constructor for the CostGroupMaterialMap.</summary>
		public CostGroupMaterialMap()
		{
		}

		/// <summary>
		/// MatType is a public property that stores the integer designation of
		/// the material type that the values stored within this structure
		/// represent.
		/// </summary>
		public int MatType
		{
			get { return this.matType; }
			set	{ this.matType = value; }
		}

		/// <summary>
		/// Name is a public property that stores the name of the material type
		/// that the values stored within this structure represent.
		/// </summary>
		public string Name
		{
			get { return this.name; }
			set	{ this.name = value; }
		}

		/// <summary>
		/// IJoistMatType is a non-mirrored public property that determines if
		/// the material this CostGroupMaterialMap holds is the I-Joist material
		/// type.
		/// </summary>
		/// <remarks>
		/// We only want to supply lumber costs here so this property returns the
		/// result of a comparison between the class's production data and our
		/// harcoded value for the IJoist.
		/// </remarks>
		public bool IJoistMatType
		{
			// 14 is IJoist in the material type list in TempMatType. When this returns true,
			// CostGroupArray.Write leaves the whole map out of the price file.
			get { return (this.matType == 14); }
		}

		/// <returns> 
		/// The node we have created so we can append it to the xmlDoc later
		/// </returns>
		/// <summary>
		/// Returns an xmlDoc Element containing the information stored within
		/// this CostGroupMaterialMap.
		/// </summary>
		public XmlElement GetMaterialTypeElement(XmlDocument xmlDoc)
		{
			// Produces, for example, <MaterialType id="2">Sheeting</MaterialType>. Only the name
			// and the type number are written; the map's entries are written by the caller.
			XmlElement temp = xmlDoc.CreateElement("MaterialType");
			// Create a string of the value because the parameter of the
			// XmlText method indicates a string
			XmlText temp2 = xmlDoc.CreateTextNode(this.name);
			temp.SetAttribute("id", this.matType.ToString());
			temp.AppendChild(temp2);
			return (temp);
		}

		#region Private Member Variables

		private int matType;
		private string name;

		#endregion // Private Member Variables

	} // End CostGroupMaterialMap Class.
}
