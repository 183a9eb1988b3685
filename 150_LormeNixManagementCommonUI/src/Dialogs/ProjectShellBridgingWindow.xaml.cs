namespace LormeNix.Management.Common.UI.Dialogs
{
	/// <summary>
	/// Interaction logic for ProjectShellBridgingWindow.xaml
	/// </summary>
	public partial class ProjectShellBridgingWindow
	{
		public ProjectShellBridgingWindow()
		{
			// InitializeComponent builds the window from its XAML.
			InitializeComponent();
		}
	}
}
