using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message for Importing Assembly Stations
	/// </summary>
	public class AssemblyStationsImport : IPayloadData
	{
		/// <summary>
		/// Collection of Assembly station names.
		/// </summary>
		public List<AssemblyStation> AssemblyStations { get; set; }
	}
}
