namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message for Requesting Assembly Stations
	/// </summary>
	public class AssemblyStationsRequest : IPayloadData
	{
		// Empty message.
	}
}
