// Stand-in for DevExpress.Xpf.Core.Serialization.DXSerializer (DevExpress.Xpf.Core.v22.1): what a
// control's saved layout holds (handlers of AllowProperty may keep a property out of it) and the
// event raised once a layout has been restored; and DevExpress.Mvvm.UI.LayoutTreeHelper, which walks
// an element's visual tree.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Serialization
{
    public enum StoreLayoutMode
    {
        None,
        UI,
        Data,
        All,
    }

    public class AllowPropertyEventArgs : RoutedEventArgs
    {
        public AllowPropertyEventArgs(RoutedEvent routedEvent, object source, DependencyProperty dependencyProperty)
            : base(routedEvent, source)
        {
            DependencyProperty = dependencyProperty;
            Property = DependencyPropertyDescriptor.FromProperty(dependencyProperty, dependencyProperty.OwnerType);
        }

        public DependencyProperty DependencyProperty { get; }

        public PropertyDescriptor Property { get; }

        /// <summary>Whether the property is saved and restored; true unless a handler says no.</summary>
        public bool Allow { get; set; } = true;
    }

    public class EndDeserializingEventArgs : RoutedEventArgs
    {
        public EndDeserializingEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }

    public delegate void AllowPropertyEventHandler(object sender, AllowPropertyEventArgs e);

    public delegate void EndDeserializingEventHandler(object sender, EndDeserializingEventArgs e);

    public static class DXSerializer
    {
        public static readonly RoutedEvent AllowPropertyEvent =
            EventManager.RegisterRoutedEvent("AllowProperty", RoutingStrategy.Direct, typeof(AllowPropertyEventHandler), typeof(DXSerializer));

        public static readonly RoutedEvent EndDeserializingEvent =
            EventManager.RegisterRoutedEvent("EndDeserializing", RoutingStrategy.Direct, typeof(EndDeserializingEventHandler), typeof(DXSerializer));

        public static readonly DependencyProperty StoreLayoutModeProperty =
            DependencyProperty.RegisterAttached("StoreLayoutMode", typeof(StoreLayoutMode), typeof(DXSerializer), new PropertyMetadata(StoreLayoutMode.UI));

        public static void SetStoreLayoutMode(DependencyObject element, StoreLayoutMode value) => element.SetValue(StoreLayoutModeProperty, value);

        public static StoreLayoutMode GetStoreLayoutMode(DependencyObject element) => (StoreLayoutMode)element.GetValue(StoreLayoutModeProperty);

        /// <summary>Asks the handlers of AllowProperty on the element whether a property goes into its layout.</summary>
        public static bool IsPropertyAllowed(UIElement element, DependencyProperty property)
        {
            if (GetStoreLayoutMode(element) == StoreLayoutMode.None)
            {
                return false;
            }

            var args = new AllowPropertyEventArgs(AllowPropertyEvent, element, property);
            element.RaiseEvent(args);
            return args.Allow;
        }

        public static void RaiseEndDeserializing(UIElement element)
        {
            element.RaiseEvent(new EndDeserializingEventArgs(EndDeserializingEvent, element));
        }
    }
}

namespace DevExpress.Mvvm.UI
{
    public static class LayoutTreeHelper
    {
        /// <summary>Every element below the root in its visual tree, depth first.</summary>
        public static IEnumerable<DependencyObject> GetVisualChildren(this DependencyObject root)
        {
            for (int i = 0; root != null && i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                var child = VisualTreeHelper.GetChild(root, i);
                yield return child;
                foreach (var descendant in GetVisualChildren(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
