using System.Windows.Controls;

namespace LormeNix.Projects.UI.Shared
{
	/// <summary>
	/// The view of the scheduling details grid (its view model is SchedulingDetailsGridUCViewModel), which the screens' XAML places. Its markup is not among the part's files: an empty view stands in, so
	/// that the screens that place it load.
	/// </summary>
	public class SchedulingDetailsGridUC : UserControl
	{
	}
}
