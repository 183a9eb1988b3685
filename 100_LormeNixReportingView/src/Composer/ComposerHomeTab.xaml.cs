using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace LormeNix.Reporting.View.Composer
{
	/// <summary>
	/// Interaction logic for ComposerHomeTab.xaml
	/// </summary>
	public partial class ComposerHomeTab : Tab
	{
		#region Constructors

		public ComposerHomeTab()
		{
			// Builds the ribbon groups and buttons declared in the XAML; the tab has no other
			// setup.
			InitializeComponent();
		}

		#endregion Constructors
	} // ComposerHomeTab
}// LormeNix.Reporting.View.Composer
