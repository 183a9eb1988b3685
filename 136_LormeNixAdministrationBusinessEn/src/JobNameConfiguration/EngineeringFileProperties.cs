namespace LormeNix.Administration.BusinessEntities.JobNameConfiguration
{
	/// <summary>
	/// This class holds a set of properties from an engineering file.
	/// </summary>
	public class EngineeringFileProperties
	{
		/// <summary>
		/// The structure reference. This is the "S-Reference" on a Component (i.e. "F1" or "T1").
		/// </summary>
		public string StructureReference { get; set; }
		/// <summary>
		/// The transaction reference. This is the "F-String" on a Component (i.e. "T0209").
		/// </summary>
		public string TransactionReference { get; set; }
		/// <summary>
		/// The structure database Id.
		/// </summary>
		public long StructureDatabaseId { get; set; }
		/// <summary>
		/// The structure's GUID.
		/// </summary>
		public System.Guid StructureId { get; set; }
		/// <summary>
		/// The job name.
		/// </summary>
		public string JobName { get; set; }
		/// <summary>
		/// The job number.
		/// </summary>
		public string JobNumber { get; set; }
	}
}
