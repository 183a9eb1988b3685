using System;
using System.Globalization;
using System.Resources;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// The frame image texts (messages, label formats) by key, from this assembly's string
    /// resources, or from the resources a host puts in their place while its dialogs are open
    /// (ResourceManagerOverride); a key with no text held reads as the key itself.
    /// </summary>
    public static class FrameImageResourceHelper
    {
        private static readonly ResourceManager _resources =
            new ResourceManager("LormeNix.Reporting.FrameImageHelper.Properties.Resources", typeof(FrameImageResourceHelper).Assembly);

        [ThreadStatic]
        private static ResourceManager _override;

        public static string GetResourceString(string key)
        {
            try
            {
                return (_override ?? _resources).GetString(key, CultureInfo.CurrentUICulture) ?? key;
            }
            catch (MissingManifestResourceException)
            {
                return key;
            }
        }
    
        /// <summary>Reads the texts from the given resources until disposed, then from those read before.</summary>
        public sealed class ResourceManagerOverride : IDisposable
        {
            private readonly ResourceManager _previous;

            public ResourceManagerOverride(ResourceManager resourceManager)
            {
                _previous = _override;
                _override = resourceManager;
            }

            public void Dispose()
            {
                _override = _previous;
            }
        }
    }
}
