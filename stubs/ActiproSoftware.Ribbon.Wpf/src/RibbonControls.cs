// Stand-in for more of ActiproSoftware.Ribbon.Wpf: a ribbon's minimized state, the labels of groups and
// buttons, the ribbon's button, check box, combo box, text box (with its command), popup button and
// menu, the quick access toolbar's clone events, and the items presenter of a scrolling menu.
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    public partial class Ribbon
    {
        public static readonly DependencyProperty IsMinimizedProperty =
            DependencyProperty.Register("IsMinimized", typeof(bool), typeof(Ribbon), new PropertyMetadata(false));

        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public partial class Group
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(Group), new PropertyMetadata(string.Empty));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }

    /// <summary>A ribbon button, which may stay checked (as the buttons of a menu that pick one choice).</summary>
    public partial class Button : Primitives.ButtonBase
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(Button), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(Button), new PropertyMetadata(false));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        /// <summary>Raised when the button runs its command (a click), as the ribbon's controls report it.</summary>
        public new event ExecuteRoutedEventHandler Click;

        protected override void OnClick()
        {
            base.OnClick();
            Click?.Invoke(this, new ExecuteRoutedEventArgs());
        }
    }

    /// <summary>A ribbon button with a label that shows the content it holds in a popup.</summary>
    [System.Windows.Markup.ContentProperty("PopupContent")]
    public class PopupButton : ActiproSoftware.Windows.Controls.PopupButton
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(PopupButton), new PropertyMetadata(string.Empty));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }

    public class CheckBox : System.Windows.Controls.CheckBox
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(CheckBox), new PropertyMetadata(string.Empty));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>Raised when the check box runs its command (a click), as the ribbon's controls report it.</summary>
        public new event ExecuteRoutedEventHandler Click;

        protected override void OnClick()
        {
            base.OnClick();
            Click?.Invoke(this, new ExecuteRoutedEventArgs());
        }
    }

    public partial class ComboBox : System.Windows.Controls.ComboBox
    {
        /// <summary>Raised when the control runs its command (an accelerator or an execute).</summary>
        public event ExecuteRoutedEventHandler Click;

        protected void RaiseClickEvent(ExecuteRoutedEventArgs e)
        {
            OnClick(e);
        }

        protected virtual void OnClick(ExecuteRoutedEventArgs e)
        {
            Click?.Invoke(this, e);
        }
    }

    public partial class TextBox : System.Windows.Controls.TextBox
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(TextBox));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(TextBox));

        /// <summary>The command the text box stands for, with its parameter.</summary>
        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>Raised when the control runs its command (an accelerator or an execute).</summary>
        public event ExecuteRoutedEventHandler Click;

        protected void RaiseClickEvent(ExecuteRoutedEventArgs e)
        {
            OnClick(e);
        }

        protected virtual void OnClick(ExecuteRoutedEventArgs e)
        {
            Click?.Invoke(this, e);
        }
    }

    /// <summary>A ribbon menu of buttons.</summary>
    public class Menu : ItemsControl
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.GalleryPane
{
    /// <summary>
    /// The common UI's search group (part 233) imports this namespace and calls none of its types;
    /// this holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>The items presenter of a menu that scrolls its items.</summary>
    public class ScrollViewerItemsPresenter : ItemsPresenter
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.UI
{
    /// <summary>
    /// The events of the clones the quick access toolbar makes of ribbon controls: a handler of
    /// CloneCreating may supply the clone (its Item), CloneCreated and CloneDisposed come from the clone.
    /// </summary>
    public static class CloneService
    {
        public static readonly RoutedEvent CloneCreatingEvent =
            EventManager.RegisterRoutedEvent("CloneCreating", RoutingStrategy.Bubble, typeof(System.EventHandler<DependencyObjectItemRoutedEventArgs>), typeof(CloneService));

        public static readonly RoutedEvent CloneCreatedEvent =
            EventManager.RegisterRoutedEvent("CloneCreated", RoutingStrategy.Bubble, typeof(System.EventHandler<DependencyObjectItemRoutedEventArgs>), typeof(CloneService));

        public static readonly RoutedEvent CloneDisposedEvent =
            EventManager.RegisterRoutedEvent("CloneDisposed", RoutingStrategy.Bubble, typeof(System.EventHandler<DependencyObjectItemRoutedEventArgs>), typeof(CloneService));

        /// <summary>Asks the element's handlers for its clone; null where none supplies one.</summary>
        public static DependencyObject CreateClone(UIElement element)
        {
            var args = new DependencyObjectItemRoutedEventArgs(CloneCreatingEvent, element, null);
            element.RaiseEvent(args);
            if (args.Item is UIElement clone)
            {
                clone.RaiseEvent(new DependencyObjectItemRoutedEventArgs(CloneCreatedEvent, element, clone));
            }

            return args.Item;
        }

        /// <summary>Tells the clone's handlers that it is no longer used, so that they can let go of it.</summary>
        public static void DisposeClone(UIElement clone)
        {
            clone?.RaiseEvent(new DependencyObjectItemRoutedEventArgs(CloneDisposedEvent, clone, clone));
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>Stand-in for the ribbon's ButtonGroup: its controls side by side, as one group.</summary>
    public class ButtonGroup : ItemsControl
    {
        public ButtonGroup()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(StackPanel)) { });
            ItemsPanel.VisualTree.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>Stand-in for the ribbon's ExecuteRoutedEventArgs: a ribbon control ran its command.</summary>
    public class ExecuteRoutedEventArgs : RoutedEventArgs
    {
        public ExecuteRoutedEventArgs()
        {
        }

        public ExecuteRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }

        public ExecuteRoutedEventArgs(ExecuteReason reason)
        {
            Reason = reason;
        }

        /// <summary>What made the control run its command.</summary>
        public ExecuteReason Reason { get; }
    }

    public delegate void ExecuteRoutedEventHandler(object sender, ExecuteRoutedEventArgs e);

    public enum ExecuteReason
    {
        Execute,
        Accelerator,
    }
}
