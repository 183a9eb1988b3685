/*
 * Maps the exact, case-sensitive text "Ascending" or "Descending" to SortDirectionEnum. Any other
 * text, null included, is logged as a severity 4 error.
 */
using System;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
	/// returns Sort direction given the description
	/// </summary>
	internal static class SortDirection
	{
		internal static SortDirectionEnum GetStyle(string sortDirection, ReportLog reportLog)
		{
		
			switch (sortDirection)
			{
				case "Ascending":
					return SortDirectionEnum.Ascending;
				case "Descending":
					return SortDirectionEnum.Descending;
				// Returning Ascending after logging lets parsing go on past the unknown value.
				default:
					reportLog.LogError(4, String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_SortDirection_UnknownElement"), sortDirection));
					return SortDirectionEnum.Ascending;
			}			
		}
	}
}
