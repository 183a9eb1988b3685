// Stand-in for DevExpress.Utils.ItemCollectionChangedEventArgs (DevExpress.Utils.v22.1): the index of an item added to or removed from a collection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
    public class ItemCollectionChangedEventArgs : EventArgs
    {
        public ItemCollectionChangedEventArgs(int index, bool isRemoved)
        {
            Index = index;
            IsRemoved = isRemoved;
        }

        public int Index { get; }

        public bool IsRemoved { get; }
    }
}
