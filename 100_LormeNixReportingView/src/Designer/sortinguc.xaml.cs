/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.ComponentModel;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Designer
{
	public partial class SortingUC : UserControl
	{
		public SortingUC()
		{
			InitializeComponent();
		}
	}
}
