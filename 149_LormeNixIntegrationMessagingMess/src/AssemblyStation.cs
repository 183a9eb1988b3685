namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Assembly Station object to hold the name of the station.
	/// </summary>
	public class AssemblyStation
	{
		#region Properties

		/// <summary>
		/// Name of the station.
		/// </summary>
		public string Name { get; set; }

		#endregion
	}
}
