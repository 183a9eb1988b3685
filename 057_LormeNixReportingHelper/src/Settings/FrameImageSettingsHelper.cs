/*
 * Exposes FrameImageSettingsManager's frame and member image settings as static read-only
 * properties, forwarding each read to the manager rather than caching a copy here.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.ReportEngine;

namespace LormeNix.Reporting.Helper.Settings
{
	public static class FrameImageSettingsHelper
	{
		public static FrameSettings FrameImageSettings
		{
			get
			{
			  return FrameImageSettingsManager.FrameImageSettings;
			}
		}

		public static MemberSettings MemberImageSettings
		{
			get
			{
				return FrameImageSettingsManager.MemberImageSettings;
			}
		}
	}
}
