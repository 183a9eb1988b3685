// Stand-in for more of DevExpress.Xpf.Editors and DevExpress.Xpf.Bars (DevExpress.Xpf.Core.v22.1): the
// EditValueChanging event that may cancel a new edit value, a combo box's display member, items and
// selected index, the bar item with its click event and command, a sub-menu item, and the XAML namespace map of the editors.
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]

namespace DevExpress.Xpf.Editors
{
    public class EditValueChangingEventArgs : RoutedEventArgs
    {
        public EditValueChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }

        /// <summary>Set by a handler to keep the old value.</summary>
        public bool IsCancel { get; set; }
    }

    public delegate void EditValueChangingEventHandler(object sender, EditValueChangingEventArgs e);

    public partial class BaseEdit
    {
        /// <summary>Raised before the edit value changes; a handler that sets IsCancel keeps the old value.</summary>
        public event EditValueChangingEventHandler EditValueChanging;

        private static object CoerceEditValue(DependencyObject d, object newValue)
        {
            var edit = (BaseEdit)d;
            var oldValue = edit.GetValue(EditValueProperty);
            if (edit.EditValueChanging == null || Equals(oldValue, newValue))
            {
                return newValue;
            }
            var args = new EditValueChangingEventArgs(oldValue, newValue);
            edit.EditValueChanging(edit, args);
            return args.IsCancel ? oldValue : newValue;
        }
    }

    public partial class ComboBoxEdit
    {
        public static readonly DependencyProperty DisplayMemberProperty =
            DependencyProperty.Register("DisplayMember", typeof(string), typeof(ComboBoxEdit), new PropertyMetadata(string.Empty));

        public string DisplayMember
        {
            get { return (string)GetValue(DisplayMemberProperty); }
            set { SetValue(DisplayMemberProperty, value); }
        }

        /// <summary>The items given directly, used where there is no ItemsSource.</summary>
        public Collection<object> Items { get; } = new Collection<object>();

        /// <summary>The index of the edit value among the items; -1 where it is none of them.</summary>
        public int SelectedIndex
        {
            get { return Source.IndexOf(EditValue); }
            set { EditValue = value >= 0 && value < Source.Count ? Source[value] : null; }
        }

        private IList Source => (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? (IList)Items;
    }
}

namespace DevExpress.Xpf.Bars
{
    public class BarItem : FrameworkContentElement
    {
        public event ItemClickEventHandler ItemClick;

        /// <summary>The command a click runs (the Data Manager's row menu, part 002).</summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(BarItem));

        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>Clicks the item: its handlers run with the item as the event's item, then its command.</summary>
        public void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
            Command?.Execute(null);
        }
    }

    /// <summary>A clickable menu or toolbar item showing its content.</summary>
    public class BarButtonItem : BarItem
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(BarButtonItem));

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
    }

    /// <summary>A menu item that opens a sub-menu of items.</summary>
    [System.Windows.Markup.ContentProperty("Items")]
    public class BarSubItem : BarButtonItem
    {
        /// <summary>The items of the sub-menu (the grid gadgets' row menus, part 144).</summary>
        public System.Collections.ObjectModel.Collection<object> Items { get; } = new System.Collections.ObjectModel.Collection<object>();
    }

    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}
