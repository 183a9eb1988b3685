using System.Collections.Generic;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	/// <summary>
	/// An e-mail thread of a job: its messages.
	/// </summary>
	public class DisplayEmailThread
	{
		public IReadOnlyList<DisplayEmailMessage> Messages { get; }

		public DisplayEmailThread(IReadOnlyList<DisplayEmailMessage> messages)
		{
			Messages = messages;
		}

		/// <summary>Whether any of the thread's messages is unread.</summary>
		public bool HasUnreadMessages => Messages != null && System.Linq.Enumerable.Any(Messages, m => !m.IsRead);
	}
}
