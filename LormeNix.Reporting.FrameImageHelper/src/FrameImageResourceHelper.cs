using System.Globalization;
using System.Resources;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// The frame image texts (messages, label formats) by key, from this assembly's string
    /// resources; a key with no text held reads as the key itself.
    /// </summary>
    public static class FrameImageResourceHelper
    {
        private static readonly ResourceManager _resources =
            new ResourceManager("LormeNix.Reporting.FrameImageHelper.Properties.Resources", typeof(FrameImageResourceHelper).Assembly);

        public static string GetResourceString(string key)
        {
            try
            {
                return _resources.GetString(key, CultureInfo.CurrentUICulture) ?? key;
            }
            catch (MissingManifestResourceException)
            {
                return key;
            }
        }
    }
}
