/*
 * Declares what a bar-link holder exposes: its bar manager, its item-link collection, and methods
 * to add, insert, remove and clear links between BeginUpdate and EndUpdate calls.
 */
using System.Collections.Generic;

namespace LormeNix.DevEx.Structure.BarItems
{
    public interface ILormeNixDevExBarLinksHolder
    {
        LormeNixDevExBarManager Manager { get; }

        LormeNixDevExBarItemLinkCollection ItemLinks { get; }

        LormeNixDevExBarItemLink AddItem(LormeNixDevExBarItem item);

        void AddItems(IEnumerable<LormeNixDevExBarItem> items);

        void BeginUpdate();

        void ClearLinks();

        void EndUpdate();

        /// <summary>
        /// The link passed first sets the position, and the call returns a link for the given item.
        /// </summary>
        LormeNixDevExBarItemLink InsertItem(LormeNixDevExBarItemLink beforeLink, LormeNixDevExBarItem item);

        void RemoveLink(LormeNixDevExBarItemLink itemLink);
    }
}
