using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    /// Runs a command with the text of the text box or rich text box whose text changed.
    /// </summary>
    public class TextChangedInvokeCommandAction : TriggerAction<Control>
    {
        public static readonly DependencyProperty TextChangedCommandProperty =
            DependencyProperty.Register("TextChangedCommand", typeof(ICommand), typeof(TextChangedInvokeCommandAction));

        public ICommand TextChangedCommand
        {
            get { return (ICommand)GetValue(TextChangedCommandProperty); }
            set { SetValue(TextChangedCommandProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            string text = AssociatedObject is RichTextBox richTextBox
                ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd).Text
                : (AssociatedObject as TextBox)?.Text;
            if (TextChangedCommand != null && TextChangedCommand.CanExecute(text))
            {
                TextChangedCommand.Execute(text);
            }
        }
    }

    /// <summary>
    /// Hands the element it is attached to to a tracker object (one that follows the dynamic parts
    /// of the element's content), where the tracker wants it.
    /// </summary>
    public class DynamicTrackerBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty DynamicTrackerProperty =
            DependencyProperty.Register("DynamicTracker", typeof(object), typeof(DynamicTrackerBehavior), new PropertyMetadata(null, OnDynamicTrackerChanged));

        public object DynamicTracker
        {
            get { return GetValue(DynamicTrackerProperty); }
            set { SetValue(DynamicTrackerProperty, value); }
        }

        protected override void OnAttached()
        {
            Track();
        }

        private void Track()
        {
            if (AssociatedObject != null && DynamicTracker is IAttachable tracker)
            {
                tracker.Attach(AssociatedObject);
            }
        }

        private static void OnDynamicTrackerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DynamicTrackerBehavior)d).Track();
        }

        /// <summary>A tracker that follows an element.</summary>
        public interface IAttachable
        {
            void Attach(FrameworkElement element);
        }
    }

    /// <summary>
    /// Expands every node of a tree view while its HierarchicalExpandAll is true.
    /// </summary>
    public static class HierarchicalNodeExpandBehavior
    {
        public static readonly DependencyProperty HierarchicalExpandAllProperty =
            DependencyProperty.RegisterAttached("HierarchicalExpandAll", typeof(bool), typeof(HierarchicalNodeExpandBehavior), new PropertyMetadata(false, OnExpandAllChanged));

        public static bool GetHierarchicalExpandAll(DependencyObject element) => (bool)element.GetValue(HierarchicalExpandAllProperty);

        public static void SetHierarchicalExpandAll(DependencyObject element, bool value) => element.SetValue(HierarchicalExpandAllProperty, value);

        private static void OnExpandAllChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ItemsControl itemsControl && (bool)e.NewValue)
            {
                Expand(itemsControl);
            }
        }

        private static void Expand(ItemsControl itemsControl)
        {
            foreach (var item in itemsControl.Items)
            {
                if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem container)
                {
                    container.IsExpanded = true;
                    Expand(container);
                }
            }
        }
    }

    /// <summary>
    /// Finds elements in the visual tree.
    /// </summary>
    public static class UIHelpers
    {
        /// <summary>Every element of the type below the root in its visual tree, depth first.</summary>
        public static IEnumerable<DependencyObject> FindElementsOfType(DependencyObject root, Type type)
        {
            int count = root is Visual ? VisualTreeHelper.GetChildrenCount(root) : 0;
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(root, i);
                if (type.IsInstanceOfType(child))
                {
                    yield return child;
                }

                foreach (var descendant in FindElementsOfType(child, type))
                {
                    yield return descendant;
                }
            }
        }
    }
}

namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    /// The same search as UIHelpers.FindElementsOfType, called on an element of the tree (the add
    /// material window disables the controls of its quick entry grid this way).
    /// </summary>
    public static class VisualTreeSearchExtensions
    {
        /// <summary>Every element of the type below the root in its visual tree, depth first.</summary>
        public static IEnumerable<FrameworkElement> FindElementsOfType(this DependencyObject root, Type type)
        {
            return UIHelpers.FindElementsOfType(root, type).OfType<FrameworkElement>();
        }
    }
}
