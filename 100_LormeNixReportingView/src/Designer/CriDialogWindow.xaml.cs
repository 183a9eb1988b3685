/*
 * Code-behind for a dialog window. The constructor loads the XAML-defined content, then hands the
 * window to WindowHelper to make it a dialog. Beyond that constructor, this part of the class adds
 * nothing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Controls.WindowStates;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources.Properties;
using LormeNix.Reporting.Utilities;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for CriDialogWindow.xaml
	/// </summary>
	[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "A more complete implementation would have the unneeded _publishedModules disposed.")]
	public partial class CriDialogWindow : BaseWindow
	{
		#region Constructors

		public CriDialogWindow()
		{
			InitializeComponent();
			WindowHelper.MakeDialogWindow(this);
		}
		#endregion
	}
}
