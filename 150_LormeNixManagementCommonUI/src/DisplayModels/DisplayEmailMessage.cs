using System.Collections.Generic;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	/// <summary>
	/// A message of an e-mail thread, with the recipients a reply starts from.
	/// </summary>
	public class DisplayEmailMessage
	{
		public IReadOnlyList<DisplayEmailAddress> ToRecipients { get; }
		public IReadOnlyList<DisplayEmailAddress> CcRecipients { get; }

		public DisplayEmailMessage(IReadOnlyList<DisplayEmailAddress> toRecipients, IReadOnlyList<DisplayEmailAddress> ccRecipients)
		{
			ToRecipients = toRecipients;
			CcRecipients = ccRecipients;
		}

		/// <summary>The message's id (the id the e-mail service marks read).</summary>
		public System.Guid Id { get; set; }

		/// <summary>Whether the user has read the message.</summary>
		public bool IsRead { get; set; }
	}
}
