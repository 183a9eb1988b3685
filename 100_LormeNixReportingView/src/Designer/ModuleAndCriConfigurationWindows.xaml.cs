/*
 * Code-behind for the dialog that edits code modules. The constructor loads the XAML content and
 * makes the window a dialog. The only logic here is a handler with the CollectionViewSource.Filter
 * signature, which decides item by item which entries a filtered view shows.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Controls.WindowStates;
using LormeNix.Reporting.DesignerModel.Constraints;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Reports;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources.Properties;
using LormeNix.Reporting.Utilities;

namespace LormeNix.Reporting.View.Designer
{
	#region Dialog Windows for the Class Modules and CRIs

	/// <summary>
	/// Interaction logic for ModulesAndClassesEditorWindow.xaml
	/// </summary>
	[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "A more complete implementation would have the unneeded _publishedModules disposed.")]
	public partial class ModulesAndClassesEditorWindow : BaseWindow
	{
		#region Constructor
		public ModulesAndClassesEditorWindow()
		{
			InitializeComponent();
			WindowHelper.MakeDialogWindow(this);
		}
		#endregion

		#region Implementation
		/// <summary>
		/// Identify CRI and non-CRI modules and criCounts only to CRI modules.
		/// </summary>
		private void FilterOutCriModules(object sender, FilterEventArgs e)
		{
			// An item passes only if it is a DesignCodeModule whose AssociatedCriCounts is null.
			// Any other item type, including null, is rejected, and so is a module with any
			// non-null AssociatedCriCounts.
			e.Accepted = e.Item is DesignCodeModule instance && instance.AssociatedCriCounts == null;
		}
		#endregion
	}
	#endregion
}
