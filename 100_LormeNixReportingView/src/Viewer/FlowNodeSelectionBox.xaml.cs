/*
 * Shows a list of collation flow node templates and lets the user act on the selected one by
 * double-clicking it or dragging it out. The dependency properties expose the templates, the
 * selection, a header, two commands and an item template so the XAML can bind to them. Mouse
 * handling works as a small state machine across three fields. Pressing the left button over an
 * item records the item and the start point, moving past the system drag distance starts the drag,
 * and releasing the button cancels it. If a drag ends with a Move effect, RemoveTemplateCommand is
 * run on the dragged template.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.Caches;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.View.Viewer
{
    public partial class FlowNodeSelectionBox : UserControl
    {
        #region Dependency Properties
        /// <summary>
        /// All seven properties are registered without metadata, so each defaults to null and no
        /// change callback runs; the CLR wrappers below only cast the stored value.
        /// </summary>
        public static readonly DependencyProperty CollationNodeTemplatesProperty = DependencyProperty.Register("CollationNodeTemplates",
                                                                                                        typeof(ICollection<CollationFlowNode>),
                                                                                                        typeof(FlowNodeSelectionBox));

        public static readonly DependencyProperty SelectedNodeTemplateProperty = DependencyProperty.Register("SelectedNodeTemplate",
                                                                                                          typeof(CollationFlowNode),
                                                                                                          typeof(FlowNodeSelectionBox));

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header",
                                                                                                typeof(object),
                                                                                                typeof(FlowNodeSelectionBox));

        public static readonly DependencyProperty GoCommandProperty = DependencyProperty.Register("GoCommand",
                                                                                                typeof(ICommand),
                                                                                                typeof(FlowNodeSelectionBox));

        public static readonly DependencyProperty GoCommandParameterProperty = DependencyProperty.Register("GoCommandParameter",
                                                                                                            typeof(object),
                                                                                                            typeof(FlowNodeSelectionBox));

        public static readonly DependencyProperty RemoveTemplateCommandProperty = DependencyProperty.Register("RemoveTemplateCommand",
                                                                                                            typeof(ICommand),
                                                                                                            typeof(FlowNodeSelectionBox));

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate",
                                                                                                    typeof(DataTemplate),
                                                                                                    typeof(FlowNodeSelectionBox));
        #endregion

        /// <summary>
        /// Press position in nodeListBox coordinates; the move handler measures against it in the
        /// same coordinates.
        /// </summary>
        private Point _dragStartPoint = new Point();
        /// <summary>
        /// True only from a press on a list item until a release, a new press or the start of a
        /// drag; it gates drag detection.
        /// </summary>
        private bool _mouseLeftButtonIsDown = false;
        /// <summary>
        /// Item under the press; DragStarted drags only if it is still the selected item when the
        /// threshold is crossed.
        /// </summary>
        private CollationFlowNode _draggedNode = null;

        public FlowNodeSelectionBox()
        {
            InitializeComponent();
        }

        #region Properties
        public ICollection<CollationFlowNode> CollationNodeTemplates
        {
            get { return (ICollection<CollationFlowNode>)GetValue(CollationNodeTemplatesProperty); }
            set { SetValue(CollationNodeTemplatesProperty, value); }
        }

        public CollationFlowNode SelectedNodeTemplate
        {
            get { return (CollationFlowNode)GetValue(SelectedNodeTemplateProperty); }
            set { SetValue(SelectedNodeTemplateProperty, value); }
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public ICommand GoCommand
        {
            get { return (ICommand)GetValue(GoCommandProperty); }
            set { SetValue(GoCommandProperty, value); }
        }

        public object GoCommandParameter
        {
            get { return GetValue(GoCommandParameterProperty); }
            set { SetValue(GoCommandParameterProperty, value); }
        }

        public ICommand RemoveTemplateCommand
        {
            get { return (ICommand)GetValue(RemoveTemplateCommandProperty); }
            set { SetValue(RemoveTemplateCommandProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }
        #endregion

        #region Component Event Handlers
        /// <summary>
        /// Double-clicks on empty list space are ignored; only a double-click landing on the
        /// selected item runs the go button's command with its parameter.
        /// </summary>
        private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only execute the command if the event ocurred over the item.
            if (! MouseIsOverSelection(e))
            {
                return;
            }

            goButton.Command.Execute(goButton.CommandParameter);
        }

        /// <summary>
        /// True only when there is a selection, its container has been generated (a virtualized
        /// item may have none), and a hit test at the mouse position finds an element inside that
        /// container.
        /// </summary>
        private bool MouseIsOverSelection(MouseButtonEventArgs e)
        {
            if (nodeListBox.SelectedItem == null)
            {
                return false;
            }

            ListBoxItem dgr = (ListBoxItem)nodeListBox.ItemContainerGenerator.ContainerFromItem(nodeListBox.SelectedItem);
            if (dgr == null)
            {
                return false;
            }

            // The position is taken relative to the container, so InputHitTest checks the point
            // against that item's own bounds.
            Point point = e.GetPosition(dgr);

            if (dgr.InputHitTest(point) == null)
            {
                return false;
            }

            return true;
        }

        private void listBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Cleared first, so a press that lands outside any item leaves no drag pending from an
            // earlier press.
            _mouseLeftButtonIsDown = false;

            // Get the element the mouse is currently over.
            IInputElement inputElement = nodeListBox.InputHitTest(e.GetPosition(nodeListBox));
            UIElement element = null;

            // if it is a ContentElement, then we need to walk up the LogicalTree to find the UIElement,
            // otherwise, use the VisualTree to find the UIElement.
            ContentElement contentElement = inputElement as ContentElement;

            if (contentElement != null)
            {
                element = null;
                // VisualTreeHelper cannot start from a ContentElement such as a text run, so
                // logical parents are walked until one is a UIElement.
                DependencyObject dependencyObject = contentElement as DependencyObject;

                while (element == null)
                {
                    dependencyObject = LogicalTreeHelper.GetParent(dependencyObject);
                    element = dependencyObject as UIElement;
                }
            }
            else
            {
                element = inputElement as UIElement;
            }

            // Walk up the element hierarchy until we either hit the ListBox (no item to drag), or a ListBoxItem (valid target).
            while (element != null && !(element is ListBoxItem))
            {
                // The parent is checked after each step; reaching the ListBox itself means the
                // press hit the box background rather than an item, so no drag is recorded.
                element = VisualTreeHelper.GetParent(element) as UIElement;

                if (element is ListBox)
                {
                    element = null;
                    break;
                }
            }

            // Only start a drag if they clicked on a ListBoxItem.
            if (element == null)
            {
                return;
            }

            // Maps the container back to its data item; the cast assumes every item in the list is
            // a CollationFlowNode.
            CollationFlowNode item = (CollationFlowNode)nodeListBox.ItemContainerGenerator.ItemFromContainer(element);

            _dragStartPoint = e.GetPosition(nodeListBox);
            _draggedNode = item;
            _mouseLeftButtonIsDown = true;
        }

        private void listBox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseLeftButtonIsDown)
            {
                // Both offsets must exceed their system minimum. With minimums of 4, a move from
                // (10,10) to (20,12) gives dx 10 but dy 2, so no drag starts.
                Point currentPoint = e.GetPosition(nodeListBox);

                // Has user moved at least the min distance.
                if (Math.Abs(currentPoint.X - _dragStartPoint.X) > SystemParameters.MinimumHorizontalDragDistance && Math.Abs(currentPoint.Y - _dragStartPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // DragStarted clears the pressed flag, so each press can start at most one
                    // drag.
                    DragStarted();
                }
            }
        }

        private void DragStarted()
        {
            // Cleared before the modal DoDragDrop, so mouse moves during or after the drag do not
            // start a second one.
            _mouseLeftButtonIsDown = false;

            if (nodeListBox.SelectedItem != _draggedNode)
            {
                return;
            }

            // The node is stored under the FlowNodeFormat name, and a drop target has to ask for
            // that same format name to get it back.
            DataObject dataObject = new DataObject(DragDropHelper.FlowNodeFormat.Name, nodeListBox.SelectedItem);

            // DoDragDrop blocks until the drop completes and returns the effect the target chose;
            // if the Move bit is set, the target has taken the node, so it is removed from this
            // list.
            if ((DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Copy | DragDropEffects.Move) & DragDropEffects.Move) > 0)
            {
                // Remove the dragged item if it was moved.
                RemoveTemplateCommand.Execute(nodeListBox.SelectedItem);
            }
        }
        /// <summary>
        /// Releasing the button before the threshold is crossed cancels the pending drag.
        /// </summary>
        private void listBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _mouseLeftButtonIsDown = false;
        }
        #endregion
    }
}
