/*
 * Selects a given item index in a ComboBox each time it loads, with the index set through the
 * SelectDefaultItem attached property. Changing the property subscribes a Loaded handler, and that
 * handler reads the property's current value at load time.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    /// Summary description for SelectHelper.
    /// </summary>
    public class SelectHelper
    {
        /// <summary>
        /// The default of -1 is the ComboBox's no-selection index. Change callbacks run only when
        /// the value changes, so setting -1 attaches nothing.
        /// </summary>
        private static DependencyProperty SelectDefaultItemProperty = DependencyProperty.RegisterAttached
            (
                 "SelectDefaultItem",
                typeof(int),
                typeof(SelectHelper),
                new PropertyMetadata(-1, OnSelectDefaultItemAttached)
            );

        public static int GetSelectDefaultItem(DependencyObject dependencyObject)
        {
            return (int)dependencyObject.GetValue(SelectDefaultItemProperty);
        }

        public static void SetSelectDefaultItem(DependencyObject dependencyObject, int value)
        {
            dependencyObject.SetValue(SelectDefaultItemProperty, value);
        }

        private static void OnSelectDefaultItemAttached(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            ComboBox comboBox = dependencyObject as ComboBox;

            if (comboBox != null)
            {
                // The index is applied on Loaded, so a value set after the box has loaded takes
                // effect only at its next Loaded event.
                comboBox.Loaded += ComboBox_Loaded;
            }
        }

        private static void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // Loaded can fire again when the box re-enters the visual tree, and each time it
                // does the selection is reset to this index.
                comboBox.SelectedIndex = GetSelectDefaultItem(comboBox);

            }


        }
    }
}
