using System.Windows;
using LormeNix.Common.UI.Services;

namespace LormeNix.Common.UI.Behaviors
{
    /// <summary>
    /// Attached properties that tie a view to its stored user customizations. Setting
    /// <c>IsEnabled</c> on a container gives it a <see cref="CustomizationControlService"/>
    /// (inherited by its descendants), loads the stored settings when the container is loaded,
    /// raises <c>OnCustomizationsLoaded</c>, and saves them when it is unloaded. The other
    /// properties are read by the service for each control it visits.
    /// </summary>
    public static class CustomizationBehavior
    {
        /// <summary>Turns customization handling on for a container.</summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(CustomizationBehavior), new PropertyMetadata(false, OnIsEnabledChanged));

        /// <summary>The name the container's settings are stored under; the container's type name when empty.</summary>
        public static readonly DependencyProperty CustomizationKeyProperty =
            DependencyProperty.RegisterAttached("CustomizationKey", typeof(string), typeof(CustomizationBehavior), new PropertyMetadata(null));

        /// <summary>The service of the nearest enabled container; inherited down the element tree.</summary>
        public static readonly DependencyProperty CustomizationControlServiceProperty =
            DependencyProperty.RegisterAttached("CustomizationControlService", typeof(CustomizationControlService), typeof(CustomizationBehavior),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Whether a control takes part: unset, only the generic control types do; true, the control
        /// does; false, it is left out.
        /// </summary>
        public static readonly DependencyProperty IsTargetedControlProperty =
            DependencyProperty.RegisterAttached("IsTargetedControl", typeof(bool?), typeof(CustomizationBehavior), new PropertyMetadata(null));

        /// <summary>Whether a grid's column sorting is stored and restored (off unless set).</summary>
        public static readonly DependencyProperty PersistGridColumnSortingProperty =
            DependencyProperty.RegisterAttached("PersistGridColumnSorting", typeof(bool), typeof(CustomizationBehavior), new PropertyMetadata(false));

        /// <summary>Whether a grid's whole layout is stored as the grid serializer's XML (off unless set).</summary>
        public static readonly DependencyProperty EnableDevExSerializationProperty =
            DependencyProperty.RegisterAttached("EnableDevExSerialization", typeof(bool), typeof(CustomizationBehavior), new PropertyMetadata(false));

        /// <summary>Whether the expanded group rows of a grouped grid are stored (off unless set).</summary>
        public static readonly DependencyProperty PersistGroupExpansionProperty =
            DependencyProperty.RegisterAttached("PersistGroupExpansion", typeof(bool), typeof(CustomizationBehavior), new PropertyMetadata(false));

        /// <summary>Whether a grid's total and group summary visibility is stored (off unless set).</summary>
        public static readonly DependencyProperty PersistSummaryTotalingProperty =
            DependencyProperty.RegisterAttached("PersistSummaryTotaling", typeof(bool), typeof(CustomizationBehavior), new PropertyMetadata(false));

        /// <summary>Raised on the container after its stored customizations were applied.</summary>
        public static readonly RoutedEvent OnCustomizationsLoadedEvent =
            EventManager.RegisterRoutedEvent("OnCustomizationsLoaded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomizationBehavior));

        public static bool GetIsEnabled(DependencyObject element) => (bool)element.GetValue(IsEnabledProperty);
        public static void SetIsEnabled(DependencyObject element, bool value) => element.SetValue(IsEnabledProperty, value);

        public static string GetCustomizationKey(DependencyObject element) => (string)element.GetValue(CustomizationKeyProperty);
        public static void SetCustomizationKey(DependencyObject element, string value) => element.SetValue(CustomizationKeyProperty, value);

        public static CustomizationControlService GetCustomizationControlService(DependencyObject element) => (CustomizationControlService)element.GetValue(CustomizationControlServiceProperty);
        public static void SetCustomizationControlService(DependencyObject element, CustomizationControlService value) => element.SetValue(CustomizationControlServiceProperty, value);

        public static bool? GetIsTargetedControl(this DependencyObject element) => (bool?)element.GetValue(IsTargetedControlProperty);
        public static void SetIsTargetedControl(DependencyObject element, bool? value) => element.SetValue(IsTargetedControlProperty, value);

        public static bool GetPersistGridColumnSorting(this DependencyObject element) => (bool)element.GetValue(PersistGridColumnSortingProperty);
        public static void SetPersistGridColumnSorting(DependencyObject element, bool value) => element.SetValue(PersistGridColumnSortingProperty, value);

        public static bool GetEnableDevExSerialization(this DependencyObject element) => (bool)element.GetValue(EnableDevExSerializationProperty);
        public static void SetEnableDevExSerialization(DependencyObject element, bool value) => element.SetValue(EnableDevExSerializationProperty, value);

        public static bool GetPersistGroupExpansion(this DependencyObject element) => (bool)element.GetValue(PersistGroupExpansionProperty);
        public static void SetPersistGroupExpansion(DependencyObject element, bool value) => element.SetValue(PersistGroupExpansionProperty, value);

        public static bool GetPersistSummaryTotaling(this DependencyObject element) => (bool)element.GetValue(PersistSummaryTotalingProperty);
        public static void SetPersistSummaryTotaling(DependencyObject element, bool value) => element.SetValue(PersistSummaryTotalingProperty, value);

        public static void AddOnCustomizationsLoadedHandler(DependencyObject element, RoutedEventHandler handler) => (element as UIElement)?.AddHandler(OnCustomizationsLoadedEvent, handler);
        public static void RemoveOnCustomizationsLoadedHandler(DependencyObject element, RoutedEventHandler handler) => (element as UIElement)?.RemoveHandler(OnCustomizationsLoadedEvent, handler);

        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var container = d as FrameworkElement;
            if (container == null)
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                SetCustomizationControlService(container, new CustomizationControlService(container));
                container.Loaded += ContainerLoaded;
                container.Unloaded += ContainerUnloaded;
            }
            else
            {
                container.Loaded -= ContainerLoaded;
                container.Unloaded -= ContainerUnloaded;
                container.ClearValue(CustomizationControlServiceProperty);
            }
        }

        private static void ContainerLoaded(object sender, RoutedEventArgs e)
        {
            var container = (FrameworkElement)sender;
            var service = container.ReadLocalValue(CustomizationControlServiceProperty) as CustomizationControlService;
            if (service == null)
            {
                return;
            }

            service.LoadCustomizations();
            container.RaiseEvent(new RoutedEventArgs(OnCustomizationsLoadedEvent, container));
        }

        private static void ContainerUnloaded(object sender, RoutedEventArgs e)
        {
            var container = (FrameworkElement)sender;
            (container.ReadLocalValue(CustomizationControlServiceProperty) as CustomizationControlService)?.SaveCustomizations();
        }
    }
}
