using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.MemberImage;

namespace LormeNix.Reporting.FrameImageHelper.PropertyManagement
{
    /// <summary>
    /// Reads the stored frame and member image settings.
    /// </summary>
    public static class SettingsHelper
    {
        public static FrameSettings ParseFrameSettings(string settingsXml)
        {
            return new FrameSettings(new FrameImageSettingsContext(settingsXml));
        }

        public static MemberSettings ParseMemberSettings(string settingsXml)
        {
            return new MemberSettings(new MemberImageSettingsContext(settingsXml));
        }
    }
}
