using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using LormeNix.Common.UI.Shared;
using LormeNix.Foundation.PluginsAPI;

namespace LormeNix.Common.UI.Services
{
    /// <summary>
    /// Represents installed gadgets. Gadgets are libraries
    /// with <see cref="IGadget"/> implementation.
    /// </summary>
    public sealed class GadgetsGallery : IGadgetsGallery
    {
        #region Properties.

        /// <summary>
        /// Gets the collection of available gadgets.
        /// </summary>
        public IEnumerable<PluginInfo> Items
        {
            get { return _items; }
        }
        private readonly ObservableCollection<PluginInfo> _items = new ObservableCollection<PluginInfo>();

        #endregion

        #region Member IGadgetsGallery.

        /// <summary>
        /// Explicitly loads gadgets.
        /// </summary>
        public void LoadGadgetsGallery()
        {
            // Clearing first means repeated calls reload the list instead of appending duplicates.
            // Bound views see a reset followed by one add per gadget.
            _items.Clear();
            // Items exposes this same live collection, so consumers observe the reload as it
            // happens.
            foreach (PluginInfo pi in PluginsManager.GetPluginInfo<IGadget>("*.dll", TypeSearchOptions.SearchRecursively))
            {
                _items.Add(pi);
            }
        }

        #endregion
    }
}
