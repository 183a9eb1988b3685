using System;
using System.Collections;

namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// The CostGroupMap is a Hashtable that contains HomeID (string) as keys
	/// and IDS (int) as values.  It extends the basic hashtable structure to
	/// provide an AddNewID method that will produce a new IDS for the new key.
	/// </summary>
	/// <remarks>
	/// This structure is not directly mirrored.
	/// </remarks>
	public class CostGroupMap : System.Collections.Hashtable
	{
		/// <summary>Empty Constructor for the CostGroupMap structure.</summary>
		public CostGroupMap()
		{
		}

		/// <summary>
		/// AddNewID adds a new key value pair based on the database ID for this
		/// row, and addes this pair to the map.  It returns the integer that
		/// replaces the database ID for XML storage purposes.
		/// </summary>
		public int AddNewID(Guid costGroupID)
		{
			// The new ID is the entry count before the add, so the first key gets 0 and the second
			// gets 1. Add throws ArgumentException if costGroupID is already a key.
			int newIDS = this.Count;
			this.Add(costGroupID, newIDS);
			return (newIDS);
		}

	} // End CostGroupMap class.
}
