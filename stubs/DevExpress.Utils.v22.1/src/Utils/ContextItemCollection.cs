// Stand-in for DevExpress.Utils.ContextItemCollection (DevExpress.Utils.v22.1): the context buttons of an item, reporting each addition and removal.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections.ObjectModel;

namespace DevExpress.Utils
{
    public class ContextItemCollection : Collection<ContextItem>
    {
        public event EventHandler<ItemCollectionChangedEventArgs> CollectionChanged;

        protected override void InsertItem(int index, ContextItem item)
        {
            base.InsertItem(index, item);
            CollectionChanged?.Invoke(this, new ItemCollectionChangedEventArgs(index, false));
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            CollectionChanged?.Invoke(this, new ItemCollectionChangedEventArgs(index, true));
        }
    }
}
