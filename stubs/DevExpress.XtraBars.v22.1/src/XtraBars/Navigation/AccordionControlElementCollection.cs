// Stand-in for DevExpress.XtraBars.Navigation.AccordionControlElementCollection (DevExpress.XtraBars.v22.1): the child elements of an accordion control or element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.ViewInfo;
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Navigation
{
    public class AccordionControlElementCollection : Collection<AccordionControlElement>
    {
        private readonly object _owner;

        internal AccordionControlElementCollection(object owner)
        {
            _owner = owner;
        }

        public void AddRange(IEnumerable<AccordionControlElement> elements)
        {
            foreach (AccordionControlElement element in elements.ToList())
                Add(element);
        }

        private TreeNodeCollection Nodes => (_owner as AccordionControlElement)?.Node.Nodes ?? (_owner as AccordionControl)?.Nodes;

        protected override void InsertItem(int index, AccordionControlElement item)
        {
            base.InsertItem(index, item);
            item.Node.Remove();
            Nodes?.Insert(index, item.Node);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Node.Remove();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            Nodes?.Clear();
            base.ClearItems();
        }
    }
}
