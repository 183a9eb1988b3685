/*
 * Builds the items of one live preview page: each item that is not already a LivePreviewCanvasItem
 * gets one as its container, created with this control's SelectionManager, and is sized and placed
 * from the descriptor's canvas coordinates through Canvas attached properties. BringItemIntoView
 * scrolls the container of a given descriptor into view with padding.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.DesignerModel;

#nullable disable

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// LivePreviewPageItemsControl is responsible for producing and displaying the
    /// LivePreviewCanvasItems (wrappers for report items) which make up a designer
    /// report page.
    /// </summary>
    public partial class LivePreviewPageItemsControl : ItemsControl
    {
        private SelectionManager _selectionManager;

        public SelectionManager SelectionManager
        {
            get { return _selectionManager; }
            set { _selectionManager = value; }
        }

        public LivePreviewPageItemsControl(SelectionManager selectionManager)
        {
            this.SelectionManager = selectionManager;
            InitializeComponent();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is LivePreviewCanvasItem;
        }

        /// <summary>
        /// Each container keeps the SelectionManager current at its creation; assigning a new one
        /// later does not reach containers already generated.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new LivePreviewCanvasItem(this.SelectionManager);
        } 

        /// <summary>
        /// Content is set first, which also sets the z-order and subscribes to the descriptor.
        /// Sizes are clamped to at least 1, so a CanvasWidth of 0 still gives a 1-unit-wide item.
        /// Canvas.Top and Canvas.Left take effect only when the items panel is a Canvas.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            LivePreviewCanvasItem livePreviewCanvasItem = element as LivePreviewCanvasItem;

            if (livePreviewCanvasItem != null)
            {
                livePreviewCanvasItem.Content = item;
                
                PageItemDescriptor pageItemDescriptor = item as PageItemDescriptor;
                
                if (pageItemDescriptor != null)
                {
                    livePreviewCanvasItem.Width = Math.Max(1, pageItemDescriptor.CanvasWidth);
                    livePreviewCanvasItem.Height = Math.Max(1, pageItemDescriptor.CanvasHeight);
                    livePreviewCanvasItem.ToolTip = pageItemDescriptor.ToolTip;
                    Canvas.SetTop(livePreviewCanvasItem, pageItemDescriptor.CanvasTop);
                    Canvas.SetLeft(livePreviewCanvasItem, pageItemDescriptor.CanvasLeft);
                }
            }
        }

        public void BringItemIntoView(PageItemDescriptor pageItemDescriptor)
        {
            // ContainerFromItem returns null when no container exists for the descriptor, and then
            // nothing scrolls.
            LivePreviewCanvasItem item = this.ItemContainerGenerator.ContainerFromItem(pageItemDescriptor) as LivePreviewCanvasItem;
            if (item != null) 
            {
                Rect viewRect = new Rect(-LivePreviewCanvasItem.BringInToViewExtension, -LivePreviewCanvasItem.BringInToViewExtension, item.ActualWidth + (LivePreviewCanvasItem.BringInToViewExtension * 2), item.ActualHeight + (LivePreviewCanvasItem.BringInToViewExtension * 2));
                item.BringIntoView(viewRect);
            }
        }
    }
}
