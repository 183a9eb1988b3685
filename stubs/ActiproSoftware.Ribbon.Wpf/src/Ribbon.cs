// Stand-in for ActiproSoftware.Ribbon.Wpf: the ribbon with its tabs, contextual tab groups and
// selected tab, ribbon groups and panels, a gallery that reports its selected item, and
// RibbonCommand, a routed command with a label, images and a tooltip.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    public class TabPropertyChangedRoutedEventArgs : PropertyChangedRoutedEventArgs<Tab>
    {
        public TabPropertyChangedRoutedEventArgs(RoutedEvent routedEvent, Tab oldValue, Tab newValue) : base(routedEvent, oldValue, newValue)
        {
        }
    }

    public delegate void TabPropertyChangedRoutedEventHandler(object sender, TabPropertyChangedRoutedEventArgs e);

    public partial class Ribbon : Control
    {
        public static readonly DependencyProperty SelectedTabProperty =
            DependencyProperty.Register("SelectedTab", typeof(Tab), typeof(Ribbon), new PropertyMetadata(null, OnSelectedTabChanged));

        public static readonly RoutedEvent SelectedTabChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedTabChanged", RoutingStrategy.Bubble, typeof(TabPropertyChangedRoutedEventHandler), typeof(Ribbon));

        public ObservableCollection<Tab> Tabs { get; } = new ObservableCollection<Tab>();

        public ObservableCollection<ContextualTabGroup> ContextualTabGroups { get; } = new ObservableCollection<ContextualTabGroup>();

        public Tab SelectedTab
        {
            get { return (Tab)GetValue(SelectedTabProperty); }
            set { SetValue(SelectedTabProperty, value); }
        }

        public event TabPropertyChangedRoutedEventHandler SelectedTabChanged
        {
            add { AddHandler(SelectedTabChangedEvent, value); }
            remove { RemoveHandler(SelectedTabChangedEvent, value); }
        }

        private static void OnSelectedTabChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Ribbon)d).RaiseEvent(new TabPropertyChangedRoutedEventArgs(SelectedTabChangedEvent, (Tab)e.OldValue, (Tab)e.NewValue));
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public partial class Group : ItemsControl
    {
    }

    public class Tab : ItemsControl
    {
        /// <summary>The name a program finds the tab by.</summary>
        public string Id { get; set; }

        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(Tab), new PropertyMetadata(string.Empty));

        public bool IsContextualTab { get; set; }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }

    public partial class ContextualTabGroup : ItemsControl
    {
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(ContextualTabGroup), new PropertyMetadata(false, OnIsActiveChanged));

        public static readonly RoutedEvent IsActiveChangedEvent =
            EventManager.RegisterRoutedEvent("IsActiveChanged", RoutingStrategy.Bubble, typeof(BooleanPropertyChangedRoutedEventHandler), typeof(ContextualTabGroup));

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public event BooleanPropertyChangedRoutedEventHandler IsActiveChanged
        {
            add { AddHandler(IsActiveChangedEvent, value); }
            remove { RemoveHandler(IsActiveChangedEvent, value); }
        }

        private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ContextualTabGroup)d).RaiseEvent(new BooleanPropertyChangedRoutedEventArgs(IsActiveChangedEvent, (bool)e.OldValue, (bool)e.NewValue));
        }
    }

    public class StackPanel : System.Windows.Controls.StackPanel
    {
    }

    /// <summary>A gallery of items in a popup; raises SelectedItemChanged when the pick changes.</summary>
    public partial class PopupGallery : Primitives.GalleryBase
    {
        public static readonly RoutedEvent SelectedItemChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedItemChanged", RoutingStrategy.Bubble, typeof(ObjectPropertyChangedRoutedEventHandler), typeof(PopupGallery));

        public event ObjectPropertyChangedRoutedEventHandler SelectedItemChanged
        {
            add { AddHandler(SelectedItemChangedEvent, value); }
            remove { RemoveHandler(SelectedItemChangedEvent, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            var oldItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
            RaiseEvent(new ObjectPropertyChangedRoutedEventArgs(SelectedItemChangedEvent, oldItem, SelectedItem));
            OnSelectedItemChanged(oldItem, SelectedItem);
        }

        /// <summary>The item under the mouse, else the selected one.</summary>
        public object ActiveItem
        {
            get
            {
                foreach (object item in Items)
                {
                    if (ItemContainerGenerator.ContainerFromItem(item) is UIElement container && container.IsMouseOver) return item;
                }

                return SelectedItem;
            }
        }

        /// <summary>Called after SelectedItemChanged is raised, with the item left and the item picked.</summary>
        protected virtual void OnSelectedItemChanged(object oldSelectedItem, object newSelectedItem)
        {
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    public abstract class ButtonBase : System.Windows.Controls.Primitives.ButtonBase
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    public class RibbonCommand : RoutedUICommand
    {
        public RibbonCommand(string name, Type ownerType, string label)
            : this(name, ownerType, label, null, null, null)
        {
        }

        public RibbonCommand(string name, Type ownerType, string label, string imageSourceLargeUri, string imageSourceSmallUri)
            : this(name, ownerType, label, imageSourceLargeUri, imageSourceSmallUri, null)
        {
        }

        public RibbonCommand(string name, Type ownerType, string label, string imageSourceLargeUri, string imageSourceSmallUri, string screenTipDescription)
            : base(label, name, ownerType)
        {
            Label = label;
            ImageSourceLargeUri = imageSourceLargeUri;
            ImageSourceSmallUri = imageSourceSmallUri;
            ScreenTipDescription = screenTipDescription;
        }

        public string Label { get; }

        public string ImageSourceLargeUri { get; }

        public string ImageSourceSmallUri { get; }

        public string ScreenTipDescription { get; }
    }
}
