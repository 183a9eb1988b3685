using System.Windows.Controls;

namespace LormeNix.Projects.UI.Shared.Emails
{
	/// <summary>
	/// The project emails tab of a project, transaction or structure, which the shell's view mapper places. Its markup
	/// is not among the part's files: an empty view stands in, so that the tab loads.
	/// </summary>
	public class EmailTab : UserControl
	{
	}
}
