// Stand-in for WPF's System.Windows.MessageBox and its option enums (Mono has no WPF), so that code
// that may show one loads: the shared message queue's start-up warning (part 262). It shows the
// message through Windows Forms' message box, whose buttons, icons and results are numbered as WPF's.
namespace System.Windows
{
	public static class MessageBox
	{
		public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
		{
			return (MessageBoxResult)System.Windows.Forms.MessageBox.Show(messageBoxText, caption, (System.Windows.Forms.MessageBoxButtons)button, (System.Windows.Forms.MessageBoxIcon)icon);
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
