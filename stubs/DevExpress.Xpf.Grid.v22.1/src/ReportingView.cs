// Stand-in for more of DevExpress.Xpf.Grid, as the report item selection and the converters of the
// report windows (part 100) use it: the arguments of ItemsSourceChanged, the grid's columns as its
// XAML content, the view's search panel, and the converter between a column width and its invariant text.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Grid
{
    /// <summary>The items source a data control had and the one it has now.</summary>
    public class ItemsSourceChangedEventArgs : RoutedEventArgs
    {
        public ItemsSourceChangedEventArgs(object oldItemsSource, object newItemsSource)
        {
            OldItemsSource = oldItemsSource;
            NewItemsSource = newItemsSource;
        }

        public object OldItemsSource { get; }

        public object NewItemsSource { get; }
    }

    public delegate void ItemsSourceChangedEventHandler(object sender, ItemsSourceChangedEventArgs e);

    [ContentProperty("Columns")]
    public partial class GridControl
    {
    }

    public abstract partial class DataViewBase
    {
        /// <summary>Whether the view shows its search panel.</summary>
        public bool ActualShowSearchPanel { get; private set; }

        private ShowSearchPanelMode _showSearchPanelMode;

        /// <summary>When the search panel shows; Always shows it at once.</summary>
        public ShowSearchPanelMode ShowSearchPanelMode
        {
            get { return _showSearchPanelMode; }
            set
            {
                _showSearchPanelMode = value;
                ActualShowSearchPanel = value == ShowSearchPanelMode.Always;
            }
        }

        /// <summary>Shows the search panel and, where asked, moves the keyboard focus into it (here: to the view).</summary>
        public void ShowSearchPanel(bool moveFocusToSearchPanel)
        {
            ActualShowSearchPanel = true;
            if (moveFocusToSearchPanel)
            {
                Focus();
            }
        }
    }

    public enum ShowSearchPanelMode
    {
        Default,
        Always,
        Never
    }

    /// <summary>Converts a column width to its invariant text (its pixels) and back.</summary>
    public class GridColumnWidthConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                return double.TryParse(text.Trim(), NumberStyles.Float, culture ?? CultureInfo.InvariantCulture, out double width) ? new GridColumnWidth(width) : (object)null;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is GridColumnWidth width)
            {
                return width.Value.ToString("R", culture ?? CultureInfo.InvariantCulture);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
