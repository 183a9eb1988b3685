// Stand-in for ActiproSoftware.Shared.Wpf: routed event arguments that carry a property's old and new
// value, the Side enum, and PopupButton, a button that opens its popup content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ActiproSoftware.Windows
{
    public class PropertyChangedRoutedEventArgs<T> : RoutedEventArgs
    {
        public PropertyChangedRoutedEventArgs(RoutedEvent routedEvent, T oldValue, T newValue) : base(routedEvent)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }

    public class BooleanPropertyChangedRoutedEventArgs : PropertyChangedRoutedEventArgs<bool>
    {
        public BooleanPropertyChangedRoutedEventArgs(RoutedEvent routedEvent, bool oldValue, bool newValue) : base(routedEvent, oldValue, newValue)
        {
        }
    }

    public delegate void BooleanPropertyChangedRoutedEventHandler(object sender, BooleanPropertyChangedRoutedEventArgs e);

    public class ObjectPropertyChangedRoutedEventArgs : PropertyChangedRoutedEventArgs<object>
    {
        public ObjectPropertyChangedRoutedEventArgs(RoutedEvent routedEvent, object oldValue, object newValue) : base(routedEvent, oldValue, newValue)
        {
        }
    }

    public delegate void ObjectPropertyChangedRoutedEventHandler(object sender, ObjectPropertyChangedRoutedEventArgs e);
}

namespace ActiproSoftware.Windows.Controls
{
    public enum Side
    {
        Left,
        Top,
        Right,
        Bottom,
    }

    /// <summary>A button that shows PopupContent in a popup while IsPopupOpen is true.</summary>
    public partial class PopupButton : Button
    {
        public static readonly DependencyProperty IsPopupOpenProperty =
            DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(PopupButton), new PropertyMetadata(false, OnIsPopupOpenChanged));

        public static readonly DependencyProperty PopupContentProperty =
            DependencyProperty.Register("PopupContent", typeof(object), typeof(PopupButton));

        private Popup _popup;

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (!IsPopupOpen && !RaisePopupOpening()) return;
            IsPopupOpen = !IsPopupOpen;
        }

        private static void OnIsPopupOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (PopupButton)d;
            if (button.PopupMenu != null && button.PopupContent == null)
            {
                button.PopupMenu.PlacementTarget = button;
                button.PopupMenu.Placement = PlacementMode.Bottom;
                button.PopupMenu.IsOpen = (bool)e.NewValue;
                return;
            }

            if (button._popup == null)
            {
                button._popup = new Popup { PlacementTarget = button, Placement = PlacementMode.Bottom, StaysOpen = false };
                button._popup.Closed += (s, a) => button.IsPopupOpen = false;
            }
            button._popup.Child = button.PopupContent as UIElement ?? new ContentControl { Content = button.PopupContent };
            button._popup.HorizontalOffset = button.PopupHorizontalOffset;
            button._popup.VerticalOffset = button.PopupVerticalOffset;
            button._popup.IsOpen = (bool)e.NewValue;
        }
    }
}

namespace ActiproSoftware.Windows.Data
{
    public static class CollectionExtensions
    {
        /// <summary>Adds each item to the list.</summary>
        public static void AddRange(this IList list, IEnumerable items)
        {
            foreach (var item in items)
            {
                list.Add(item);
            }
        }
    }
}
