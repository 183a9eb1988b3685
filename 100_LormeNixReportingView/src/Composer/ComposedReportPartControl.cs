using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.Helper;
using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Math = System.Math;

namespace LormeNix.Reporting.View.Composer
{
    public class ComposedReportPartControl : UserControl, INotifyPropertyChanged, IComponentConnector
    {
        ComposerWorkspaceView _workspaceView;
        DragDropHelper.DropPreviewAdorner _dragOverlay;
        IEnumerable _stackedContainersView;
        double _horizontalDragOffset;
        double _verticalDragOffset;
        internal ComposedReportPartControl _composedReportPartControl;
        internal ItemsControl _stackedBlocksItemsControl;
        internal LormeNix.Reporting.View.Composer.FloatingBlockContainerControl _pageFloatingBlocksControl;
        private bool _contentLoaded;

        /// <summary>
        /// Parent workspace that owns this control.  Standalone controls of this class will not have
        /// this value.
        /// </summary>
        public ComposerWorkspaceView WorkspaceView
        {
            get
            {
                if (_workspaceView == null)
                {
                    _workspaceView = ComposerWorkspaceView.GetWorkspaceView(this);
                }

                return _workspaceView;
            }
        }

        /// <summary>
        /// Identifies the <see cref="ShowStackedBlocks"/> dependency property
        /// </summary>
        public static DependencyProperty ShowStackedBlocksProperty =
            DependencyProperty.Register("ShowStackedBlocks", typeof(bool), typeof(ComposedReportPartControl),
                new PropertyMetadata(true));

        /// <summary>
        /// Determines if the control will display containers that present content to the left or right
        /// of the main report part content.
        /// </summary>
        public bool ShowStackedBlocks { get => (bool)GetValue(ShowStackedBlocksProperty); set => SetValue(ShowStackedBlocksProperty, value); }

        /// <summary>
        /// Identifies the <see cref="ShowFloatingBlocks"/> dependency property
        /// </summary>
        public static DependencyProperty ShowFloatingBlocksProperty =
            DependencyProperty.Register("ShowFloatingBlocks", typeof(bool), typeof(ComposedReportPartControl), new PropertyMetadata(true));

        /// <summary>
        /// Determines if the control will display containers that float within the page and present
        /// content on top of the main report part content of the page.
        /// </summary>
        public bool ShowFloatingBlocks { get => (bool)GetValue(ShowFloatingBlocksProperty); set => SetValue(ShowFloatingBlocksProperty, value); }

        /// <summary>
        /// Identifies the <see cref="StackFromBottom"/> dependency property
        /// </summary>
        public static DependencyProperty StackFromBottomProperty =
            DependencyProperty.Register("StackFromBottom", typeof(bool), typeof(ComposedReportPartControl));

        public bool StackFromBottom { get => (bool)GetValue(StackFromBottomProperty); set => SetValue(StackFromBottomProperty, value); }

        /// <summary>
        /// Identifies the <see cref="IsBody"/> dependency property
        /// </summary>
        public static DependencyProperty IsBodyProperty =
            DependencyProperty.Register("IsBody", typeof(bool), typeof(ComposedReportPartControl));

        /// <summary>
        /// Determines if the control will show the body or header/footer representation.  IsBody is true 
        /// when the control is used for the body and false when the control is used for the header/footer.
        /// </summary>
        public bool IsBody { get => (bool)GetValue(IsBodyProperty); set => SetValue(IsBodyProperty, value); }

        /// <summary>
        /// Returns true when the isBody propertu is false.
        /// </summary>
        public bool IsHeaderOrFooter { get => !IsBody; }

        /// <summary>
        /// Identifies the <see cref="CurrentPage"/> dependency property.
        /// </summary>
        public static DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("CurrentPage", typeof(int), typeof(ComposedReportPartControl), new PropertyMetadata(-1));

        /// <summary>
        /// Determines the current page whose containers will be visible.  CurrentPage = -1 
        /// makes containers on all pages visible.
        /// </summary>
        public int CurrentPage { get => (int)GetValue(CurrentPageProperty); set => SetValue(CurrentPageProperty, value); }

        /// <summary>
        /// Identifies the <see cref="StackedContainers"/> dependency property.
        /// </summary>
        public static DependencyProperty StackedContainersProperty =
            DependencyProperty.Register("StackedContainers", typeof(IEnumerable), typeof(ComposedReportPartControl), new PropertyMetadata(null));

        public IEnumerable StackedContainers { get => GetValue(StackedContainersProperty) as IEnumerable; set => SetValue(StackedContainersProperty, value); }

        /// <summary>
        /// This property maintains the original block stack and is bound to the list view control.  Changes to the block stack are
        /// the result of moving a block with the mouse.  These changes are allowed to flow to the list view.   
        /// However.the block stack should not be altered until after the source collection changes *and* the x-axis of the block is 
        /// changed.  
        /// 
        /// The _pageFloatingBlocksControl must be provided with a stable block stack that is not altered until the x-axis change occurs.
        /// When the x-axix change occurs the block stack will be updated and the floating control is allowed to update.  
        /// 
        /// This has the effect of freezing the floating block breadcrumb display until after the mouse is released and the All filter state is
        /// no longer in effect.
        /// 
        /// See <seealso cref="OnStackedContainerDragCompleted"/>.
        /// </summary>
        public IEnumerable StackedContainersView { get => _stackedContainersView; 
            set
            {
                if (_stackedContainersView != value)
                {
                    _stackedContainersView = value;
                    OnLightWeightPropertyChanged(nameof(StackedContainersView));
                }
            } 
        }
        /// <summary>
        /// Determines if this control is displaying the first page.
        /// </summary>
        public bool IsFirstPage { get => CurrentPage == 0; }

        
        public ComposedReportPartControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Located the parent <see cref="ComposedReportPartControl"/> by traversing the visual parent.
        /// </summary>
        /// <param name="child">The starting point.</param>
        /// <returns>If the parent is found it is returned, otherwise null is returned.</returns>
        public static ComposedReportPartControl GetReportPartView(FrameworkElement child)
        {
            for (DependencyObject obj = child; obj != null; obj = VisualTreeHelper.GetParent(obj))
            {
                ComposedReportPartControl result = obj as ComposedReportPartControl;
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        #region Drop

        /// <summary>
        /// Show or hide a horizontal line near the selected stacked container to indicate where a new block will 
        /// be inserted into the <see cref="StackedContainers"/>.
        /// </summary>
        /// <param name="itemIndex">The index of the stacked container that will receive the marker line. To hide the marker pass any value
        /// less than zero.</param>
        public void ShowInsertionMarker(int itemIndex)
        {
            // If we have any items, get the ContentPresenter of the requested item (or the last one if requested
            // index is out of bound)
            if (_stackedBlocksItemsControl.Items.Count > 0)
            {
                bool showTopMarker = true;
                if (itemIndex >= _stackedBlocksItemsControl.Items.Count)
                {
                    itemIndex = _stackedBlocksItemsControl.Items.Count - 1;
                    showTopMarker = false;
                }

                int index = 0;
                foreach (object stackedContainer in _stackedBlocksItemsControl.Items)
                {
                    Control control = ControlFromStackedContainer(stackedContainer);
                    if (index == itemIndex)
                    {
                        SetInsertionMarker(control, showTopMarker, !showTopMarker);
                    }
                    else
                    {
                        // Clear the markers on every other item.
                        SetInsertionMarker(control, false, false);
                    }

                    index++;
                }
            }
        }

        /// <summary>
        /// Event handler for the DragOver event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event data.</param>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            var workspaceView = WorkspaceView;
            if (workspaceView != null)
            {
                var dragData = e.Data.GetData(typeof(object));
                WorkspaceDragDropInfo dragInfo =
                    new WorkspaceDragDropInfo(WorkspaceDragAction.GlobalDrag, dragData, DataContext, e.GetPosition(this));
                if (workspaceView.CanExecuteDropCommand(dragInfo))
                {
                    // Insertion markers are only needed for block dragging, not field dragging.
                    if (NeedsInsertionMarkers(dragData))
                    {
                        int insertIndex = GetInsertIndex(e.GetPosition(_stackedBlocksItemsControl));
                        ShowInsertionMarker(insertIndex);
                    }

                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                }
                else
                {
                    ShowInsertionMarker(-1);
                }
            }
        }

        /// <summary>
        /// Event handler for the Drop event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event data.</param>
        private void OnDrop(object sender, DragEventArgs e)
        {
            var workspaceView = WorkspaceView;
            ShowInsertionMarker(-1);

            if (workspaceView != null)
            {
                var dragData = e.Data.GetData(typeof(object));
                WorkspaceDragDropInfo dragInfo =
                    new WorkspaceDragDropInfo(WorkspaceDragAction.GlobalDrag, dragData, DataContext, e.GetPosition(this));

                // Insertion markers are only needed for block dragging, not field dragging.
                if (NeedsInsertionMarkers(dragData))
                {
                    int insertIndex = GetInsertIndex(e.GetPosition(_stackedBlocksItemsControl));
                    if (insertIndex >= 0 && insertIndex < _stackedBlocksItemsControl.Items.Count)
                    {
                        dragInfo.InsertAfter = _stackedBlocksItemsControl.Items[insertIndex];
                    }
                }

                if (workspaceView.FireDropCommand(dragInfo))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// values returned indicate where a new block will be inserted relative to existing blocks. When this is the 
        /// case arrows/markers are set to indicate the insertion location.
        /// </summary>
        /// <param name="dragData">data from the e.Data.GetData call in OnDragOver and OnDrop.</param>
        /// <returns>True when insertion markers are needed for the dragged data.</returns>
        private bool NeedsInsertionMarkers(object dragData)
        {
            bool needsMarkers = false;
            if (dragData is ReportBlock block && block.BlockType == BlockLayoutType.Floating)
            {
                if (block.TargetRegion == TargetRegion.AnyRegion)
                {
                    needsMarkers = true;
                }
                else
                {
                    if (IsBody)
                    {
                        needsMarkers = block.TargetRegion == TargetRegion.Body;
                    }
                    else
                    {
                        if (StackFromBottom)
                        {
                            needsMarkers = block.TargetRegion == TargetRegion.PageFooter;
                        }
                        else
                        {
                            needsMarkers = block.TargetRegion == TargetRegion.PageHeader;
                        }
                    }
                }
            }
            return needsMarkers;
        }

        /// <summary>
        /// Event handler for the DragLeave event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event data.</param>
        private void OnDragLeave(object sender, DragEventArgs e)
        {
            ShowInsertionMarker(-1);
        }

        #endregion

        #region StackedContainers

        /// <summary>
        /// Filters elements of the enumerable so only containers with a corresponding
        /// <see cref="LormeNix.Reporting.ComposerModel.Document.ReportBlockContainer.PageNumber"/> appear.
        /// </summary>
        /// <param name="objectToFilter">The current element of the enumerable.</param>
        /// <returns>If the current element appears on the page it is included, otherwise it is not.</returns>
        private bool FilterByPageNumber(object objectToFilter)
        {
            int def = CurrentPage;
            if (def < 0)
            {
                return true;
            }

            ReportBlockContainer container = objectToFilter as ReportBlockContainer;
            return container?.PageNumber == def;
        }

        private void OnStackedContainerDragStarted(object sender, DragStartedEventArgs e)
        {
            // Nothing to configure if there are not multiple items in the stack.
            if (_dragOverlay == null && _stackedBlocksItemsControl.Items.Count > 1)
            {
                var containerControl = (FrameworkElement)sender;
                var container = containerControl.DataContext;

                // Create an overlay image of the drag at 40% opacity
                string template = sender is AlternateBlockContainerControl ? "_alternateBlockTemplate" : "_floatingBlockTemplate";
                var overlayContentPresenter = new ContentPresenter();
                overlayContentPresenter.Content = container;
                overlayContentPresenter.Resources.MergedDictionaries.Add(Resources);
                overlayContentPresenter.ContentTemplate = (DataTemplate)FindResource(template);
                overlayContentPresenter.Opacity = 0.4;
                overlayContentPresenter.Width = containerControl.ActualWidth;
                overlayContentPresenter.Height = containerControl.ActualHeight;
                _dragOverlay = new DragDropHelper.DropPreviewAdorner(_stackedBlocksItemsControl, overlayContentPresenter);
                _dragOverlay.DataContext = container;

                double zoomRate = WorkspaceView?.ZoomRate ?? 1.0;
                var mouseLocation = Mouse.GetPosition(containerControl);
                var offsetPoint = Mouse.GetPosition(_stackedBlocksItemsControl);
                _horizontalDragOffset = offsetPoint.X - mouseLocation.X;
                _verticalDragOffset = offsetPoint.Y - mouseLocation.Y;
                _dragOverlay.LeftOffset = _horizontalDragOffset * zoomRate;
                _dragOverlay.TopOffset = _verticalDragOffset * zoomRate;

                var adornerLayer = AdornerLayer.GetAdornerLayer(_stackedBlocksItemsControl);
                adornerLayer.Add(_dragOverlay);
            }
        }

        private void OnStackedContainerDragDelta(object sender, DragDeltaEventArgs e)
        {
            if(_dragOverlay != null)
            {
                double zoomRate = WorkspaceView?.ZoomRate ?? 1.0;
                double left = _horizontalDragOffset + e.HorizontalChange;
                double top = _verticalDragOffset + e.VerticalChange;

                // bound the edges of the drag overlay to stay within the panel
                double maxHorizOffset = _stackedBlocksItemsControl.ActualWidth - _dragOverlay.ActualWidth;
                double maxVertOffset = _stackedBlocksItemsControl.ActualHeight - _dragOverlay.ActualHeight;

                left= Math.Min(Math.Max(left, 0), maxHorizOffset);
                top = Math.Min(Math.Max(top, 0), maxVertOffset);
                _dragOverlay.LeftOffset = left * zoomRate;
                _dragOverlay.TopOffset = top * zoomRate;

                ShowInsertionMarker(GetInsertIndex());
            }
        }

        private void OnStackedContainerDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Nothing to configure if there are not multiple items in the stack.
            if (_dragOverlay != null)
            {
                object dragged = null;
                var container = _dragOverlay.DataContext;
                int newPosition = GetInsertIndex();
                int currentPosition = _stackedBlocksItemsControl.Items.IndexOf(container);
                int lastPosition = _stackedBlocksItemsControl.Items.Count - 1;

                // Remove the adorner
                var adornerLayer = AdornerLayer.GetAdornerLayer(_stackedBlocksItemsControl);
                adornerLayer.Remove(_dragOverlay);
                _dragOverlay = null;

                ShowInsertionMarker(-1);

                // If index is valid, get the dragged beside object.
                if (newPosition < _stackedBlocksItemsControl.Items.Count)
                {
                    if (newPosition == currentPosition)
                    {
                        return;
                    }

                    dragged = _stackedBlocksItemsControl.Items[newPosition];
                }
                else if (currentPosition == lastPosition)
                {
                    return;
                }

                var workspaceView = WorkspaceView;
                if (workspaceView != null)
                {
                    WorkspaceDragDropInfo dragInfo =
                       new WorkspaceDragDropInfo(WorkspaceDragAction.CollectionItemDrag, container, dragged, new Point(0, 0));
                    workspaceView.FireDragMoveCommand(dragInfo);
                }
            }
        }

        #endregion

        #region Utility

        /// <summary>
        /// Set a marker line above or below an item specified by the corresponding method.
        /// </summary>
        /// <param name="ctrl">Identifies the target control that will receive the marker line.</param>
        /// <param name="showTop">True to show a marker line above.</param>
        /// <param name="showBottom">True to show a marker line below</param>
        private static void SetInsertionMarker(Control ctrl, bool showTop, bool showBottom)
        {
            if (ctrl is AlternateBlockContainerControl altContainerControl)
            {
                altContainerControl.ShowTopMarker = showTop;
                altContainerControl.ShowBottomMarker = showBottom;
            }
            else if (ctrl is LormeNix.Reporting.View.Composer.FloatingBlockContainerControl floatContainerControl)
            {
                floatContainerControl.ShowTopMarker = showTop;
                floatContainerControl.ShowBottomMarker = showBottom;
            }
        }

        /// <summary>
        /// Retrieve an editing container control corresponding to the given stacked container.
        /// This is necessary because the top or bottom marker properties need to be controlled 
        /// from outside of the editing container.
        /// </summary>
        /// <param name="stackedContainer">Identifies the stacked container for which an editing control is needed.</param>
        /// <returns>The editing container control or <values>NULL</values> if it can not be found.</returns>
        private Control ControlFromStackedContainer(object stackedContainer)
        {
            Control result = null;

            if (stackedContainer != null)
            {
                // we want the single FrameworkElement in the DataTemplate so we can access its controls via FindName
                ContentPresenter itemPresenter = _stackedBlocksItemsControl.ItemContainerGenerator.ContainerFromItem(stackedContainer) as ContentPresenter;
                if (itemPresenter != null)
                {
                    if (VisualTreeHelper.GetChild(itemPresenter, 0) is FrameworkElement templateRoot && templateRoot.FindName("_blockContainerControl") is Control itemInVisualTree)
                    {
                        result = itemInVisualTree;
                    }
                }
            }

            return result;
        }

        private int GetInsertIndex()
        {
            var mousePosition = Mouse.GetPosition(_stackedBlocksItemsControl);
            return GetInsertIndex(mousePosition);
        }

        private int GetInsertIndex(Point position)
        {
            double y = 0.0;
            int i = 0;

            if (_stackedBlocksItemsControl.Items.Count > 0)
            {
                foreach (object stackedContainer in _stackedBlocksItemsControl.Items)
                {
                    Control ctrl = ControlFromStackedContainer(stackedContainer);
                    if (ctrl != null)
                    {
                        double prevY = y;
                        y += ctrl.ActualHeight;

                        // Compute if the mouse is more close to the item or to the next one
                        double middle = (y + prevY) * 0.5;

                        // Trigger the first time we past the mouse pointer
                        if (position.Y <= y)
                        {
                            return position.Y < middle ? i : i + 1;
                        }
                    }

                    i++;
                }
            }
            else
            {
                i = -1;
            }

            return i;
        }
        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Raised when properties on this object are replaced or changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of property that changed in whole model or user control.</param>
        private void OnLightWeightPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Handles any changes to the page number control and refreshes the grid.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == CurrentPageProperty)
            {
                // when we change the current page number we always need to filter the body in the collection
                // view.  However only,update the stackedcontainerview and refresh the gui when the host workspace
                // is for the body
                if (IsBody)
                {
                    if (_stackedContainersView is ICollectionView collectionView)
                    {
                        collectionView.Refresh();
                    }
                }
                else
                {
                    // Disable the header or footer controls on all pages other than the first one.  Identical
                    // controls appear on every page and multiple events to expand sizes cause a horizontal
                    // display problem when the composer container opens.  Its much simpler to just disable it
                    // beyond the first page.
                    _stackedBlocksItemsControl.IsEnabled = ((int)e.NewValue) == 0;
                }

                OnLightWeightPropertyChanged(nameof(IsFirstPage));
            }
            else if (e.Property == StackedContainersProperty)
            {
                if (e.NewValue == null)
                {
                    StackedContainersView = null;
                }
                else
                {
                    // only add a filter on the body workspace controls.
                    if (IsBody)
                    {
                        ICollectionView collectionView = CollectionViewSource.GetDefaultView(e.NewValue);
                        collectionView.Filter = new Predicate<object>(FilterByPageNumber);
                        StackedContainersView = collectionView;
                    }
                    else
                    {
                        // the header and footer should always be on page  one.
                        StackedContainersView = e.NewValue as IEnumerable;
                    }
                }
            }
            else if (e.Property == IsBodyProperty)
            {
                OnLightWeightPropertyChanged("IsHeaderOrFooter");
            }
        }

        #endregion

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [DebuggerNonUserCode()]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Uri resourceLocater = new Uri("/LormeNix.Reporting.View;component/composer/composedreportpartcontrol.xaml", UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    _composedReportPartControl = ((ComposedReportPartControl)(target));
                    this._composedReportPartControl.DragOver += new DragEventHandler(OnDragOver);
                    this._composedReportPartControl.Drop += new DragEventHandler(OnDrop);
                    this._composedReportPartControl.DragLeave += new DragEventHandler(OnDragLeave);
                    return;

                case 2:
                    _stackedBlocksItemsControl = ((ItemsControl)(target));
                    return;

                case 3:
                    _pageFloatingBlocksControl = ((FloatingBlockContainerControl)(target));
                    return;
            }
            _contentLoaded = true;   
        }
    }
}
