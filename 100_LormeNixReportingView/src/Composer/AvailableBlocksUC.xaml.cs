/*
 * Shows the available report blocks and lets the user drag one out. A preview mouse press records
 * the block under the pointer and the start point. Moving the mouse past the system drag distance
 * starts a drag that carries the block as data of type object. Releasing the button first cancels
 * the pending drag. The control also restores the options expander state from window settings on
 * first load, focuses the search box when it appears, commits search text on Enter, and scrolls
 * the selected category into view.
 */
namespace LormeNix.Reporting.View.Composer
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;
    using LormeNix.Reporting.Controls;
    using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
    using System.Windows;
    using ActiproSoftware.Windows.Media;
    using LormeNix.Reporting.Controls.WindowStates;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for AvailableBlocksUC.xaml
    /// </summary>
    public partial class AvailableBlocksUC : UserControl
    {

        public static readonly DependencyProperty IsDragAndDropEnabledProperty =
            DependencyProperty.Register("IsDragAndDropEnabled", typeof(bool), typeof(AvailableBlocksUC),
            new PropertyMetadata(true));

        /// <summary>
        /// Null means no drag is pending. It is set only when a press lands on a list item and is
        /// cleared by release, by a new press or when the drag starts.
        /// </summary>
        private Point? _dragStart;

        private ReportBlock _draggedBlock;

        public AvailableBlocksUC()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(AvailableBlocksUCLoaded);
        }

        /// <summary>
        /// Gets or sets whether the ListBox is enabled for drag and drop of its items.
        /// </summary>
        public bool IsDragAndDropEnabled
        {
            get { return (bool)GetValue(IsDragAndDropEnabledProperty); }
            set { SetValue(IsDragAndDropEnabledProperty, value); }
        }

        /// <summary>
        /// Hit-testing may return a content element, such as text inside a template. Such elements
        /// are not in the visual tree, so logical parents are followed up to the first UIElement.
        /// Visual parents are then followed up to the ListBoxItem. Reaching the ListBox itself
        /// means the press was on empty space or chrome, and no drag is recorded.
        /// </summary>
        private void OnAvailableBlocksPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragStart = null;
            if (IsDragAndDropEnabled)
            {
                UIElement element;
                IInputElement m = _availableReportBlocksListBox.InputHitTest(e.GetPosition(_availableReportBlocksListBox));
                if (m is ContentElement)
                {
                    element = null;
                    DependencyObject o = m as DependencyObject;
                    while (element == null)
                    {
                        o = LogicalTreeHelper.GetParent(o);
                        element = o as UIElement;
                    }
                }
                else
                {
                    element = m as UIElement;
                }

                while (element != null && !(element is ListBoxItem))
                {
                    element = VisualTreeHelper.GetParent(element) as UIElement;
                    if (element is ListBox) element = null;
                }

                if (element != null)
                {
                    // The container's item is cast directly, so every item in this list must be a
                    // ReportBlock.
                    _draggedBlock = (ReportBlock)_availableReportBlocksListBox.ItemContainerGenerator.ItemFromContainer(element);
                    _dragStart = e.GetPosition(_availableReportBlocksListBox);
                }
                
            }
        }

        private void OnAvailableBlocksPreviewMouseMove(object sender, MouseEventArgs e)
        {
            
            if (IsDragAndDropEnabled && _dragStart != null)
            {
                Point position = e.GetPosition(_availableReportBlocksListBox);
                // Exceeding the system minimum on either axis is enough to start the drag.
                if (Math.Abs(position.X - ((Point)_dragStart).X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(position.Y - ((Point)_dragStart).Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    DragStarted();
                }
            }
        }

        /// <summary>
        /// Clearing the start point first keeps further mouse moves from starting a second drag.
        /// The drag only begins if the list's selection is still the pressed block. The press was
        /// seen in the tunneling preview phase, before the list updated its selection. DoDragDrop
        /// blocks until the drop ends, and only then is the block reference cleared.
        /// </summary>
        private void DragStarted()
        {
            _dragStart = null;
            object o = _availableReportBlocksListBox.SelectedItem;
            if (o == _draggedBlock)
            {
                DataObject data = new DataObject(typeof(Object), o);                
                DragDrop.DoDragDrop(this, data, DragDropEffects.Copy | DragDropEffects.Move);
            }
            _draggedBlock = null;
        }


        private void OnAvailableBlocksPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _dragStart = null;   
        }

        /// <summary>
        /// The Loaded event handler. If the AvailableBlocksUC is contained within a window, the expanded state
        /// of the options expander is restored and watched for changes.
        /// </summary>
        /// <param name="sender">NOT USED</param>
        /// <param name="e">NOT USED</param>
        private void AvailableBlocksUCLoaded(object sender, RoutedEventArgs e)
        {
            DependencyObject window = VisualTreeHelperExtended.GetAncestor(this, typeof(Window));

            if (window != null)
            {               
                // UISettings.WatchProperty is given the window, the expander and its IsExpanded
                // property. ValueToBool turns its result into the expanded state, with false as
                // the fallback.
                _optionsExpander.IsExpanded = UISettings.ValueToBool(UISettings.WatchProperty(window, _optionsExpander, "IsExpanded"), false);                
            }
           
            // Unsubscribing makes the restore run once, even if the control is loaded again later.
            this.Loaded -= new RoutedEventHandler(AvailableBlocksUCLoaded);
        }

        private void SearchTextboxIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(_searchTextBox.Visibility == Visibility.Visible)
            {
                // Both the logical focus of the focus scope and the keyboard focus are moved, so
                // the search box receives typing at once.
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), _searchTextBox);
                Keyboard.Focus(_searchTextBox);
            }
        }

        private void TextboxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                // Enter pushes the typed text to its source straight away instead of waiting for
                // the binding's own update trigger. Marking the key handled keeps it from reaching
                // other handlers.
                var textBinding = _searchTextBox.GetBindingExpression(TextBox.TextProperty);
                if (textBinding != null)
                {
                    textBinding.UpdateSource();
                }
                e.Handled = true;
            }
        }

        private void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_categoriesList.SelectedItem != null)
            {
                _categoriesList.ScrollIntoView(_categoriesList.SelectedItem);
            }
        }
    }
}
