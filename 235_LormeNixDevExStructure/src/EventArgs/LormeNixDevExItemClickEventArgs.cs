using LormeNix.DevEx.Structure.BarItems;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// This class exposes the data needed for DevEx item click event args.
    /// </summary>
    public class LormeNixDevExItemClickEventArgs
    {
        /// <summary>
        /// Holds program wrappers directly and does not wrap library event args.
        /// </summary>
        private LormeNixDevExBarItem _item;
        private LormeNixDevExBarItemLink _link;

        public LormeNixDevExItemClickEventArgs(LormeNixDevExBarItem item, LormeNixDevExBarItemLink link)
        {
            _item = item;
            _link = link;
        }

        /// <summary>
        /// gets the item that has been clicked.
        /// </summary>
        public LormeNixDevExBarItem Item
        {
            get { return _item; }
        }

        /// <summary>
        /// gets the link within a popup menu that was clicked.
        /// </summary>
        public LormeNixDevExBarItemLink Link
        {
            get { return _link; }
        }
    }
}
