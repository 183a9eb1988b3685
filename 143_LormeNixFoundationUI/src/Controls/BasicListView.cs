using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Controls
{
	/// <summary>
	/// The suite's plain list view.
	/// </summary>
	public class BasicListView : ListView
	{
	}
}
