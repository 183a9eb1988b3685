using System.Collections.Generic;
using LormeNix.Foundation.PluginsAPI;

namespace LormeNix.Common.UI.Services
{
    /// <summary>
    /// Component to locate gadget plugins.
    /// </summary>
    public interface IGadgetsGallery
    {
        /// <summary>
        /// Gadget instances available in the gallery.
        /// </summary>
        IEnumerable<PluginInfo> Items { get; }

        /// <summary>
        /// Load the available gadgets from the file system.
        /// </summary>
        void LoadGadgetsGallery();
    }
}
