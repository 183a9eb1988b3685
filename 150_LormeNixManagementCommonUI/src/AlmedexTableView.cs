using DevExpress.Xpf.Grid;

namespace LormeNix.Management.Common.UI
{
	/// <summary>
	/// The table view of the suite's <see cref="AlmedexGridControl"/>.
	/// </summary>
	public class AlmedexTableView : TableView
	{
	}
}
