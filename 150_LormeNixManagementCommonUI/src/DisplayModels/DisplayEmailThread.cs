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
	}
}
