using System.Collections;

namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// TempCostGroup encapsulates a CostLength object to indicate the CostGroup
	/// it belongs too.
	/// 
	/// This partial implementation is needed to leverage standard querying and
	/// ADO.NET calls, which return a DataSet.  The classes, MatCostSet,
	/// TempCostGroup, TempMaterial, and TempMatType form the object hierarchy
	/// needed for access to the lumber CostLengths and their relationship to
	/// CostGroup and the materials theyIdentify a price for.
	/// </summary>
	/// <remarks>
	/// This structure is not directly mirrored for serialization purposes.
	/// </remarks>
	public class TempCostGroup
	{
		/// <summary>
		/// -1 marks a group ID that has not been assigned yet. Costs starts as an empty list, never
		/// null, unless a caller assigns null.
		/// </summary>
		private int costGroupID = -1;
		private string costGroupName = "";
		ArrayList costs = new ArrayList();
		public TempCostGroup(){}

		public int CostGroupID
		{
			get {return this.costGroupID;}
			set {this.costGroupID = value;}
		}
		public string CostGroupName
		{
			get {return this.costGroupName;}
			set {this.costGroupName = value;}
		}
		public ArrayList Costs
		{
			get {return this.costs;}
			set {this.costs = value;}
		}

	}
}
