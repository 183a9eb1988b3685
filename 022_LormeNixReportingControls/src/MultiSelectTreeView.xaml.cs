/*
 * Tree view item that supports multi-selection in a CommandTreeView: generated child containers
 * are the same type, and a left click reports the item to the owning tree before changing its own
 * selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Media;

namespace LormeNix.Reporting.Controls
{
    public class MultiSelectTreeViewItem : TreeViewItem
    {
        private static readonly DependencyProperty IsAnchorItemProperty =
            DependencyProperty.Register("IsAnchorItem", typeof (bool),
                                        typeof (MultiSelectTreeViewItem), new FrameworkPropertyMetadata(false));

        private CommandTreeView _treeViewParent;

        #region Public Properties

        public bool IsAnchorItem
        {
            get { return (bool) GetValue(IsAnchorItemProperty); }
            set { SetValue(IsAnchorItemProperty, value); }
        }

        /// <summary>
        /// Found lazily and cached once found; while no CommandTreeView ancestor exists, the search
        /// repeats on every access.
        /// </summary>
        public CommandTreeView ParentTreeView
        {
            get
            {
                if (_treeViewParent == null)
                {
                    DependencyObject ancestor = VisualTreeHelperExtended.GetAncestor(this, typeof (CommandTreeView));
                    _treeViewParent = ancestor as CommandTreeView;
                }
                return _treeViewParent;
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Nested levels are generated as this type, so they get the same click handling.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MultiSelectTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is MultiSelectTreeViewItem);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (ParentTreeView != null)
            {
                if (ParentTreeView.MultiSelection)
                {
                    // The tree is told about the item before IsSelected changes, and only in
                    // multi-selection mode.
                    ParentTreeView.UpdateSelectedItems(this);

                    ModifierKeys modifiers = Keyboard.Modifiers;
                    // Exact match: Ctrl or Ctrl+Shift toggle the item; any other combination,
                    // Shift alone included, selects it.
                    if ((modifiers == ModifierKeys.Control) ||
                        (modifiers == (ModifierKeys.Shift | ModifierKeys.Control)))
                    {
                        IsSelected = !IsSelected;
                    }
                    else
                    {
                        IsSelected = true;
                    }
                }
            }

            // Base handling runs in every case.
            base.OnMouseLeftButtonDown(e);
        }
        #endregion
    }
}
