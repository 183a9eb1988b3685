/*
 * Describes a stud row that may be ripped, using a flag, float short and long widths, and an
 * angle, all settable.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
	public interface IReportOnRippedStudRow : IDataRow
	{
		bool IsRippedStud { set; get;}
		float RippedStudShortWidth { set; get; }
		float RippedStudLongWidth { set; get; }
		float RippedStudAngle { set; get; }

	}
}
