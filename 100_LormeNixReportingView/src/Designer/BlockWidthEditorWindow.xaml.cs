using System.Windows.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Block width editor window.
	/// </summary>
	public partial class BlockWidthEditorWindow : BaseWindow
	{
		#region Initialization

		/// <summary>
		/// The block width editor window class initialization.
		/// </summary>
		public BlockWidthEditorWindow()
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
