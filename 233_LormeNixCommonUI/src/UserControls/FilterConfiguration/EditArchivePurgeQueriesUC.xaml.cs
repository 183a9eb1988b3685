/*
 * Code-behind for the archive/purge query editor. After loading its XAML it attaches a
 * ChangeDetector to itself, and it exposes its DataContext as the typed view model.
 */
using LormeNix.Common.UI.Utility;
using LormeNix.Common.UI.ViewModel;
using System.Windows.Controls;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
	/// <summary>
	/// Interaction logic for EditArchivePurgeQueriesUC.xaml
	/// </summary>
	public partial class EditArchivePurgeQueriesUC : UserControl
	{
		public EditArchivePurgeQueriesUC()
		{
			InitializeComponent();
			new ChangeDetector().Initialize(this, false);
		}

		public EditArchivePurgeQueriesUCViewModel ViewModel
		{
			get { return DataContext as EditArchivePurgeQueriesUCViewModel; }
			// DataContext is assigned only when the value differs from the current one.
			set { if (DataContext != value) DataContext = value; }
		}

	}
}
