// Stand-in for more of ActiproSoftware.Ribbon.Wpf, as the report viewer, designer and composer
// windows (part 100) use it: the backstage of the application menu with its tabs, the task tab
// control of a dialog, the ribbon's split button, mini toolbar, context menu, separator,
// image, text block, font size combo box, colour picker gallery and minimization button, the
// ribbon's application menu state, its tabs as its XAML content and the items beside its tabs, the
// quick access toolbar's items and place, the categories a popup gallery groups and filters its
// items by, the galleries' base, the screen tip and mini toolbar services, the image and tooltip
// texts of a button, the label of a combo box, the popup of a ribbon gallery, and
// the checkable command parameter that a ribbon control hands to its command. Each derives from the
// nearest WPF control.
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using ActiproSoftware.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    [ContentProperty("Tabs")]
    public partial class Ribbon
    {
        public static readonly DependencyProperty IsApplicationMenuOpenProperty =
            DependencyProperty.Register("IsApplicationMenuOpen", typeof(bool), typeof(Ribbon), new PropertyMetadata(false, OnIsApplicationMenuOpenChanged));

        public static readonly RoutedEvent IsApplicationMenuOpenChangedEvent =
            EventManager.RegisterRoutedEvent("IsApplicationMenuOpenChanged", RoutingStrategy.Bubble, typeof(BooleanPropertyChangedRoutedEventHandler), typeof(Ribbon));

        /// <summary>Whether the application menu (the backstage) is open.</summary>
        public bool IsApplicationMenuOpen
        {
            get { return (bool)GetValue(IsApplicationMenuOpenProperty); }
            set { SetValue(IsApplicationMenuOpenProperty, value); }
        }

        public event BooleanPropertyChangedRoutedEventHandler IsApplicationMenuOpenChanged
        {
            add { AddHandler(IsApplicationMenuOpenChangedEvent, value); }
            remove { RemoveHandler(IsApplicationMenuOpenChangedEvent, value); }
        }

        /// <summary>The controls shown at the end of the tab row, beside the tabs.</summary>
        public ObservableCollection<UIElement> TabPanelItems { get; } = new ObservableCollection<UIElement>();

        public static readonly DependencyProperty QuickAccessToolBarLocationProperty =
            DependencyProperty.Register("QuickAccessToolBarLocation", typeof(QuickAccessToolBarLocation), typeof(Ribbon), new PropertyMetadata(QuickAccessToolBarLocation.Above, OnQuickAccessToolBarLocationChanged));

        public static readonly RoutedEvent QuickAccessToolBarLocationChangedEvent =
            EventManager.RegisterRoutedEvent("QuickAccessToolBarLocationChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Ribbon));

        /// <summary>Raised when the quick access toolbar is moved.</summary>
        public event RoutedEventHandler QuickAccessToolBarLocationChanged
        {
            add { AddHandler(QuickAccessToolBarLocationChangedEvent, value); }
            remove { RemoveHandler(QuickAccessToolBarLocationChangedEvent, value); }
        }

        /// <summary>Whether the toolbar's menu offers the item that opens its customization.</summary>
        public bool IsCustomizeQuickAccessToolBarMenuItemVisible { get; set; }

        private static void OnQuickAccessToolBarLocationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Ribbon)d).RaiseEvent(new RoutedEventArgs(QuickAccessToolBarLocationChangedEvent));
        }

        /// <summary>Where the quick access toolbar stands.</summary>
        public QuickAccessToolBarLocation QuickAccessToolBarLocation
        {
            get { return (QuickAccessToolBarLocation)GetValue(QuickAccessToolBarLocationProperty); }
            set { SetValue(QuickAccessToolBarLocationProperty, value); }
        }

        /// <summary>The ribbon's controls the user put on the quick access toolbar.</summary>
        public RibbonControlCollection<UIElement> QuickAccessToolBarItems { get; } = new RibbonControlCollection<UIElement>();

        /// <summary>The quick access toolbar's controls, by name, as XML that DeserializeQuickAccessToolBarItems reads.</summary>
        public string SerializeQuickAccessToolBarItems()
        {
            return new XElement("QuickAccessToolBar", QuickAccessToolBarItems.Select(item => new XElement("Item", new XAttribute("Name", (item as FrameworkElement)?.Name ?? string.Empty)))).ToString();
        }

        /// <summary>
        /// Puts on the quick access toolbar the ribbon's controls named in XML that
        /// SerializeQuickAccessToolBarItems wrote; names the ribbon does not hold are passed over.
        /// Markup that does not parse throws XamlParseException and leaves the toolbar as it was.
        /// </summary>
        public void DeserializeQuickAccessToolBarItems(string serializedItems)
        {
            XElement root;
            try
            {
                root = XElement.Parse(serializedItems);
            }
            catch (XmlException ex)
            {
                throw new XamlParseException(ex.Message, ex);
            }

            QuickAccessToolBarItems.Clear();
            foreach (XElement item in root.Elements("Item"))
            {
                if (LogicalTreeHelper.FindLogicalNode(this, (string)item.Attribute("Name") ?? string.Empty) is FrameworkElement element)
                {
                    QuickAccessToolBarItems.Add(element);
                }
            }
        }

        private static void OnIsApplicationMenuOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Ribbon)d).RaiseEvent(new BooleanPropertyChangedRoutedEventArgs(IsApplicationMenuOpenChangedEvent, (bool)e.OldValue, (bool)e.NewValue));
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>The full-window application menu: a column of tabs, the selected one's content beside it.</summary>
    public class Backstage : TabControl
    {
        public Backstage()
        {
            TabStripPlacement = Dock.Left;
        }
    }

    /// <summary>A tab of a backstage.</summary>
    public class BackstageTab : TabItem
    {
    }

    /// <summary>A tab control whose tabs stand for the tasks of a dialog.</summary>
    public class TaskTabControl : TabControl
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TaskTabItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TaskTabItem;
        }
    }

    /// <summary>A tab of a task tab control.</summary>
    public class TaskTabItem : TabItem
    {
    }

    /// <summary>A popup button whose click also runs its command.</summary>
    public class SplitButton : PopupButton
    {
    }

    /// <summary>The small toolbar shown beside a selection: the content it holds.</summary>
    public class MiniToolBar : ContentControl
    {
    }

    /// <summary>A context menu that can bring a mini toolbar with it, shown beside it as it opens.</summary>
    public class ContextMenu : System.Windows.Controls.ContextMenu
    {
        public MiniToolBar MiniToolBar { get; set; }

        protected override void OnOpened(RoutedEventArgs e)
        {
            base.OnOpened(e);
            if (MiniToolBar != null && PlacementTarget != null)
                UI.MiniToolBarService.Show(MiniToolBar, PlacementTarget, System.Windows.Input.Mouse.GetPosition(PlacementTarget));
        }
    }

    public class Separator : System.Windows.Controls.Separator
    {
    }

    public class Image : System.Windows.Controls.Image
    {
    }

    public class TextBlock : System.Windows.Controls.TextBlock
    {
    }

    /// <summary>A combo box of the usual font sizes, in points.</summary>
    public class FontSizeComboBox : ComboBox
    {
        public FontSizeComboBox()
        {
            IsEditable = true;
            foreach (double size in new double[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 })
            {
                Items.Add(size);
            }
        }
    }

    public partial class Button
    {
        public static readonly DependencyProperty ImageSourceSmallProperty =
            DependencyProperty.Register("ImageSourceSmall", typeof(System.Windows.Media.ImageSource), typeof(Button), new PropertyMetadata(null));

        public static readonly DependencyProperty ScreenTipHeaderProperty =
            DependencyProperty.Register("ScreenTipHeader", typeof(string), typeof(Button), new PropertyMetadata(null));

        public static readonly DependencyProperty ScreenTipDescriptionProperty =
            DependencyProperty.Register("ScreenTipDescription", typeof(string), typeof(Button), new PropertyMetadata(null));

        /// <summary>The small image shown beside the label.</summary>
        public System.Windows.Media.ImageSource ImageSourceSmall
        {
            get { return (System.Windows.Media.ImageSource)GetValue(ImageSourceSmallProperty); }
            set { SetValue(ImageSourceSmallProperty, value); }
        }

        /// <summary>The heading of the button's tooltip.</summary>
        public string ScreenTipHeader
        {
            get { return (string)GetValue(ScreenTipHeaderProperty); }
            set { SetValue(ScreenTipHeaderProperty, value); }
        }

        /// <summary>The text of the button's tooltip.</summary>
        public string ScreenTipDescription
        {
            get { return (string)GetValue(ScreenTipDescriptionProperty); }
            set { SetValue(ScreenTipDescriptionProperty, value); }
        }
    }

    public partial class ComboBox
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(ComboBox), new PropertyMetadata(string.Empty));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }

    public partial class RibbonGallery
    {
        /// <summary>Raised when the screen tip of the gallery is about to open.</summary>
        public static readonly RoutedEvent ScreenTipOpeningEvent =
            EventManager.RegisterRoutedEvent("ScreenTipOpening", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RibbonGallery));

        public event RoutedEventHandler ScreenTipOpening
        {
            add { AddHandler(ScreenTipOpeningEvent, value); }
            remove { RemoveHandler(ScreenTipOpeningEvent, value); }
        }

        protected override void OnToolTipOpening(ToolTipEventArgs e)
        {
            base.OnToolTipOpening(e);
            RaiseEvent(new RoutedEventArgs(ScreenTipOpeningEvent, this));
        }

        public static readonly DependencyProperty PopupContentProperty =
            DependencyProperty.Register("PopupContent", typeof(object), typeof(RibbonGallery), new PropertyMetadata(null));

        /// <summary>What the gallery shows when it drops down: its popup gallery.</summary>
        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }
    }

    public partial class PopupGallery
    {
        public static readonly DependencyProperty CategoryProperty =
            DependencyProperty.RegisterAttached("Category", typeof(string), typeof(PopupGallery), new PropertyMetadata(null));

        public static readonly DependencyProperty FilterCategoryProperty =
            DependencyProperty.Register("FilterCategory", typeof(string), typeof(PopupGallery), new PropertyMetadata(null, OnFilterCategoryChanged));

        /// <summary>The category a gallery item is grouped under.</summary>
        public static string GetCategory(DependencyObject item)
        {
            return (string)item.GetValue(CategoryProperty);
        }

        public static void SetCategory(DependencyObject item, string category)
        {
            item.SetValue(CategoryProperty, category);
        }

        /// <summary>The category whose items the gallery shows; null shows them all.</summary>
        public string FilterCategory
        {
            get { return (string)GetValue(FilterCategoryProperty); }
            set { SetValue(FilterCategoryProperty, value); }
        }

        private static void OnFilterCategoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var category = (string)e.NewValue;
            ((PopupGallery)d).Items.Filter = category == null ? null : new System.Predicate<object>(item => item is DependencyObject o && GetCategory(o) == category);
        }
    }

    /// <summary>A gallery of colours to pick from.</summary>
    public class ColorPickerGallery : PopupGallery
    {
    }

    /// <summary>A button that minimizes the ribbon it stands in, or restores it.</summary>
    public class ToggleMinimizationButton : System.Windows.Controls.Button
    {
        protected override void OnClick()
        {
            base.OnClick();
            for (DependencyObject element = this; element != null; element = LogicalTreeHelper.GetParent(element))
            {
                if (element is Ribbon ribbon)
                {
                    ribbon.IsMinimized = !ribbon.IsMinimized;
                    return;
                }
            }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>The parameter a ribbon control hands its command: whether the control shows checked, and data of the caller's.</summary>
    public interface ICheckableCommandParameter
    {
        bool Handled { get; set; }

        bool? IsChecked { get; set; }

        object Tag { get; set; }
    }

    public class CheckableCommandParameter : ICheckableCommandParameter
    {
        public bool Handled { get; set; }

        public bool? IsChecked { get; set; }

        public object Tag { get; set; }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>The base of the ribbon's galleries: a list whose selected item is the pick.</summary>
    public abstract class GalleryBase : ListBox
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.UI
{
    /// <summary>The heading and text of the tooltip the ribbon shows for an element.</summary>
    public static class ScreenTipService
    {
        public static readonly DependencyProperty ScreenTipHeaderProperty =
            DependencyProperty.RegisterAttached("ScreenTipHeader", typeof(string), typeof(ScreenTipService), new PropertyMetadata(null, OnScreenTipChanged));

        public static readonly DependencyProperty ScreenTipDescriptionProperty =
            DependencyProperty.RegisterAttached("ScreenTipDescription", typeof(string), typeof(ScreenTipService), new PropertyMetadata(null, OnScreenTipChanged));

        public static void SetScreenTipHeader(DependencyObject element, string header)
        {
            element.SetValue(ScreenTipHeaderProperty, header);
        }

        public static void SetScreenTipDescription(DependencyObject element, string description)
        {
            element.SetValue(ScreenTipDescriptionProperty, description);
        }

        /// <summary>The screen tip open now, or null when none is.</summary>
        public static ToolTip CurrentScreenTip { get; private set; }

        /// <summary>The element's tooltip reads the heading, then the text beneath it.</summary>
        private static void OnScreenTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement element)
            {
                string header = (string)element.GetValue(ScreenTipHeaderProperty);
                string description = (string)element.GetValue(ScreenTipDescriptionProperty);
                var tip = new ToolTip { Content = string.IsNullOrEmpty(description) ? header : header + System.Environment.NewLine + description };
                tip.Opened += (sender, args) => CurrentScreenTip = tip;
                tip.Closed += (sender, args) => { if (CurrentScreenTip == tip) CurrentScreenTip = null; };
                element.ToolTip = tip;
            }
        }
    }

    /// <summary>Shows one mini toolbar at a time beside the point the user acted at.</summary>
    public static class MiniToolBarService
    {
        private static Popup _popup;

        /// <summary>Shows the toolbar at the point, in the coordinates of the placement target; the toolbar shown before closes.</summary>
        public static void Show(Controls.MiniToolBar miniToolBar, UIElement placementTarget, Point location)
        {
            Hide();
            _popup = new Popup { Child = miniToolBar, PlacementTarget = placementTarget, Placement = PlacementMode.Relative, HorizontalOffset = location.X, VerticalOffset = location.Y, StaysOpen = false, IsOpen = true };
        }

        /// <summary>Closes the toolbar shown, if any.</summary>
        public static void Hide()
        {
            if (_popup != null)
            {
                _popup.IsOpen = false;
                _popup.Child = null;
                _popup = null;
            }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Primitives
{
    /// <summary>The viewer's home tab (part 100) imports this namespace and calls none of its types; this holder only makes the namespace exist.</summary>
    public static class NamespaceDoc
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Resources
{
    /// <summary>The printer configuration window (part 100) imports this namespace and calls none of its types; this holder only makes the namespace exist.</summary>
    public static class NamespaceDoc
    {
    }
}
