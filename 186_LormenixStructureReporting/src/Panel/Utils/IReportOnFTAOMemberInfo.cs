/*
 * Adds four settable text fields for strip bracing to a data row: reference side, attachment,
 * material and what it is applied against.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
	public interface IReportOnFTAOMemberInfo : IDataRow
	{
		string FTAOStripBracingReferenceSide { get; set; }
		string FTAOStripBracingAttachment { get; set; }
		string FTAOStripBracingMaterial { get; set; }
		string FTAOStripBracingAppliedAgainst { get; set; }
	}
}
