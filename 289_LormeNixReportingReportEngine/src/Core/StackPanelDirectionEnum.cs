/*
 * Stacking direction for a stack panel, with Unknown as the zero value.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
	public enum StackPanelDirectionEnum
	{
		Unknown = 0,
		Horizontal,
		Vertical
	}
}
