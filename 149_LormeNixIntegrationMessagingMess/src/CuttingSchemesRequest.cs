namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message for Requesting Cutting Schemes
	/// </summary>
	public class CuttingSchemesRequest : IPayloadData
	{
		// Empty message.
	}
}
