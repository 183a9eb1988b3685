using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// This class exposes the data needed for DevEx popup menu showing args.
    /// </summary>
    public class LormeNixDevExPopupMenuShowingEventArgs
    {
        private PopupMenuShowingEventArgs _wrappedArgs;

        /// <summary>
        /// Initializes a new instance of the <see cref="LormeNixDevExPopupMenuShowingEventArgs"/> class.
        /// </summary>
        /// <param name="args"></param>
        public LormeNixDevExPopupMenuShowingEventArgs(PopupMenuShowingEventArgs args)
        {
            _wrappedArgs = args;
        }
        /// <summary>
        /// gets a value of the object with information concerning the hit-test object beneath the mouse pointer.
        /// </summary>
        public LormeNixDevExGridHitInfo HitInfo
        {
            get { return new LormeNixDevExGridHitInfo(_wrappedArgs.HitInfo); }
        }
        /// <summary>
        /// gets a value of the GridViewColumnMenu object associated with the Column header. GridColumnMenu.
        /// is the field is null.
        /// </summary>
        public LormeNixDevExGridViewMenu Menu
        {
            get
            {
                // Returns null when the grid shows no menu, instead of wrapping null.
                if (_wrappedArgs.Menu == null)
                {
                    return null;
                }
                return new LormeNixDevExGridViewMenu(_wrappedArgs.Menu);
            }
        }
        /// <summary>
        /// gets a value of the GridViewColumnMenu object associated with the Column header.
        /// GridColumnMenu is the property value.
        /// </summary>
        public LormeNixDevExGridViewColumnMenu MenuAsGridViewColumnMenu => _wrappedArgs.Menu is GridViewColumnMenu ? new LormeNixDevExGridViewColumnMenu((GridViewColumnMenu)_wrappedArgs.Menu) : null;
        /// <summary>
        /// gets a value of the GridViewColumnMenu object associated with the footer.
        /// GridFooterMenu field is the property value.
        /// </summary>
        public LormeNixDevExGridViewFooterMenu MenuAsGridViewFooterMenu
        {
            get
            {
                // Null for every menu type other than the footer menu.
                if (_wrappedArgs.Menu is GridViewFooterMenu)
                {
                    return new LormeNixDevExGridViewFooterMenu((GridViewFooterMenu)_wrappedArgs.Menu);
                }
                return null;
            }
        }


        /// <summary>
        /// Returns the type of a grid menu that is to be displayed.
        /// </summary>
        public LormeNixDevExGridMenuType MenuType => GridMenuTypeConverter.ConvertFromDevExpress(_wrappedArgs.MenuType);

        /// <summary>
        /// Returns the column-specific menu for a grid view (if the Memu field isn't null). Otherwise it's null.
        /// </summary>
        public LormeNixDevExGridViewColumnMenu ColumnMenu
        {
            get
            {
                if (_wrappedArgs.Menu is GridViewColumnMenu)
                {
                    return new LormeNixDevExGridViewColumnMenu((GridViewColumnMenu)_wrappedArgs.Menu);
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
