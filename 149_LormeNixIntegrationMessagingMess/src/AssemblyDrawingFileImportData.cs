namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Object to contain Assembly Drawings File Data
	/// </summary>
	public class AssemblyDrawingFileImportData
	{
		#region Properties

		/// <summary>
		/// Id of teh Management Item that should be on the file.
		/// </summary>
		public long ManagementItemId { get; set; }

		/// <summary>
		/// Name of the Assembly Drawing File
		/// </summary>
		public string FileName { get; set; }

		/// <summary>
		/// Assembly Drawing File(s) request
		/// </summary>
		public byte[] File { get; set; }

		#endregion
	}
}
