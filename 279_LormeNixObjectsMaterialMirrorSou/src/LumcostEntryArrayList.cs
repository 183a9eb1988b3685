using System;
using System.Collections;

namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// The LumcostEntryArrayList extends an ArrayList that stores objects of
	/// the type LumcostEntry.
	/// </summary>
	/// <remarks>
	/// This structure is not directly mirrored for serialization purposes.
	/// </remarks>
	public class LumcostEntryArrayList : System.Collections.ArrayList
	{
		/// <summary>
		/// Default empty constructor for the LumcostEntryArrayList.
		/// </summary>
		public LumcostEntryArrayList() {}

		/// <summary>
		/// Extended Method - Determines if this LumcostEntry has already been
		/// added to the LumcostEntryArrayList.
		/// </summary>
		public bool Contains(LumcostEntry lumcostEntry)
		{
			for (int i = 0; i < this.Count; i++)
			{
				LumcostEntry temp = (LumcostEntry)this[i];

				// String == compares by value. Lengths such as 96.000 and 96.005 count as the same
				// entry. This overload is chosen only when the argument is typed LumcostEntry; an
				// object-typed argument calls the reference-based ArrayList.Contains.
				if ( (temp.LumbID == lumcostEntry.LumbID) &&
						(temp.CostGroup == lumcostEntry.CostGroup) &&
						(this.NearEqual(temp.Length, lumcostEntry.Length, .01f)))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Performs a floating point comparison to within a given tolerance.
		/// </summary>
		public bool NearEqual(float value1, float value2, float tolerance)
		{
            // The tolerance is inclusive: a difference of exactly the tolerance counts as equal.
            return System.Math.Abs(value1 - value2) <= tolerance;
		}
	} // End LumcostEntry class
}
