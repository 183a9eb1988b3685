using System;
using System.Windows;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// The handler of an item's size change.
    /// </summary>
    public delegate void ItemSizeChangedHandler(object sender, ItemSizeChangedEventArgs e);

    /// <summary>
    /// An item (a page thumbnail) that tells the panels laying it out when its size changes.
    /// </summary>
    public interface IItemSizeChanged
    {
        event ItemSizeChangedHandler ItemSizeChanged;
    }

    /// <summary>
    /// The new size of an item whose size changed.
    /// </summary>
    public class ItemSizeChangedEventArgs : EventArgs
    {
        public ItemSizeChangedEventArgs(Size newSize)
        {
            NewSize = newSize;
        }

        public Size NewSize { get; }
    }
}
