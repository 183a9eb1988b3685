using DevExpress.Utils.Menu;

namespace LormeNix.DevEx.Structure
{

    /// <summary>
    /// Provides a LormeNixDevEx wrapper around a Devexpress DXPopupMenu
    /// </summary>
    public class LormeNixDevExDXPopupMenu
    {
        // Devexpress object that is being passed around
        private DXPopupMenu _wrappedDXPopupMenu;

        internal DXPopupMenu WrappedDXPopupMenu
        {
            get { return _wrappedDXPopupMenu; }
        }

        /// <summary>
        /// Provides a LormeNixDevEx wrapper around a Devexpress DXPopupMenu
        /// </summary>
        public LormeNixDevExDXPopupMenu()
        {
            // The menu is created with no owner; its items are reached only through Items.
            _wrappedDXPopupMenu = new DXPopupMenu(null);
        }
        
       /// <summary>
       /// Returns a LormeNixDevExDXMenuItemCollection
       /// </summary>
        public LormeNixDevExDXMenuItemCollection Items
        {
            get
            {
                // Each access creates a new collection wrapper, but every wrapper edits the same
                // underlying Items list.
                return new LormeNixDevExDXMenuItemCollection(_wrappedDXPopupMenu.Items);
            }
        }
    }
}
