/*
 * A ribbon tab whose constructor only loads the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

using ActiproSoftware.Windows.Controls.Editors;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace LormeNix.Reporting.View.Viewer
{
	public partial class ViewerActivePreviewTab : Tab
	{
		public ViewerActivePreviewTab()
		{
			InitializeComponent();
		}
	}
}
