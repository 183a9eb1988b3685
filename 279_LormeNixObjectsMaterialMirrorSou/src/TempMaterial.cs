using System.Collections;

namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// TempMaterial encapsulates two objects, a string to identify a Material,
	/// such as a specific lumber used by Wood Products, such as
	/// 2x4, 2x6, 2x8, 3-5/8, 5-3/8, 7-1/4, 9-1/4, 11-7/8, 14. and a ArrayList
	/// object to contain CostGroups for each material (as identified by the
	/// containing object).
	/// 
	/// This partial implementation is needed to leverage standard querying and
	/// ADO.NET calls, which return a DataSet.  The classes, MatCostSet,
	/// TempCostGroup, TempMaterial, and TempMatType form the object hierarchy
	/// needed for access to the lumber CostLengths and their relationship to
	/// CostGroup and the materials they IdentifY a price for.
	/// </summary>
	/// <remarks>
	/// This structure is not directly mirrored for serialization purposes.
	/// </remarks>
	public class TempMaterial
	{
		/// <summary>
		/// Starts as an empty ID with an empty CostGroupIDs list, so both can be used before they
		/// are set.
		/// </summary>
		private string materialID = "";
		private ArrayList costGroupIDs = new ArrayList();
		public TempMaterial(){}

		public string MaterialID
		{
			get { return this.materialID; }
			set { this.materialID = value; }
		}
		public ArrayList CostGroupIDs
		{
			get { return this.costGroupIDs; }
			set { this.costGroupIDs = value; }
		}
	}
}
