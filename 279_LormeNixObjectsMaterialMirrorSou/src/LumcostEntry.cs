namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// The LumcostEntry class encaptulates an element in the MAT_LUM_Available
	/// query, which joins identifying information (MAT_LUM_ID and Length) with
	/// grouping information to associate cost on a per material per length per
	/// group basis.
	/// </summary>
	/// <remarks>
	/// This structure is not directly mirrored for serialization purposes.
	/// </remarks>
	public class LumcostEntry
	{
		/// <summary>Default empty constructor for the LumcostEntry.</summary>
		public LumcostEntry() {}

		/// <summary>
		/// Specific Constructor for the LumcostEntry
		/// </summary>
		public LumcostEntry(string id, string cGroup, float len)
		{
			// Length is in inches. LumcostEntryArrayList.Contains treats lengths within 0.01 as
			// equal.
			this.lumbID = id;
			this.costGroup = cGroup;
			this.length = len;
		}

		/// <summary>
		/// LumbID is a public property that stores the database primary key for
		/// the RDBMS Table MAT_LUM_T
		/// </summary>
		public string LumbID
		{
			get {return this.lumbID;}
			set	{this.lumbID = value;}
		}

		/// <summary>
		/// CostGroup is a public property that stores the pricing zone name that
		/// the brief header above is identifying.
		/// </summary>
		public string CostGroup
		{
			get {return this.costGroup;}
			set	{this.costGroup = value;}
		}

		/// <summary>
		/// Length is a public property that stores the length of the material
		/// in Material Serial Units - which we use as inches.
		/// </summary>
		public float Length
		{
			get {return this.length;}
			set	{this.length = value;}
		}

		#region Private Member Variables

		private string lumbID;
		private string costGroup;
		private float length;

		#endregion // Private Member Variables

	} // End LumcostEntry class
}
