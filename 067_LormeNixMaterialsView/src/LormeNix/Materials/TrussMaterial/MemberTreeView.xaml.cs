/*
 * Tree of MemberSettingNode items in which a selection change sets check marks the way list
 * multi-select does. Ctrl toggles the picked node, Shift checks a contiguous range among the
 * node's siblings, and a plain selection checks only the picked node. Each of these updates ends
 * by raising CheckStateChanged. While no handler is attached, a selection change leaves all check
 * states alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Materials.TrussMaterial
{
    public partial class MemberTreeView : UserControl
    {
        public event EventHandler CheckStateChanged;

        public MemberTreeView()
        {
            this.InitializeComponent();
        }

        private void OnSelectedMemberTypeChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (this.CheckStateChanged == null)
            {
                return;
            }

            MemberSettingNode item = e.NewValue as MemberSettingNode;
            if (item == null)
            {
                return;
            }

            // Modifiers are compared with ==, so Ctrl+Shift together matches neither branch and is
            // handled as a plain selection.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                item.ToggleCheckState();
            }
            else if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                List<MemberSettingNode> siblings;
                // Top-level nodes have no parent, so their siblings are the tree's root items.
                if (item.Parent == null)
                {
                    siblings = new List<MemberSettingNode>();
                    foreach (object children in this._memberTypeTreeView.Items)
                    {
                        siblings.Add(((MemberSettingNode)children));
                    }
                }
                else
                {
                    siblings = new List<MemberSettingNode>(item.Parent.Children);
                }

                // The first and last checked siblings are captured before clearing, so the range
                // can be rebuilt afterwards.
                MemberSettingNode first =  siblings.FirstOrDefault(n => n.IsChecked);
                MemberSettingNode last = siblings.LastOrDefault(n => n.IsChecked);

                this.ClearCheckState();
                if (first == null)
                {
                    item.IsChecked = true;
                }
                else
                {
                    int firstIndex = siblings.IndexOf(first);
                    int lastIndex = siblings.IndexOf(last);
                    int itemIndex = siblings.IndexOf(item);
                    // Example: siblings A B C D E with B and C checked; Shift on E gives first 1,
                    // last 2, item 4, so last becomes 4 and B through E are checked. Shift on A
                    // checks A through C, and Shift inside the range keeps B through C.
                    if (itemIndex < firstIndex)
                    {
                        firstIndex = itemIndex;
                    }
                    else if (itemIndex > lastIndex)
                    {
                        lastIndex = itemIndex;
                    }

                    for (int i = firstIndex; i <= lastIndex; i++)
                    {
                        siblings[i].IsChecked = true;
                    }
                }

            }
            else
            {
                ClearCheckState();
                item.IsChecked = true;
            }

            this.CheckStateChanged(this, new EventArgs());
        }

        /// <summary>
        /// Unchecks each top-level item of the tree; child nodes are not visited here.
        /// </summary>
        private void ClearCheckState()
        {
            foreach (object item in _memberTypeTreeView.Items)
            {
                ((MemberSettingNode)item).IsChecked = false;
            }
        }

    }
}
