using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Object to contain Assembly ITem Data
	/// </summary>
	public class AssemblyDrawingFileRequestData
	{
		#region Properties

		/// <summary>
		/// Id of the ,anagement Item file is needed for
		/// </summary>
		public long ManagementItemId { get; set; }

		/// <summary>
		/// Names of the requested Assembly Drawing File(s)
		/// </summary>
		public List<string> FileNames { get; set; }

		/// <summary>
		/// Directory.
		/// </summary>
		public string DirectoryPath { get; set; }

		#endregion
	}
}
