using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.MemberImage;

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    /// Entity that provides access to delivery context-sensitive frame image and member image settings.
    /// </summary>
    public interface IDataContent
    {
        /// <summary>
        /// Frame image settings to be used.
        /// </summary>
        FrameImageSettingsContext FrameImageSettings { get; }

        /// <summary>
        /// Member image settings that apply.
        /// </summary>
        MemberImageSettingsContext MemberImageSettings { get; }
    }
}
