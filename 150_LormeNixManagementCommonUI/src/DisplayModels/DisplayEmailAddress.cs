namespace LormeNix.Management.Common.UI.DisplayModels
{
	/// <summary>
	/// One address of an e-mail message's To or Cc line.
	/// </summary>
	public class DisplayEmailAddress
	{
		public string EmailAddress { get; }

		public DisplayEmailAddress(string emailAddress)
		{
			EmailAddress = emailAddress;
		}
	}
}
