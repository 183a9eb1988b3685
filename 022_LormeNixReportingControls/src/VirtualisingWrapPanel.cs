/*
 * Lays out an ItemsControl's items in wrapped rows (Horizontal) or wrapped columns (Vertical), and
 * creates containers only for the items that fall inside the scrolled viewport. Each item has a
 * LayoutWrapper that holds its bounds and the offset, extent and index span of its row or column
 * ("group"). CalculateLayout fills these in from _lastValidIndex onward, and InvalidateLayout
 * lowers that index when items are added, removed or resized, or when the viewport or orientation
 * changes. MeasureOverride brings the layout up to date, binary-searches the groups for the first
 * and last visible items, realises containers for that range, and queues CleanupItems at
 * background priority to remove the rest. ArrangeOverride places visible children at their stored
 * bounds shifted by the scroll offsets, and the IScrollInfo members clamp offsets and trigger a
 * new measure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Acts as its own IScrollInfo, so the owning ScrollViewer reads extents, viewport and offsets
    /// from this panel. Scrolling only changes an offset and invalidates measure; the next
    /// MeasureOverride then finds and realises the newly visible items.
    /// </summary>
    public class VirtualisingWrapPanel : VirtualizingPanel, IScrollInfo
    {
        #region Class level Variables

        /// <summary>
        /// Collects a run of consecutive item indices found in descending order while CleanupItems
        /// scans children backward. The whole run can then be removed with one generator Remove and
        /// one RemoveInternalChildRange call.
        /// </summary>
        private class ItemContainerBatcher
        {
            private int _count;
            /// <summary>
            /// Both first indices are -1 while the batch is empty, and Reset returns them to that
            /// state.
            /// </summary>
            private int _firstItemIndex;
            private int _firstChildIndex;

            internal ItemContainerBatcher() { _count = 0; _firstItemIndex = -1; _firstChildIndex = -1; }

            internal int Count { get { return this._count; } }
            internal bool HasItems { get { return this._count > 0; } }
            internal int FirstItemIndex { get { return this._firstItemIndex; } }
            internal int FirstChildIndex { get { return this._firstChildIndex; } }
            /// <summary>
            /// A generator position with offset 0 denotes the realised child at that child index
            /// itself.
            /// </summary>
            internal GeneratorPosition FirstChildPosition { get { return new GeneratorPosition(this._firstChildIndex, 0); } }

            /// <summary>
            /// Accepts an index only when the batch is empty or the index is exactly one below the
            /// current first item. For example, after items 9 and 8 only item 7 is accepted.
            /// </summary>
            internal bool CanAddItem(int itemIndex) { return this._count == 0 || itemIndex == this._firstItemIndex - 1; }

            /// <summary>
            /// Does not test CanAddItem itself, so the caller must flush first. The first indices
            /// are overwritten on each call because the scan moves downward, leaving the lowest
            /// item and child index recorded.
            /// </summary>
            internal void AddItem(int itemIndex, int childIndex) { this._firstItemIndex = itemIndex; this._firstChildIndex = childIndex; this._count++; }

            internal void Reset() { this._count = 0; this._firstItemIndex = -1; this._firstChildIndex = -1; }
        }

        /// <summary>
        /// Layout record for one item. Bounds are in content coordinates, before the scroll offsets
        /// are subtracted. GroupOffset is where the item's row or column starts along the wrapping
        /// axis (Top for rows, Left for columns). GroupExtent is the far edge of the group's
        /// largest item on that axis. GroupStartIndex and GroupEndIndex are the item indices that
        /// open and close the group.
        /// </summary>
        private class LayoutWrapper
        {
            private object _item;
            private Rect _bounds;
            private double _groupStart;
            private double _groupExtent;
            private int _groupStartIndex;
            private int _groupEndIndex;
            private VirtualisingWrapPanel _parentPanel;

            /// <summary>
            /// The size passed in is the calculator's estimate, placed at the origin until
            /// CalculateLayout positions the item. The panel is stored, and the size event
            /// subscribed, only when the item implements IItemSizeChanged.
            /// </summary>
            internal LayoutWrapper(VirtualisingWrapPanel parentPanel, object item, Size size)
            {
                _item = item;
                IItemSizeChanged notifySizeChanged = item as IItemSizeChanged;
                if(notifySizeChanged != null)
                {
                    // OnItemSizeChanged runs only through the subscription made next, so
                    // _parentPanel is always set whenever that handler runs.
                    _parentPanel = parentPanel;
                    notifySizeChanged.ItemSizeChanged += new ItemSizeChangedHandler(OnItemSizeChanged);
                }
                _bounds = new Rect(size);
                _groupExtent = 0.0;
                _groupStartIndex = -1;
                _groupEndIndex = -1;
            }

            internal object Item { get { return this._item; } }
            internal Rect Bounds { get { return this._bounds; } }
            internal double Top { get { return this._bounds.Y; } set { this._bounds.Y = value; } }
            internal double Bottom { get { return this._bounds.Bottom; } }
            internal double Left { get { return this._bounds.X; } set { this._bounds.X = value; } }
            internal double Right { get { return this._bounds.Right; } }
            internal double Height { get { return this._bounds.Height; } set { this._bounds.Height = value; } }
            internal double Width { get { return this._bounds.Width; } set { this._bounds.Width = value; } }
            internal Size Size { get { return this._bounds.Size; } set { this._bounds.Height = value.Height; this._bounds.Width = value.Width; } }
            internal double GroupOffset { get { return this._groupStart; } set { this._groupStart = value; } }
            internal double GroupExtent { get { return this._groupExtent; } set { this._groupExtent = value; } }
            internal int GroupStartIndex { get { return this._groupStartIndex; } set { this._groupStartIndex = value; } }
            internal int GroupEndIndex { get { return this._groupEndIndex; } set { this._groupEndIndex = value; } }

            /// <summary>
            /// Clears position and group data but keeps the size, so CalculateLayout can place the
            /// item again. The first item opens a group at index 0; every other item stays at -1
            /// until AddItemToGroup or StartNewGroup assigns its group start.
            /// </summary>
            internal void Reset(bool isFirst) { Top = 0; Left = 0; GroupOffset = 0; GroupExtent = 0; GroupStartIndex = isFirst ? 0 : -1; GroupEndIndex = -1; }

            /// <summary>
            /// Must run before a wrapper is discarded; otherwise the item's event keeps the wrapper
            /// alive and goes on invalidating the panel. Removing a new delegate works because
            /// delegates compare equal by target and method.
            /// </summary>
            internal void UnhookEvents()
            {
                IItemSizeChanged notifySizeChanged = _item as IItemSizeChanged;
                if(notifySizeChanged != null)
                {
                    notifySizeChanged.ItemSizeChanged -= new ItemSizeChangedHandler(OnItemSizeChanged);
                }
            }

            /// <summary>
            /// Takes the new size from the calculator, and only for items it accepts as valid; the
            /// error text is ignored. It then invalidates from -1, so every item is laid out again
            /// on the next measure.
            /// </summary>
            private void OnItemSizeChanged(object sender, ItemSizeChangedEventArgs e)
            {
                string errorInfo = string.Empty;
                if(_parentPanel.ItemSizeCalculator.IsValidItem(_item, out errorInfo))
                {
                    Size newSize = _parentPanel.ItemSizeCalculator.CalculateItemSize(_item);
                    Size = newSize;
                    _parentPanel.InvalidateLayout(-1);
                }
            }
        }

        /// <summary>
        /// Horizontal, the default, fills rows left to right, wraps downward and scrolls
        /// vertically. Vertical fills columns top to bottom, wraps rightward and scrolls
        /// horizontally.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(VirtualisingWrapPanel),
              new PropertyMetadata(Orientation.Horizontal, new PropertyChangedCallback(OnOrientationChanged)));
        /// <summary>
        /// Infinite space lets each new container report its natural size, which
        /// InitialiseVisibleItems then copies into the item's wrapper.
        /// </summary>
        private static readonly Size _childMeasureSize = new Size(Double.PositiveInfinity, Double.PositiveInfinity);
        /// <summary>
        /// Children that are still realised but outside the visible range are arranged into this
        /// zero-size rect until CleanupItems removes them.
        /// </summary>
        private static readonly Rect _nonVisibleChildBounds = new Rect(0.0, 0.0, 0.0, 0.0);


        // how many pixels to scroll when attempting to scroll by one 'item'
        private const double _scrollDelta = 16;

        // how many pixels to scroll when attempting to scroll by one 'MouseWheel'
        private const double _mouseWheelScrollDelta = 48;

        private ScrollViewer _scrollOwner;
        private bool _canHorizontallyScroll;
        private bool _canVerticallyScroll;
        /// <summary>
        /// Along the wrapping axis this holds the final group's extent; along the other axis it
        /// equals the viewport, so only one axis ever scrolls.
        /// </summary>
        private Size _extents;
        private Size _viewportSize;
        /// <summary>
        /// Raw stored offsets; the public VerticalOffset and HorizontalOffset getters clamp them
        /// against the current extent and viewport.
        /// </summary>
        private double _verticalOffset;
        private double _horizontalOffset;
        /// <summary>
        /// Set in EndInit; OnItemsChanged and InitialiseItemPositions read its Items, so it must be
        /// set before either runs.
        /// </summary>
        private ItemsControl _itemsOwner;

        // a private collection of wrapper objects used to store layout information
        // about each item
        private List<LayoutWrapper> _layoutItems;

        // provides appropriate sizes for each item
        private IItemSizeCalculator _itemSizeCalculator;

        /// <summary>
        /// Items 0 through _lastValidIndex have valid positions and group data, and CalculateLayout
        /// resumes from there. A value of -1 means nothing is valid yet.
        /// </summary>
        private bool _isLayoutInvalid;
        private int _lastValidIndex;
        /// <summary>
        /// Stays null until the first measure with items. Start and End are inclusive item indices,
        /// as the generation loop in InitialiseVisibleItems shows.
        /// </summary>
        private IndexRange _visibleIndices;
        private ItemContainerBatcher _batcher;
        /// <summary>
        /// Indices inserted by the last Add. They are kept until a measure realises items, so a new
        /// item inside an unchanged visible range still gets a container.
        /// </summary>
        private List<int> _newItemIndices;
        /// <summary>
        /// Forces the next measure to regenerate containers after a Reset, even if the visible
        /// indices come out the same.
        /// </summary>
        private bool _hasBeenReset;

  #endregion

        public VirtualisingWrapPanel()
        {
            this._extents = new Size(0, 0);
            this._viewportSize = new Size(0, 0);
            this._layoutItems = new List<LayoutWrapper>();
            this._batcher = new ItemContainerBatcher();
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Must be assigned before EndInit or any item change, because CreateLayoutWrapper calls it
        /// for every wrapper it builds.
        /// </summary>
        public IItemSizeCalculator ItemSizeCalculator
        {
            get { return this._itemSizeCalculator; }
            set { this._itemSizeCalculator = value; }
        }

        private bool IsHorizontal
        {
            get { return this.Orientation == Orientation.Horizontal; }
        }

        public ScrollViewer ScrollOwner
        {
            get { return this._scrollOwner; }
            set { this._scrollOwner = value; }
        }

        /// <summary>
        /// Reports true only when scrolling is enabled and the content is actually taller than the
        /// viewport; CanHorizontallyScroll applies the same rule to width.
        /// </summary>
        public bool CanVerticallyScroll
        {
            get { return this._canVerticallyScroll && (this.ExtentHeight > this.ViewportHeight); }
            set { this._canVerticallyScroll = value; }
        }

        public bool CanHorizontallyScroll
        {
            get { return this._canHorizontallyScroll && (this.ExtentWidth > this.ViewportWidth); }
            set { this._canHorizontallyScroll = value; }
        }

        public double ExtentHeight
        {
            get { return this._extents.Height; }
            private set { this._extents.Height = value; }
        }

        public double ExtentWidth
        {
            get { return this._extents.Width; }
            private set { this._extents.Width = value; }
        }

        public double ViewportHeight
        {
            get { return this._viewportSize.Height; }
            private set { this._viewportSize.Height = value; }
        }

        public double ViewportWidth
        {
            get { return this._viewportSize.Width; }
            private set { this._viewportSize.Width = value; }
        }

        /// <summary>
        /// Clamps the stored offset to the range from 0 to extent minus viewport. With extent 500,
        /// viewport 300 and stored 260, it returns 200; if the extent is smaller than the viewport,
        /// Min goes negative and Max returns 0.
        /// </summary>
        public double VerticalOffset
        {
            get { return System.Math.Max(0.0, System.Math.Min(this._verticalOffset, this.ExtentHeight - this.ViewportHeight)); }
        }

        public double HorizontalOffset
        {
            get { return System.Math.Max(0.0, System.Math.Min(this._horizontalOffset, this.ExtentWidth - this.ViewportWidth)); }
        }

        /// <summary>
        /// Line moves are 16 pixels, mouse-wheel moves 48, and page moves one viewport length;
        /// every one goes through the clamping setters.
        /// </summary>
        public void LineUp()
        {
            SetVerticalOffset(this.VerticalOffset - _scrollDelta);
        }

        public void LineDown()
        {
            SetVerticalOffset(this.VerticalOffset + _scrollDelta);
        }

        public void LineLeft()
        {
            SetHorizontalOffset(this.HorizontalOffset - _scrollDelta);
        }

        public void LineRight()
        {
            SetHorizontalOffset(this.HorizontalOffset + _scrollDelta);
        }

        public void MouseWheelUp()
        {
            SetVerticalOffset(this.VerticalOffset - _mouseWheelScrollDelta);
        }

        public void MouseWheelDown()
        {
            SetVerticalOffset(this.VerticalOffset + _mouseWheelScrollDelta);
        }

        public void MouseWheelLeft()
        {
            SetHorizontalOffset(this.HorizontalOffset - _mouseWheelScrollDelta);
        }

        public void MouseWheelRight()
        {
            SetHorizontalOffset(this.HorizontalOffset + _mouseWheelScrollDelta);
        }

        public void PageUp()
        {
            SetVerticalOffset(this.VerticalOffset - this.ViewportHeight);
        }

        public void PageDown()
        {
            SetVerticalOffset(this.VerticalOffset + this.ViewportHeight);
        }

        public void PageLeft()
        {
            SetHorizontalOffset(this.HorizontalOffset - this.ViewportWidth);
        }

        public void PageRight()
        {
            SetHorizontalOffset(this.HorizontalOffset + this.ViewportWidth);
        }

        /// <summary>
        /// Clamps before comparing, so an out-of-range request that clamps to the current value
        /// does nothing. For example, with extent 1000 and viewport 400, a request of 700 stores
        /// 600. A real change invalidates measure, so the visible range is recomputed, and tells
        /// the ScrollViewer to refresh its scroll bars.
        /// </summary>
        public void SetVerticalOffset(double offset)
        {
            offset = System.Math.Min(this.ExtentHeight - this.ViewportHeight, offset);
            offset = System.Math.Max(0.0, offset);

            if(this._verticalOffset != offset)
            {
                this._verticalOffset = offset;
                this.InvalidateMeasure();
                if(this.ScrollOwner != null)
                {
                    this.ScrollOwner.InvalidateScrollInfo();
                }
            }
        }

        /// <summary>
        /// Same clamping and invalidation as SetVerticalOffset, applied to width.
        /// </summary>
        public void SetHorizontalOffset(double offset)
        {
            offset = System.Math.Min(this.ExtentWidth - this.ViewportWidth, offset);
            offset = System.Math.Max(0.0, offset);

            if(this._horizontalOffset != offset)
            {
                this._horizontalOffset = offset;
                this.InvalidateMeasure();
                if(this.ScrollOwner != null)
                {
                    this.ScrollOwner.InvalidateScrollInfo();
                }
            }
        }

        /// <summary>
        /// Finds the item by comparing the element's DataContext by reference with each wrapper's
        /// Item, then scrolls that item's stored bounds into view. It returns the viewport rect
        /// afterward. Elements that are not FrameworkElements, or have no DataContext, get
        /// Rect.Empty and cause no scroll.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            FrameworkElement element = visual as FrameworkElement;

            if((element != null) && (element.DataContext != null))
            {
                Rect itemBounds = this.FindItemBounds(element.DataContext);
                return this.ScrollIntoView(itemBounds);
            }

            return Rect.Empty;
        }

        /// <summary>
        /// Wrappers for the items already present are built here, before base EndInit, so the first
        /// measure has layout records to work with.
        /// </summary>
        public override void EndInit()
        {
            if(ItemContainerGenerator == null)
            {
                UIElementCollection children = InternalChildren;
            }
            // InitialiseItemPositions reads this owner's Items on the next line, so the owner must
            // be found first.
            this._itemsOwner = ItemsControl.GetItemsOwner(this);
            this.InitialiseItemPositions();
            base.EndInit();
        }

        /// <summary>
        /// Keeps _layoutItems parallel to the owner's Items by comparing the two lists, not by
        /// using the event's positions. On Add, the indices returned are ascending positions in the
        /// owner list, so each insert lands at its final index after the earlier ones. On Remove,
        /// the indices are positions in the wrapper list, handled from highest to lowest so earlier
        /// removals do not shift later ones.
        /// </summary>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            switch(args.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    this._newItemIndices = this.CompareListItems(this._itemsOwner.Items, this._layoutItems);
                    int lastNewItemIndex = this._newItemIndices.LastIndex();
                    for(int newItemsIndex = 0;newItemsIndex <= lastNewItemIndex;newItemsIndex++)
                    {
                        int newItemIndex = this._newItemIndices[newItemsIndex];
                        this._layoutItems.Insert(newItemIndex, this.CreateLayoutWrapper(this._itemsOwner.Items[newItemIndex]));
                        // InvalidateLayout only ever lowers the pending valid index, so the next
                        // measure lays out from the earliest change. Only the final insert
                        // requests a measure.
                        this.InvalidateLayout(newItemIndex - 1, (newItemsIndex == lastNewItemIndex));
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    List<int> removedItemIndices = this.CompareListItems(this._layoutItems, this._itemsOwner.Items);
                    for(int removeItemsIndex = removedItemIndices.LastIndex();removeItemsIndex >= 0;removeItemsIndex--)
                    {
                        int removedItemIndex = removedItemIndices[removeItemsIndex];
                        // Unhooked before removal, so the removed item stops reaching this panel
                        // through its size event.
                        this._layoutItems[removedItemIndex].UnhookEvents();
                        this._layoutItems.RemoveAt(removedItemIndex);
                        this.InvalidateLayout(removedItemIndex - 1, (removeItemsIndex == 0));
                    }
                    // Removes the containers the generator reported as realised for the removed
                    // items, using the position and count the event supplies.
                    this.RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    foreach(LayoutWrapper layoutItem in _layoutItems)
                    {
                        layoutItem.UnhookEvents();
                    }
                    this._layoutItems.Clear();
                    this.InitialiseItemPositions();
                    // After a Reset the visible indices may come out unchanged, yet every
                    // container must be regenerated; this flag forces that.
                    this._hasBeenReset = true;
                    break;
            }

            base.OnItemsChanged(sender, args);
        }

        /// <summary>
        /// Order matters here. The layout is brought up to date first so group offsets and extents
        /// are valid for the visible-range search. Containers are realised only when the range
        /// changed, or when new or reset items may lie inside it. With no items, nothing is
        /// realised here.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if(this._layoutItems.Count > 0)
            {
                if(this._isLayoutInvalid)
                {
                    this.CalculateLayout();
                }

                if(this.CalculateVisibleIndices() || this.AnyNewItemsInVisibleRange())
                {
                    this.InitialiseVisibleItems();
                    this._newItemIndices = null;
                    this._hasBeenReset = false;
                    // Cleanup is queued at background priority rather than run inline, so children
                    // are removed after the current layout pass and higher-priority work finish.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(this.CleanupItems));
                }
            }

            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// The arranged size is used as the viewport size, and any change to it may trigger a
        /// relayout. Each child is mapped back to its item through the generator. A visible child
        /// goes at its content bounds minus the scroll offsets; for example, an item at Y 520 with
        /// vertical offset 400 is arranged at Y 120.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if(this._viewportSize != finalSize)
            {
                this.OnViewportSizeChanged(finalSize);
            }

            if(this._visibleIndices != null)
            {
                for(int childIndex = 0;childIndex < this.Children.Count;childIndex++)
                {
                    int itemIndex = this.ItemIndexFromChildIndex(childIndex);
                    Rect childBounds;

                    if(this._visibleIndices.InRange(itemIndex))
                    {
                        childBounds = this._layoutItems[itemIndex].Bounds;
                        childBounds.X -= this.HorizontalOffset;
                        childBounds.Y -= this.VerticalOffset;
                    }
                    else
                    {
                        // when virtualising, if the item is out of view, position it off screen
                        childBounds = _nonVisibleChildBounds;
                    }

                    Children[childIndex].Arrange(childBounds);
                }
            }

            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Out-of-range indices are ignored. The bounds used are stored ones, which are estimated
        /// sizes for items that have never been realised.
        /// </summary>
        protected override void BringIndexIntoView(int index)
        {
            if((index >= 0) && (index <= this._layoutItems.LastIndex()))
            {
                this.ScrollIntoView(this._layoutItems[index].Bounds);
            }
        }

        /// <summary>
        /// Realises containers for items Start through End in order. A generator position with
        /// offset 0 means the first item already has a child at that index. Otherwise the item sits
        /// after the child at Index, so insertion starts at Index + 1. For example, with items 3
        /// and 4 realised as children 0 and 1, item 5 maps to position (1,1), so childIndex is 2.
        /// </summary>
        private void InitialiseVisibleItems()
        {
            if(this._visibleIndices != null)
            {
                // Get index of first item
                GeneratorPosition startPos = ItemContainerGenerator.GeneratorPositionFromIndex(this._visibleIndices.Start);

                // childIndex is the position at which we'll insert items into the Items collection - assumes
                // items will be added in ascending order, since we're generating items within a rect at a particular
                // offset (items are ordered left to right, top to bottom)
                int childIndex = startPos.Offset == 0 ? startPos.Index : startPos.Index + 1;
                // The true argument lets the generator start on an already realised first item
                // instead of skipping it. Reused containers come back with newlyRealised false and
                // are left where they are.
                using(ItemContainerGenerator.StartAt(startPos, GeneratorDirection.Forward, true))
                {
                    for(int itemIndex = this._visibleIndices.Start;itemIndex <= this._visibleIndices.End;itemIndex++)
                    {
                        bool newlyRealised;
                        UIElement child = ItemContainerGenerator.GenerateNext(out newlyRealised) as UIElement;
                        if(child != null)
                        {
                            if(newlyRealised)
                            {
                                // Appending at the end and inserting otherwise keeps child order
                                // matching item order, which ItemIndexFromChildIndex and the
                                // backward scan in CleanupItems depend on.
                                if(childIndex >= this.Children.Count)
                                {
                                    this.AddInternalChild(child);
                                }
                                else { this.InsertInternalChild(childIndex, child); }
                                // Preparing the container before measuring it applies its template
                                // and data, so DesiredSize reflects the real content.
                                ItemContainerGenerator.PrepareItemContainer(child);
                                child.Measure(_childMeasureSize);
                                LayoutWrapper layoutItem = this._layoutItems[itemIndex];
                                // The measured size replaces the estimate in the wrapper, so later
                                // layout passes place this item and the ones after it using its
                                // actual size.
                                if(child.DesiredSize != layoutItem.Size)
                                {
                                    // if item has not been displayed before, we need to determine its actual size
                                    layoutItem.Height = child.DesiredSize.Height;
                                    layoutItem.Width = child.DesiredSize.Width;
                                }
                            }
                        }

                        // Advanced for every item, including reused ones and null results, so the
                        // index stays aligned with item order.
                        childIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Scans children from last to first and batches consecutive items outside the visible
        /// range. A batch is flushed when the scan reaches a visible item or a non-consecutive
        /// index. Removing from both the generator and the children at the same index keeps them in
        /// step, and scanning backward means a removal never shifts children not yet visited. For
        /// example, with children for items 0–9 and visible 3–6, items 9–7 are removed when item 6
        /// is reached, and items 2–0 in the final flush.
        /// </summary>
        private void CleanupItems()
        {
            if(this._visibleIndices != null)
            {
                // Skipped when there are no more children than the visible range's Size.
                if(this.InternalChildren.Count > this._visibleIndices.Size)
                {
                    for(int childIndex = this.InternalChildren.Count - 1;childIndex >= 0;childIndex--)
                    {
                        int itemIndex = this.ItemIndexFromChildIndex(childIndex);
                        if(this._visibleIndices.InRange(itemIndex) || !this._batcher.CanAddItem(itemIndex))
                        {
                            if(this._batcher.HasItems)
                            {
                                this.ItemContainerGenerator.Remove(this._batcher.FirstChildPosition, this._batcher.Count);
                                this.RemoveInternalChildRange(this._batcher.FirstChildIndex, this._batcher.Count);
                                this._batcher.Reset();
                            }
                        }

                        if(!this._visibleIndices.InRange(itemIndex))
                        {
                            this._batcher.AddItem(itemIndex, childIndex);
                        }
                    }

                    if(this._batcher.HasItems)
                    {
                        this.ItemContainerGenerator.Remove(this._batcher.FirstChildPosition, this._batcher.Count);
                        this.RemoveInternalChildRange(this._batcher.FirstChildIndex, this._batcher.Count);
                        this._batcher.Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by reference; the first matching wrapper wins. Null, an empty list or an
        /// item not found all give Rect.Empty.
        /// </summary>
        private Rect FindItemBounds(object item)
        {
            if(item != null && this._layoutItems.Count > 0)
            {
                foreach(LayoutWrapper layoutItem in this._layoutItems)
                {
                    if(layoutItem.Item == item)
                    {
                        return layoutItem.Bounds;
                    }
                }
            }

            return Rect.Empty;
        }

        /// <summary>
        /// The top edge takes priority, so a rect taller than the viewport is aligned to its top.
        /// For example, with viewport height 300 at offset 100, a rect spanning 350–420 ends past
        /// 400, so the offset becomes 120. The setters clamp, and the returned rect reflects the
        /// clamped offsets.
        /// </summary>
        private Rect ScrollIntoView(Rect rect)
        {
            if(!rect.IsEmpty)
            {
                if(rect.Top < this.VerticalOffset)
                {
                    this.SetVerticalOffset(rect.Top);
                }
                else if(rect.Bottom > this.VerticalOffset + this.ViewportHeight)
                {
                    this.SetVerticalOffset(rect.Bottom - this.ViewportHeight);
                }

                if(rect.Left < this.HorizontalOffset)
                {
                    this.SetHorizontalOffset(rect.Left);
                }
                else if(rect.Right > this.HorizontalOffset + this.ViewportWidth)
                {
                    this.SetHorizontalOffset(rect.Right - this.ViewportWidth);
                }
            }

            // return actual rectangle that is visible
            return new Rect(this.HorizontalOffset, this.VerticalOffset, this.ViewportWidth, this.ViewportHeight);
        }

        /// <summary>
        /// Rebuilds every wrapper from the owner's items and invalidates from -1, so the next
        /// measure lays out everything.
        /// </summary>
        private void InitialiseItemPositions()
        {
            this._layoutItems.Clear();

            if(this._itemsOwner.Items.Count > 0)
            {
                foreach(object item in this._itemsOwner.Items)
                {
                    this._layoutItems.Add(this.CreateLayoutWrapper(item));
                }

                this.InvalidateLayout(-1);
                return;
            }

            // if there are no items, we don't need to measure the grid
            this._extents.Height = this.ViewportHeight;
            this._extents.Width = this.ViewportWidth;
            this._lastValidIndex = -1;
            if(this.ScrollOwner != null) { this.ScrollOwner.InvalidateScrollInfo(); }
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(this.CleanupItems));
        }

        /// <summary>
        /// Convenience overload that always requests a new measure.
        /// </summary>
        private void InvalidateLayout(int lastValidIndex)
        {
            this.InvalidateLayout(lastValidIndex, true);
        }

        /// <summary>
        /// lastValidIndex is the last item whose position stays valid, and -1 means none. While a
        /// relayout is already pending, the index can only move lower. For example, with 10
        /// pending, a call with 4 lowers it and resets items 5 onward, while a call with 12 changes
        /// nothing. Item 0, if reset, reopens its group at index 0 so CalculateLayout can start
        /// from it.
        /// </summary>
        private void InvalidateLayout(int lastValidIndex, bool invalidateMeasure)
        {
            if(!this._isLayoutInvalid || (lastValidIndex < this._lastValidIndex))
            {
                this._isLayoutInvalid = true;
                this._lastValidIndex = lastValidIndex;

                // if we're inserting items, we want to blank out the group data for all items after
                // the insert point; if we're removing items or updating sizes, we want to blank out all
                // group data after the last unchanged item
                for(int layoutItemIndex = this._layoutItems.LastIndex();layoutItemIndex > this._lastValidIndex;layoutItemIndex--)
                {
                    this._layoutItems[layoutItemIndex].Reset(layoutItemIndex == 0);
                }

            }

            // changing size of temporary property doesn't trigger MeasureOverride as it's not registered with VirtualisingPanel
            // so calling InvalidateMeasure below will cause us to recalculate the layout
            if(invalidateMeasure) { this.InvalidateMeasure(); }
        }

        /// <summary>
        /// Returns, in ascending order, the indices in longerList that have no match in
        /// shorterList. Both lists are walked from the end, aligned by the current length
        /// difference, and each mismatch marks an extra item and shrinks the difference. For
        /// example, with [A,X,B,Y,C] against [A,B,C], mismatches are found at 3 and then 1, giving
        /// [1,3]. Extras still unmatched when the walk ends are at the front: [X,Y,A] against [A]
        /// gives [0,1].
        /// </summary>
        private List<int> CompareListItems(IList longerList, IList shorterList)
        {
            int lengthDifference = longerList.Count - shorterList.Count;
            List<int> matches = new List<int>();
            for(int itemIndex = longerList.Count - 1;itemIndex >= lengthDifference;itemIndex--)
            {
                if(!this.AreEqual(longerList[itemIndex], shorterList[itemIndex - lengthDifference]))
                {
                    matches.Add(itemIndex);
                    lengthDifference--;
                    if(lengthDifference == 0) { break; }
                }
            }

            while(lengthDifference-- > 0)
            {
                matches.Add(lengthDifference);
            }
            matches.Reverse();
            return matches;
        }

        /// <summary>
        /// Compares a wrapper's Item with a raw item by reference. Exactly one argument must be a
        /// LayoutWrapper, which holds because one list is always the wrappers and the other the
        /// owner's Items.
        /// </summary>
        private bool AreEqual(object lhs, object rhs)
        {
            if(lhs is LayoutWrapper)
            {
                return ((LayoutWrapper)lhs).Item == rhs;
            }

            // so it follows that rhs is a LayoutWrapper
            return ((LayoutWrapper)rhs).Item == lhs;
        }

        /// <summary>
        /// Needs at least one wrapper, which MeasureOverride ensures. Starting from the last valid
        /// item, each next item joins the current group if it fits within the viewport, or opens a
        /// new group past the current group's extent. For example, in rows of width 300, items of
        /// width 100, 120 and 90 go at Left 0 and 100, and the third (220 + 90 &gt; 300) wraps to a
        /// new row. The last group's extent then becomes the scrollable extent.
        /// </summary>
        private void CalculateLayout()
        {
            int lastItemIndex = this._layoutItems.LastIndex();

            if(this._lastValidIndex == -1)
            {
                this._lastValidIndex++;
                this._layoutItems[this._lastValidIndex].Reset(true);
            }

            while(this._lastValidIndex < lastItemIndex)
            {
                LayoutWrapper currentItem = this._layoutItems[this._lastValidIndex];
                LayoutWrapper nextItem = this._layoutItems[this._lastValidIndex + 1];

                // find out if current item will fit in current group based on
                // size of nextItem and group direction (when we attempt to
                // add an item that doesn't fit, nextItem is wrapped in a new group)
                if(this.CanAddItemToGroup(currentItem, nextItem, this._viewportSize))
                {
                    this.AddItemToGroup(currentItem, nextItem);
                }
                else
                {
                    this.StartNewGroup(currentItem, nextItem);
                }
                this._lastValidIndex++;
            }

            this._isLayoutInvalid = false;
            this.SetExtents(this.GetGroupExtents(this._lastValidIndex));
            if(this.ScrollOwner != null)
            {
                this.ScrollOwner.InvalidateScrollInfo();
            }
        }

        /// <summary>
        /// Exactly filling the viewport still counts as fitting. With a zero viewport, before the
        /// first arrange, any item with positive size fails to fit, so each item opens its own
        /// group.
        /// </summary>
        private bool CanAddItemToGroup(LayoutWrapper currentItem, LayoutWrapper nextItem, Size viewportSize)
        {
            if(this.IsHorizontal) { return (currentItem.Right + nextItem.Width) <= viewportSize.Width; }
            return (currentItem.Bottom + nextItem.Height) <= viewportSize.Height;
        }

        /// <summary>
        /// The next item shares the current item's start on the wrapping axis and is placed at the
        /// current item's far edge on the other axis. It also inherits the group's start index.
        /// </summary>
        private void AddItemToGroup(LayoutWrapper currentItem, LayoutWrapper nextItem)
        {
            if(this.IsHorizontal)
            {
                nextItem.Top = currentItem.Top;
                nextItem.Left = currentItem.Right;
                nextItem.GroupOffset = nextItem.Top;
            }
            else
            {
                nextItem.Top = currentItem.Bottom;
                nextItem.Left = currentItem.Left;
                nextItem.GroupOffset = nextItem.Left;
            }
            nextItem.GroupStartIndex = currentItem.GroupStartIndex;
        }

        /// <summary>
        /// GetGroupExtents on the closing group's last item stamps that group's end index and
        /// extent. The new group then starts at that extent on the wrapping axis and at 0 on the
        /// other.
        /// </summary>
        private void StartNewGroup(LayoutWrapper currentItem, LayoutWrapper nextItem)
        {
            if(this.IsHorizontal)
            {
                nextItem.Top = this.GetGroupExtents(this._lastValidIndex);
                nextItem.Left = 0.0;
                nextItem.GroupOffset = nextItem.Top;
            }
            else
            {
                nextItem.Top = 0.0;
                nextItem.Left = this.GetGroupExtents(this._lastValidIndex);
                nextItem.GroupOffset = nextItem.Left;
            }

            nextItem.GroupStartIndex = this._lastValidIndex + 1;
        }

        /// <summary>
        /// Walks from the given last item back to its group's start, stamping GroupEndIndex and
        /// finding the largest far edge (Bottom for rows, Right for columns). That value is then
        /// written as every member's GroupExtent. For example, a row with bottoms 80, 120 and 95
        /// gets extent 120, which is where the next row begins. A negative index returns NaN.
        /// </summary>
        private double GetGroupExtents(int endOfGroupIndex)
        {
            if((endOfGroupIndex < 0) || (endOfGroupIndex > this._layoutItems.Count))
                return Double.NaN;

            LayoutWrapper endOfGroupItem = this._layoutItems[endOfGroupIndex];
            double maxExtent = Double.MinValue;

            int startOfGroup = endOfGroupItem.GroupStartIndex;
            for(int itemIndex = endOfGroupIndex;itemIndex >= startOfGroup;itemIndex--)
            {
                LayoutWrapper groupItem = this._layoutItems[itemIndex];
                groupItem.GroupEndIndex = endOfGroupIndex;

                double extent = (this.IsHorizontal) ? groupItem.Bottom : groupItem.Right;
                if(extent > maxExtent)
                {
                    maxExtent = extent;
                }
            }

            for(int itemIndex = endOfGroupIndex;itemIndex >= startOfGroup;itemIndex--)
            {
                this._layoutItems[itemIndex].GroupExtent = maxExtent;
            }

            return maxExtent;
        }

        /// <summary>
        /// Only the wrapping-axis extent is set here; the other axis is kept equal to the viewport
        /// in OnViewportSizeChanged.
        /// </summary>
        private void SetExtents(double finalGroupExtent)
        {
            if(this.IsHorizontal) { this.ExtentHeight = finalGroupExtent; }
            else { this.ExtentWidth = finalGroupExtent; }
        }

        /// <summary>
        /// Runs two binary searches that jump whole groups at a time. The first finds the group
        /// whose span contains the scroll offset (GroupOffset &lt; offset &lt;= GroupExtent) and
        /// takes its start index. The second finds the group containing offset plus viewport and
        /// takes its end index. For example, with rows 0–100 (items 0–2), 100–220 (3–5) and 220–300
        /// (6–8), offset 120 and viewport 150, the result is items 3 through 8.
        /// </summary>
        private bool CalculateVisibleIndices()
        {
            // determine first and last visible items based on wrapped layout and
            // scroll position (horzontal or vertical doesn't matter here, just
            // need to know which items are visible in the viewport)
            IndexRange visibleRange = new IndexRange(0, this._layoutItems.LastIndex());
            IndexRange lastVisibleRange = new IndexRange(0, visibleRange.End);
            double firstVisibleExtent = this.IsHorizontal ? this.VerticalOffset : this.HorizontalOffset;
            // Starts from the previous first visible item when it is still in range, so small
            // scrolls often resolve on the first check.
            LayoutWrapper candidate = this.GetInitialFirstItemCandidate(visibleRange);

            // keep refining search (binary search) until we find the first visible item
            while(!visibleRange.Resolved)
            {
                if((candidate.GroupOffset < firstVisibleExtent) && (candidate.GroupExtent >= firstVisibleExtent))
                {
                    // found first visible item
                    visibleRange.Resolve(candidate.GroupStartIndex);
                    // The last visible item cannot come before the end of the first visible group,
                    // so that end becomes the lower bound of the second search.
                    lastVisibleRange.ConstrainStart(candidate.GroupEndIndex);
                }
                else if(candidate.GroupExtent < firstVisibleExtent)
                {
                    // group ends before first visible extent so move forward
                    visibleRange.ConstrainStart(candidate.GroupEndIndex + 1);
                    lastVisibleRange.ConstrainStart(candidate.GroupEndIndex + 1);
                }
                else if(candidate.GroupOffset >= firstVisibleExtent)
                {
                    // group offset is beyond first visible extent so move backward
                    visibleRange.ConstrainEnd(candidate.GroupStartIndex - 1);
                }
                candidate = this._layoutItems[visibleRange.Midpoint];
            }

            // last visible extent is based on first visible extent because we
            // attempt to refine our estimation of the first visible item based
            // on current scroll position (if that item is shortly after the
            // previously determined first visible item, that could save us
            // some time)
            double lastVisibleExtent = this.IsHorizontal ? this.ViewportHeight : this.ViewportWidth;
            // The far visible edge is the scroll offset plus the viewport length on the wrapping
            // axis.
            lastVisibleExtent += firstVisibleExtent;

            candidate = this.GetInitialLastItemCandidate(lastVisibleRange);

            // keep refining search (binary search) until we find the last visible item
            while(!lastVisibleRange.Resolved)
            {
                if((candidate.GroupOffset <= lastVisibleExtent) && (candidate.GroupExtent > lastVisibleExtent))
                {
                    // found last visible item
                    lastVisibleRange.Resolve(candidate.GroupEndIndex);
                }
                else if(candidate.GroupOffset > lastVisibleExtent)
                {
                    // candidate group offset is beyond last visible extent so move backward
                    lastVisibleRange.ConstrainEnd(candidate.GroupStartIndex - 1);
                }
                else if(candidate.GroupExtent <= lastVisibleExtent)
                {
                    // candidate group ends before last visible extent so move forward
                    lastVisibleRange.ConstrainStart(candidate.GroupEndIndex + 1);
                }
                candidate = this._layoutItems[lastVisibleRange.Midpoint];
            }

            // Reads each resolved range's Start as the found index. The result tells
            // MeasureOverride whether the range changed.
            return this.UpdateVisibleIndices(visibleRange.Start, lastVisibleRange.Start);
        }

        private LayoutWrapper GetInitialFirstItemCandidate(IndexRange firstIndexRange)
        {
            if((this._visibleIndices != null) && firstIndexRange.InRange(this._visibleIndices.Start))
            {
                return this._layoutItems[this._visibleIndices.Start];
            }

            return this._layoutItems[firstIndexRange.Midpoint];
        }

        private LayoutWrapper GetInitialLastItemCandidate(IndexRange lastIndexRange)
        {
            if((this._visibleIndices != null) && lastIndexRange.InRange(this._visibleIndices.End))
            {
                return this._layoutItems[this._visibleIndices.End];
            }

            return this._layoutItems[lastIndexRange.Midpoint];
        }

        /// <summary>
        /// Returns false when the range is unchanged, letting MeasureOverride skip realising
        /// containers. The first call always returns true because _visibleIndices is null.
        /// </summary>
        private bool UpdateVisibleIndices(int firstVisibleIndex, int lastVisibleIndex)
        {
            if((this._visibleIndices != null)
                    && (firstVisibleIndex == this._visibleIndices.Start)
                    && (lastVisibleIndex == this._visibleIndices.End))
            {
                return false;
            }

            this._visibleIndices = new IndexRange(firstVisibleIndex, lastVisibleIndex);
            return true;
        }

        /// <summary>
        /// Evaluated only when CalculateVisibleIndices returned false, and by then _visibleIndices
        /// has been set.
        /// </summary>
        private bool AnyNewItemsInVisibleRange()
        {
            if(this._hasBeenReset) { return true; }
            return (this._newItemIndices != null) && this._visibleIndices.AnyInRange(this._newItemIndices);
        }

        /// <summary>
        /// RequiresLayoutUpdate compares against the old viewport, so it must run before the new
        /// size is stored. The non-wrapping extent is set to the new viewport size, so that axis
        /// never scrolls.
        /// </summary>
        private void OnViewportSizeChanged(Size newSize)
        {
            if(this.RequiresLayoutUpdate(newSize))
            {
                this.InvalidateLayout(-1, false);
            }

            this.ViewportHeight = newSize.Height;
            this.ViewportWidth = newSize.Width;
            if(this.IsHorizontal) { this.ExtentWidth = newSize.Width; }
            else { this.ExtentHeight = newSize.Height; }
            this.InvalidateMeasure();
            if(this.ScrollOwner != null) { this.ScrollOwner.InvalidateScrollInfo(); }
        }

        /// <summary>
        /// When the wrapping dimension shrinks, it checks the last item of each group, walking
        /// backward by group start; in a row placed left to right, the last item has the largest
        /// right edge. When the dimension grows, it checks whether any group's first item would now
        /// fit after the previous group's last item. For example, if width grows from 300 to 400, a
        /// row ending at 220 followed by an item of width 150 fits (370 &lt;= 400), so the layout
        /// must be redone.
        /// </summary>
        private bool RequiresLayoutUpdate(Size newSize)
        {
            if((this._layoutItems.Count > 0) && this.CanSizeChangeAffectLayout(newSize))
            {
                if(this.HasSizeDecreased(newSize))
                {
                    // if size has decreased in either dimension, check from last item
                    // backwards until we find an item that doesn't overflow its group
                    // (most likely this first item will be the last item)
                    int groupIndex = this._layoutItems.LastIndex();
                    while(groupIndex >= 0)
                    {
                        LayoutWrapper groupStart = this._layoutItems[groupIndex];
                        if(this.DoesItemOverflow(groupStart, newSize)) { return true; }
                        groupIndex = groupStart.GroupStartIndex - 1;
                    }
                    return false;
                }

                // if size has increased in either dimension, check from first group (wrapped layout
                // only) until we find two contiguous groups which could share an extra item (if any
                // other groups could share an extra item, these first groups would also, so there's
                // no need to check the entire item collection)
                int groupEndIndex = this._layoutItems[0].GroupEndIndex;
                int lastItemIndex = this._layoutItems.LastIndex();
                while(groupEndIndex <= lastItemIndex - 1)
                {
                    LayoutWrapper groupEnd = this._layoutItems[groupEndIndex];
                    LayoutWrapper nextGroupStart = this._layoutItems[groupEndIndex + 1];
                    if(this.CanAddItemToGroup(groupEnd, nextGroupStart, newSize)) { return true; }
                    groupEndIndex = nextGroupStart.GroupEndIndex;
                }
            }

            return false;
        }

        /// <summary>
        /// Only the wrapping dimension can change grouping: width for rows, height for columns.
        /// </summary>
        private bool CanSizeChangeAffectLayout(Size newSize)
        {
            if(this.IsHorizontal) { return (newSize.Width != this.ViewportWidth); }
            return (newSize.Height != this.ViewportHeight);
        }

        private bool HasSizeDecreased(Size newSize)
        {
            if(this.IsHorizontal) { return (newSize.Width < this.ViewportWidth); }
            return (newSize.Height < this.ViewportHeight);
        }

        /// <summary>
        /// An item overflows when its far edge on the wrapping dimension passes the new viewport
        /// size.
        /// </summary>
        private bool DoesItemOverflow(LayoutWrapper item, Size newSize)
        {
            if(this.IsHorizontal) { return (item.Right > newSize.Width); }
            return (item.Bottom > newSize.Height);
        }

        /// <summary>
        /// Items the calculator rejects get zero size, so they take no space until they are
        /// realised and measured; the error text is discarded.
        /// </summary>
        private LayoutWrapper CreateLayoutWrapper(object item)
        {
            Size size;
            string errorInfo;
            if(this._itemSizeCalculator.IsValidItem(item, out errorInfo))
            {
                size = this._itemSizeCalculator.CalculateItemSize(item);
            }
            else
            {
                size = new Size(0, 0);
            }
            return new LayoutWrapper(this, item, size);
        }

        /// <summary>
        /// A generator position with offset 0 refers to the realised child at that index, so this
        /// returns the item index that child shows.
        /// </summary>
        private int ItemIndexFromChildIndex(int childIndex)
        {
            return this.ItemContainerGenerator.IndexFromGeneratorPosition(new GeneratorPosition(childIndex, 0));
        }

        /// <summary>
        /// The axis that no longer wraps gets extent equal to the viewport, and its offset is
        /// passed back through the setter. The getter now clamps it to 0, so a stored horizontal
        /// offset of 250 becomes 0. The whole list is then laid out again along the new axis.
        /// </summary>
        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VirtualisingWrapPanel wrapPanel = d as VirtualisingWrapPanel;
            if(wrapPanel != null)
            {
                if(wrapPanel.IsHorizontal)
                {
                    wrapPanel.ExtentWidth = wrapPanel.ViewportWidth;
                    wrapPanel.SetHorizontalOffset(wrapPanel.HorizontalOffset);
                }
                else
                {
                    wrapPanel.ExtentHeight = wrapPanel.ViewportHeight;
                    wrapPanel.SetVerticalOffset(wrapPanel.VerticalOffset);
                }

                wrapPanel.InvalidateLayout(-1);
            }
        }
    }
}
