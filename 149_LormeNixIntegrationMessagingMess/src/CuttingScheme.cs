namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Cutting Scheme object to hold the name of the scheme.
	/// </summary>
	public class CuttingScheme
	{
		#region Properties

		/// <summary>
		/// Name of the scheme.
		/// </summary>
		public string Name { get; set; }

		#endregion
	}
}
