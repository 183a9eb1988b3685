// Stand-in for System.Windows.Controls.TabItem and System.Windows.Markup.IStyleConnector of WPF's
// PresentationFramework (Mono has no WPF): the types alone, so that the admin tabs that Management's
// lite list names by type (part 135's ManagementLiteHelper) load. No tab is shown under Mono.
namespace System.Windows.Controls
{
	public class TabItem
	{
	}

	// The controls that the logon window (part 146) holds in its fields: with IStyleConnector here its
	// type loads, and a reflecting factory (the DAC factories) reads its fields' types.
	public class RadioButton
	{
	}

	public class TextBlock
	{
	}

	public class TextBox
	{
	}

	public class Image
	{
	}

	public class PasswordBox
	{
	}

	public class Button
	{
	}

	public class StackPanel
	{
	}
}

namespace System.Windows.Markup
{
	public interface IStyleConnector
	{
		void Connect(int connectionId, object target);
	}
}
