namespace LormeNix.Defaults
{
	/// <summary>
	/// Risk category
	/// </summary>
	public enum ImportanceFactor
	{
		/// <summary>Farm Buildings</summary>
		Farm_Buildings = 0,
		///<summary>General Construction</summary>
		General_Construction = 1,
		///<summary>Assembly Halls</summary>
		Assembly_Halls = 2,
		///<summary>Essential Facilities</summary>
		Essential_Facilities = 3,
		// Read by the truss defaults (part 276) under these names.
		IF_I_IV,
	}
}
