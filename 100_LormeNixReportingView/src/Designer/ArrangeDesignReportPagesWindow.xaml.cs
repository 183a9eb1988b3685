using System.Windows.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for ArrangeDesignReportPagesWindow.xaml
	/// </summary>
	public partial class ArrangeDesignReportPagesWindow : BaseWindow
	{
		#region Initialization

		/// <summary>
		/// Arrange Report Pages window initialization.
		/// </summary>
		public ArrangeDesignReportPagesWindow()
		{
			// Required to initialize variables
			InitializeComponent();

            // Applies the dialog chrome after the markup is loaded, so the window's elements
            // already exist when it runs.
            WindowHelper.MakeDialogWindow(this);
		}

		#endregion
	}
}
