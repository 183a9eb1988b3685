// Stand-in for ActiproSoftware.Windows' DependencyObjectItemRoutedEventArgs, Media.VisualTreeHelperExtended
// and Serialization.ItemSerializationEventArgs (ActiproSoftware.Shared.Wpf): a routed event about an
// item (which a handler may replace), the descendants of an element in its visual tree, and the
// event about an object written to or read from a serialized layout and its XML node.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ActiproSoftware.Windows
{
    public class DependencyObjectItemRoutedEventArgs : RoutedEventArgs
    {
        public DependencyObjectItemRoutedEventArgs(RoutedEvent routedEvent, object source, DependencyObject item) : base(routedEvent, source)
        {
            Item = item;
        }

        public DependencyObject Item { get; set; }
    }
}

namespace ActiproSoftware.Windows.Media
{
    public static class VisualTreeHelperExtended
    {
        /// <summary>Every element of the type below the element in its visual tree, depth first.</summary>
        public static IList<DependencyObject> GetAllDescendants(this DependencyObject element, Type type)
        {
            var result = new List<DependencyObject>();
            Collect(element, type, result);
            return result;
        }

        private static void Collect(DependencyObject element, Type type, List<DependencyObject> result)
        {
            int count = element is Visual ? VisualTreeHelper.GetChildrenCount(element) : 0;
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (type.IsInstanceOfType(child))
                {
                    result.Add(child);
                }

                Collect(child, type, result);
            }
        }
    }
}

namespace ActiproSoftware.Windows.Serialization
{
    /// <summary>A node of a serialized layout, with the data a handler keeps in it.</summary>
    public class XmlObjectBase
    {
        public object Tag { get; set; }
    }

    public class ItemSerializationEventArgs : EventArgs
    {
        public ItemSerializationEventArgs(object item, XmlObjectBase node)
        {
            Item = item;
            Node = node;
        }

        /// <summary>The object written or read.</summary>
        public object Item { get; }

        /// <summary>Its node in the layout.</summary>
        public XmlObjectBase Node { get; }
    }
}
