using System;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
	internal static class TrueFalseAuto
	{
		internal static TrueFalseAutoEnum GetStyle(string text, ReportLog reportLog)
		{
			switch (text)
			{
				case "True":
					return TrueFalseAutoEnum.True;
				case "False":
					return TrueFalseAutoEnum.False;
				case "Auto":
					return TrueFalseAutoEnum.Auto;
				default:
					reportLog?.LogError(4, String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_TrueFalseAuto_UnknownElement"), text));
					return TrueFalseAutoEnum.Auto;
			}
		}
	}
}
