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
	}
}
