/*
 * Wraps DevExpress GridOptionsNavigation and exposes four boolean navigation settings, each read
 * and written directly on the object given to the constructor. No value is cached, so a change
 * made through another reference to that object shows up here at once.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridOptionsNavigation
    {
        private GridOptionsNavigation _wrappedGridOptionsNavigation;

        public LormeNixDevExGridOptionsNavigation(GridOptionsNavigation options)
        {
            _wrappedGridOptionsNavigation = options;
        }

        public bool UseTabKey
        {
            get { return _wrappedGridOptionsNavigation.UseTabKey; }
            set { _wrappedGridOptionsNavigation.UseTabKey = value; }
        }

        /// <summary>
        /// A plain pass-through like the others; both sides use bool, so no conversion is needed.
        /// </summary>
        public bool AutoFocusNewRow
        {
            get { return _wrappedGridOptionsNavigation.AutoFocusNewRow; }
            set { _wrappedGridOptionsNavigation.AutoFocusNewRow = value; }
        }

        public bool AutoMoveRowFocus
        {
            get { return _wrappedGridOptionsNavigation.AutoMoveRowFocus; }
            set { _wrappedGridOptionsNavigation.AutoMoveRowFocus = value; }
        }

        public bool UseOfficePageNavigation
        {
            get { return _wrappedGridOptionsNavigation.UseOfficePageNavigation; }
            set { _wrappedGridOptionsNavigation.UseOfficePageNavigation = value; }
        }
    }
}
