using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider
{
	/// <summary>
	/// Interface that defines what you can do with data output from the various PanelLayout.Reporting.LayoutDataset derived types.
	/// </summary>
	public interface ILayoutDataResult
	{
		/// <summary>
		/// Restarts the counter so the result can be produced again from the start.
		/// </summary>
		void ResetCounter();
		LormeNixDataResult Result
		{
			get;
		}
	}
}
