// Stand-in for WPF's SessionEndingCancelEventArgs and SessionEndingCancelEventHandler (Mono has no
// WPF): what Application.SessionEnding hands its handlers when Windows logs off or shuts down, so
// that the delivery service (part 097), which hooks that event to hold off shutdown, is created.
using System.ComponentModel;

namespace System.Windows
{
	public delegate void SessionEndingCancelEventHandler(object sender, SessionEndingCancelEventArgs e);

	/// <summary>A handler sets Cancel to ask that the session does not end yet.</summary>
	public class SessionEndingCancelEventArgs : CancelEventArgs
	{
		internal SessionEndingCancelEventArgs()
		{
		}
	}
}
