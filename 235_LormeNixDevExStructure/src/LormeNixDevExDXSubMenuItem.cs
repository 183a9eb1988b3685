using DevExpress.Utils.Menu;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Provides a LormeNixDevEx wrapper around a Devexpress DXSubMenuItem
    /// </summary>
    public class LormeNixDevExDXSubMenuItem
    {
        // Devexpress object that is being passed around
        private DXSubMenuItem _wrappedDXSubMenuItem;

         /// <summary>
		/// Owned DX Sub Menu Item.
		/// It is not used widely in the application.
		/// It can be used only for Insert method from DXMenuItemCollection.
		/// </summary>
        public DXSubMenuItem WrappedDXSubMenuItem
        {
            // Public, unlike the internal accessor on the menu item wrapper, so code outside this
            // assembly can reach the DevExpress sub-item.
            get { return _wrappedDXSubMenuItem; }
        }
              
        /// <summary>
        /// Provides a LormeNixDevEx wrapper around a Devexpress DXSubMenuItem
        /// </summary>
        /// <param name="caption"></param>
        public LormeNixDevExDXSubMenuItem(string caption)
        {
            _wrappedDXSubMenuItem = new DXSubMenuItem(caption);
        }
        
        /// <summary>
        /// Returns a LormeNixDevExDXMenuItemCollection
        /// </summary>
        public LormeNixDevExDXMenuItemCollection Items
        {
            get
            {
                // Changes made through any returned wrapper go to the submenu's own item list.
                return new LormeNixDevExDXMenuItemCollection(_wrappedDXSubMenuItem.Items);
            }
        }
    }
}
