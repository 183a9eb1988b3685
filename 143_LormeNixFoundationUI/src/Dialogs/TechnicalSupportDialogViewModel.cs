namespace LormeNix.Foundation.UI.Dialogs
{
	/// <summary>
	/// View model of the technical support dialog that the About dialog opens.
	/// </summary>
	public class TechnicalSupportDialogViewModel
	{
		// The contact texts the caller sets per vertical before the dialog opens (part 020's
		// SetUpTechnicalSupportForVerticals); a vertical that sets none leaves them unset.
		/// <summary>The text above the contact details.</summary>
		public string IntroductoryContactText { get; set; }

		/// <summary>The support hours.</summary>
		public string HoursOfOperation { get; set; }

		/// <summary>The first support region's name, phone, fax and e-mail.</summary>
		public string SupportRegion1RegionName { get; set; }

		public string SupportRegion1PhoneNumber { get; set; }

		public string SupportRegion1FaxNumber { get; set; }

		public string SupportRegion1Email { get; set; }

		/// <summary>The second support region (the supplier layout shows two).</summary>
		public string SupportRegion2RegionName { get; set; }

		public string SupportRegion2PhoneNumber { get; set; }

		public string SupportRegion2Email { get; set; }

		/// <summary>The website's heading and the address shown under it.</summary>
		public string WebsiteHeaderText { get; set; }

		public string WebsiteDisplayText { get; set; }

		/// <summary>The software support line.</summary>
		public string SoftwareSupportDisplayText { get; set; }

		/// <summary>The postal address.</summary>
		public string MailingAddress { get; set; }

		/// <summary>Whether the vertical's logo is shown beside the contact details, its margin and its
		/// width and height.</summary>
		public bool IsImageVisible { get; set; }

		public System.Windows.Thickness ImageMargin { get; set; }

		public double ImageWidthHeight { get; set; }
	}
}
