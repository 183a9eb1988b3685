namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message for Operation Ready to register with Suite.
	/// </summary>
	public class SuiteAcknowledgementRequest
	{
		#region Properties

		/// <summary>
		/// Name of queue to receive a reply on.
		/// </summary>
		public string ResponseQueue { get; set; }

		#endregion
	}
}
