// Stand-in for ActiproSoftware.Windows' DependencyObjectItemRoutedEventArgs, Media.VisualTreeHelperExtended
// and Serialization.ItemSerializationEventArgs (ActiproSoftware.Shared.Wpf): a routed event about an
// item (which a handler may replace), the descendants of an element in its visual tree and the
// focusable elements next to one, and the
// event about an object written to or read from a serialized layout and its XML node.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ActiproSoftware.Windows
{
    public static class LogicalTreeHelperExtended
    {
        /// <summary>The top of the element's logical tree.</summary>
        public static DependencyObject GetRoot(DependencyObject element)
        {
            for (DependencyObject parent = element; parent != null; parent = LogicalTreeHelper.GetParent(parent))
            {
                element = parent;
            }

            return element;
        }
    }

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

        /// <summary>The nearest element of the type above the element (visual parents, else logical), or null.</summary>
        public static DependencyObject GetAncestor(this DependencyObject element, Type type)
        {
            return GetCurrentOrAncestor(GetParent(element), type);
        }

        public static T GetAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            return GetAncestor(element, typeof(T)) as T;
        }

        /// <summary>The element itself where it is of the type, else its nearest ancestor of the type.</summary>
        public static DependencyObject GetCurrentOrAncestor(this DependencyObject element, Type type)
        {
            while (element != null && !type.IsInstanceOfType(element))
            {
                element = GetParent(element);
            }

            return element;
        }

        /// <summary>The popup that holds the element, by its visual root's logical parent.</summary>
        public static System.Windows.Controls.Primitives.Popup GetAncestorPopup(this DependencyObject element)
        {
            DependencyObject root = element;
            for (DependencyObject parent = root; parent != null; parent = GetParent(parent))
            {
                if (parent is System.Windows.Controls.Primitives.Popup popup) return popup;
                root = parent;
            }

            return (root as FrameworkElement)?.Parent as System.Windows.Controls.Primitives.Popup;
        }

        /// <summary>The first element of the type below the element, depth first, or null.</summary>
        public static DependencyObject GetFirstDescendant(this DependencyObject element, Type type)
        {
            var all = GetAllDescendants(element, type);
            return all.Count > 0 ? all[0] : null;
        }

        public static T GetDescendant<T>(this DependencyObject element) where T : DependencyObject
        {
            return GetFirstDescendant(element, typeof(T)) as T;
        }

        /// <summary>Every element of the type below the element in its visual tree, depth first.</summary>
        public static IEnumerable<T> GetAllDescendants<T>(this DependencyObject element) where T : DependencyObject
        {
            return GetAllDescendants(element, typeof(T)).Cast<T>();
        }

        /// <summary>The element of the type below the element that comes after index others of the type, depth first, or null.</summary>
        public static DependencyObject GetDescendant(this DependencyObject element, Type type, int index)
        {
            var all = GetAllDescendants(element, type);
            return index >= 0 && index < all.Count ? all[index] : null;
        }

        public static T GetDescendant<T>(this DependencyObject element, int index) where T : DependencyObject
        {
            return GetDescendant(element, typeof(T), index) as T;
        }

        /// <summary>The focusable element after the element in the container's visual tree (the first one after the last), or null.</summary>
        public static UIElement GetNextFocusable(UIElement element, DependencyObject container)
        {
            return StepFocusable(element, container, 1);
        }

        /// <summary>The focusable element before the element in the container's visual tree (the last one before the first), or null.</summary>
        public static UIElement GetPreviousFocusable(UIElement element, DependencyObject container)
        {
            return StepFocusable(element, container, -1);
        }

        private static UIElement StepFocusable(UIElement element, DependencyObject container, int step)
        {
            var focusable = GetAllDescendants(container, typeof(UIElement)).Cast<UIElement>()
                .Where(e => e == element || (e.Focusable && e.IsEnabled && e.IsVisible)).ToList();
            int index = focusable.IndexOf(element);
            if (focusable.Count < 2 || index < 0)
            {
                return focusable.FirstOrDefault(e => e != element);
            }

            return focusable[(index + step + focusable.Count) % focusable.Count];
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element == null) return null;
            return (element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(element) : null)
                ?? LogicalTreeHelper.GetParent(element);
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
