using System.Windows.Controls;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for DocumentSummaryUC.xaml
	/// </summary>
	public partial class DocumentSummaryUC : UserControl
	{
		/// <summary>
		/// A panel of report items with page arrange and delete buttons; all behaviour comes from
		/// its markup bindings.
		/// </summary>
		public DocumentSummaryUC()
		{
			InitializeComponent();
		}
	}
}
