using System.Collections;

namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// CostGroup extends an ArrayList to contain CostLengthArray structures.
	/// Its purpose is to gather lumber pricing data for transmission to the
	/// price depot.
	/// </summary>
	/// <remarks>
	/// This structure is directly mirrored for serialization purposes.
	/// </remarks>
	public class CostGroup : System.Collections.ArrayList
	{
		/// <summary> Empty Constructor for the CostGroup structure.</summary>
		public CostGroup()
		{
		}

		/// <summary>
		/// MatDbID is a public property that stores the name of the material
		/// that this stored lumber pricing data is indicitive of.
		/// </summary>
		public string MatDbID
		{
			get { return this.matDbID; }
			set	{ this.matDbID = value; }
		}

		/// <summary>
		/// Starts as an empty string rather than null, so MatDbID can be read or concatenated
		/// before it is ever set. The list items themselves are the CostLengthArray objects that
		/// CostGroupArray.Write casts each entry to.
		/// </summary>
		private string matDbID = "";

	} // End CostGroup Class
}
