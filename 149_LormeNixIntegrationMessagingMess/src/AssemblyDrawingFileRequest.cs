using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message to Request Assembly Drawing File(s)
	/// </summary>
	public class AssemblyDrawingFileRequest : IPayloadData
	{
		#region Properties

		/// <summary>
		/// Collection of Assembly Item(s) requesting Assembly Drawing File(s)
		/// </summary>
		public List<AssemblyDrawingFileRequestData> RequestedDrawings { get; set; }
		#endregion
	}
}
