using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message for Import Assembly Drawing File
	/// </summary>
	public class AssemblyDrawingFileImport : IPayloadData
	{
		#region Properties

		/// <summary>
		/// Assembly Drawing Files to import
		/// </summary>
		public List<AssemblyDrawingFileImportData> AssemblyDrawings;
		#endregion


	}
}
