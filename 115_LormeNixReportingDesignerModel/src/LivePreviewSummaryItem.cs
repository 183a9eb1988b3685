/*
 * Builds a tree of nodes, each wrapping a VisualDesignItem and holding selection and navigation
 * flags for a live preview summary. Each flag setter raises property-change notifications only
 * when the value actually changes. The tree grows downward through AddChild and InsertChild, or
 * upward through AddParent, which puts the current node under a new root.
 */
using LormeNix.Reporting.SystemHelper;
using System.Collections.Generic;

namespace LormeNix.Reporting.DesignerModel
{
    public class LivePreviewSummaryItem : BaseObservable
    {
        private VisualDesignItem _hostedItem;
        private List<LivePreviewSummaryItem> _children;
        private bool _isSelected;
        private bool _isSelectable;
        private bool _isAnchorSelection;
        private bool _isNavigable;

        public LivePreviewSummaryItem(VisualDesignItem hostedItem)
        {
            _hostedItem = hostedItem;
            // New nodes start navigable, while the selection flags start false.
            _isNavigable = true;
        }

        public virtual VisualDesignItem HostedItem => _hostedItem;
        /// <summary>
        /// The list is created on first read, so leaf nodes allocate nothing and callers never see
        /// null.
        /// </summary>
        public virtual List<LivePreviewSummaryItem> Children
        {
            get
            {
                if (_children == null)
                {
                    _children = new List<LivePreviewSummaryItem>();
                }

                return _children;
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                    // IsSelectable depends on IsSelected, so its listeners must be notified too.
                    OnPropertyChanged("IsSelectable");
                }
            }
        }

        public bool IsSelectable
        {
            // A selected item always reports selectable: if _isSelectable is false and _isSelected
            // is true, the result is true.
            get => _isSelectable || _isSelected;
            set
            {
                if (_isSelectable != value)
                {
                    _isSelectable = value;
                    OnPropertyChanged("IsSelectable");
                }
            }
        }

        public bool IsNavigable
        {
            get => _isNavigable;
            set
            {
                if (_isNavigable != value)
                {
                    _isNavigable = value;
                    OnPropertyChanged("IsNavigable");
                }
            }
        }

        public virtual bool IsAnchorSelection
        {
            get => _isAnchorSelection;
            set
            {
                if (_isAnchorSelection != value)
                {
                    _isAnchorSelection = value;
                    OnPropertyChanged("IsAnchorSelection");
                }
            }
        }

        internal LivePreviewSummaryItem AddParent(VisualDesignItem visualParent)
        {
            // The collection initializer reads Children, which creates the list, and adds this
            // node. Nodes keep no parent link, so the caller must keep the returned node as the
            // new root.
            return new LivePreviewSummaryItem(visualParent) {Children = {this}};
        }

        internal void InsertChild(VisualDesignItem item)
        {
            // Index 0 places the new node before any existing children.
            Children.Insert(0, new LivePreviewSummaryItem(item));
        }

        internal void AddChild(VisualDesignItem item)
        {
            Children.Add(new LivePreviewSummaryItem(item));
        }
    }
}
