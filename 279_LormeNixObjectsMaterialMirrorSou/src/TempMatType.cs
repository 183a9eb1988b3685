using System.Collections;

namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// A TempMatType contains lumber types collected by type of material:
	/// 1:General, 2:Sheeting, 3:Teview, 4:Woodfast, 5:JoistGir, 6:Unknown,
	/// 7:XJoist, 8:PerfectJoist, 9:SteelJoist, 10: Common, 11:ClayTile, 12:OpenWeb,
	/// 13:IBeam, 14:IJoist, 15:Planked, 16:Prebridged, 17:Nailbase, 18:NailReinf,
	/// 19:Hanger, 20:CrossBridge, 21:FloorPlank and the extension to ArrayList to
	/// provide a TempMaterial data store.
	/// 
	/// This partial implementation is needed to leverage standard querying and
	/// ADO.NET calls, which return a DataSet.  The classes, MatCostSet,
	/// TempCostGroup, TempMaterial, and TempMatType form the object hierarchy
	/// needed for access to the lumber CostLengths and their relationship to
	/// CostGroup and the materials they Identify a price for.
	/// </summary>
	/// <remarks>
	/// This structure is not directly mirrored for serialization purposes.
	/// </remarks>
	public class TempMatType : System.Collections.ArrayList
	{
		/// <summary>
		/// -1 marks a type that has not been assigned yet. Materials is a separate list from this
		/// object's own ArrayList contents.
		/// </summary>
		private int materialType = -1;
		private string name = "";
		private ArrayList materials = new ArrayList();
		public TempMatType(){}

		public int MaterialType
		{
			get { return this.materialType; }
			set { this.materialType = value; }
		}
		public string Name
		{
			get { return this.name; }
			set	{ this.name = value; }
		}
		public ArrayList Materials
		{
			get { return this.materials; }
			set	{ this.materials = value; }
		}
	}
}
