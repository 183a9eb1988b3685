/*
 * Turns the text of a pie chart's zero-position setting into its enum value for the plot style;
 * the four clock names are matched exactly, including case.
 */
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// Summary description for PieChartZeroPosition.
	/// </summary>
	internal static class PieChartZeroPosition
	{
		static internal PieChartZeroPositionEnum GetStyle(string pieChartZero, ReportLog reportLog)
		{
			PieChartZeroPositionEnum pt;
			switch (pieChartZero)
			{
				case "TwelveOClock":
					pt = PieChartZeroPositionEnum.TwelveOClock;
					break;
				case "ThreeOClock":
					pt = PieChartZeroPositionEnum.ThreeOClock;
					break;
				case "SixOClock":
					pt = PieChartZeroPositionEnum.SixOClock;
					break;
				case "NineOClock":
					pt = PieChartZeroPositionEnum.NineOClock;
					break;
				// Any other text, null included, is logged as an unknown element and falls back to
				// TwelveOClock, so parsing goes on.
				default:
                    reportLog.LogError(4, string.Format(CultureInfo.InvariantCulture, Resources.EngineResourceHelper.GetResourceString("RDLEngine_PieChartZeroPosition_UnknownElement"), pieChartZero));
					pt = PieChartZeroPositionEnum.TwelveOClock;
					break;
			}

			return pt;
		}


	}
}
