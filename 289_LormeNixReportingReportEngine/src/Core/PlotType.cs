/*
 * Converts a plot type name into PlotTypeEnum: Auto and Line map directly, while any other text is
 * logged as unknown and treated as Auto.
 */
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
	internal static class PlotType
	{
		static internal PlotTypeEnum GetStyle(string plotType, ReportLog reportLog)
		{
			PlotTypeEnum pt;
			switch (plotType)
			{
				case "Auto":
					pt = PlotTypeEnum.Auto;
					break;
				case "Line":
					pt = PlotTypeEnum.Line;
					break;
				default:
                    reportLog.LogError(4, string.Format(CultureInfo.InvariantCulture, Resources.EngineResourceHelper.GetResourceString("RDLEngine_PlotType_UnknownElement"), plotType));
					pt = PlotTypeEnum.Auto;
					break;
			}

			return pt;
		}
	}
}
