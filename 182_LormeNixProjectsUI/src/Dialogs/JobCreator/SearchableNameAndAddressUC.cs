using System.Windows.Controls;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
	/// <summary>
	/// The view of a searchable name and address, which the screens' XAML places. Its markup is not among the part's files: an empty view stands in, so
	/// that the screens that place it load.
	/// </summary>
	public class SearchableNameAndAddressUC : UserControl
	{
	}
}
