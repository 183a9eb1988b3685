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

        /// <summary>The settings as the XML that ParseFrameSettings reads.</summary>
        public static string SerializeFrameSettings(FrameSettings settings)
        {
            var text = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            using (var writer = System.Xml.XmlWriter.Create(text, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
                settings.Serialize(writer);
            return text.ToString();
        }

        public static MemberSettings ParseMemberSettings(string settingsXml)
        {
            return new MemberSettings(new MemberImageSettingsContext(settingsXml));
        }
    }
}
