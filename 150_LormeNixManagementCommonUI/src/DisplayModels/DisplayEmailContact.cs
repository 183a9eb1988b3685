namespace LormeNix.Management.Common.UI.DisplayModels
{
	/// <summary>
	/// A contact that the contact search lists and adds to the To or Cc line by its address.
	/// </summary>
	public class DisplayEmailContact
	{
		public string DisplayName { get; set; }
		public string Alias { get; set; }
		public string EmailAddress { get; set; }
		public string CompanyName { get; set; }
		public string JobTitle { get; set; }
		public string Skills { get; set; }
	}
}
