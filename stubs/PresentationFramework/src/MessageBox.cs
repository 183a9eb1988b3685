// Stand-in for WPF's System.Windows.MessageBox and its option enums (Mono has no WPF), so that code
// that may show one loads: the shared message queue's start-up warning (part 262). It shows the
// message through Windows Forms' message box, whose buttons, icons and results are numbered as WPF's.
// The Data Manager (part 002) shows a plain message with a caption, and a message with a default
// answer (which Windows Forms' message box has no place for: the user's answer is returned).
namespace System.Windows
{
	public static class MessageBox
	{
		public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
		{
			return (MessageBoxResult)System.Windows.Forms.MessageBox.Show(messageBoxText, caption, (System.Windows.Forms.MessageBoxButtons)button, (System.Windows.Forms.MessageBoxIcon)icon);
		}

		public static MessageBoxResult Show(string messageBoxText, string caption)
		{
			return (MessageBoxResult)System.Windows.Forms.MessageBox.Show(messageBoxText, caption);
		}

		public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
		{
			return Show(messageBoxText, caption, button, icon);
		}
	}

	public enum MessageBoxButton
	{
		OK = 0,
	}

	public enum MessageBoxImage
	{
		Exclamation = 48,
	}

	public enum MessageBoxResult
	{
		None = 0,
	}
}
