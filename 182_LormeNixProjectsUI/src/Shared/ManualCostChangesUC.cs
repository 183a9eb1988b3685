using System.Windows.Controls;

namespace LormeNix.Projects.UI.Shared
{
	/// <summary>
	/// The view of the manual cost changes of a transaction, which the screens' XAML places. Its markup is not among the part's files: an empty view stands in, so
	/// that the screens that place it load.
	/// </summary>
	public class ManualCostChangesUC : UserControl
	{
	}
}
