using System.Windows.Controls;

namespace LormeNix.Projects.UI.Shared.PersonnelDetails
{
	/// <summary>
	/// The view of the personnel of a transaction, which the screens' XAML places. Its markup is not among the part's files: an empty view stands in, so
	/// that the screens that place it load.
	/// </summary>
	public class PersonnelDetailsUC : UserControl
	{
	}
}
