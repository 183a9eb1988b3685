using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

namespace LormeNix.Common.UI.UserControls
{
    /// <summary>
    /// Wraps a selector (a combo box) so that its list starts with an entry for "no value": the
    /// adapter's <see cref="ItemsSource"/> is shown after <see cref="NullItem"/>, and picking that
    /// entry clears the selection.
    /// </summary>
    [ContentProperty("Selector")]
    public class NullItemSelectorAdapter : ContentControl
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(NullItemSelectorAdapter), new PropertyMetadata(null, OnItemsChanged));

        public static readonly DependencyProperty NullItemProperty =
            DependencyProperty.Register("NullItem", typeof(object), typeof(NullItemSelectorAdapter), new PropertyMetadata(string.Empty, OnItemsChanged));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>The entry that stands for no selection (an empty text unless set).</summary>
        public object NullItem
        {
            get { return GetValue(NullItemProperty); }
            set { SetValue(NullItemProperty, value); }
        }

        public Selector Selector
        {
            get { return Content as Selector; }
            set { Content = value; }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (oldContent is Selector oldSelector)
            {
                oldSelector.SelectionChanged -= SelectorSelectionChanged;
            }

            if (newContent is Selector newSelector)
            {
                newSelector.SelectionChanged += SelectorSelectionChanged;
            }

            ApplyItems();
        }

        private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NullItemSelectorAdapter)d).ApplyItems();
        }

        private void ApplyItems()
        {
            if (Selector == null || ItemsSource == null)
            {
                return;
            }

            var items = new CompositeCollection { NullItem, new CollectionContainer { Collection = ItemsSource } };
            Selector.ItemsSource = items;
        }

        private void SelectorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selector = (Selector)sender;
            if (ItemsSource != null && selector.SelectedItem != null && Equals(selector.SelectedItem, NullItem))
            {
                selector.SelectedItem = null;
            }
        }
    }
}
