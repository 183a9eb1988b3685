/*
 * Chooses the right-hand border for each ListBoxItem. Every item gets a one-unit right border
 * except the last container in its ListBox, which gets none, so items are separated without a
 * trailing line.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LormeNix.Common.UI.Converters
{
    public class DayOfTheWeekBorderConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null)
            {
                // Indexes 0 and 1 are read directly, so the binding must supply at least two
                // values: the item container first and its ListBox second.
                if (values[0] != null && values[1] != null)
                {
                    ListBoxItem listBoxItem = values[0] as ListBoxItem;
                    ListBox listBox = values[1] as ListBox;

                    if (listBoxItem != null && listBox != null)
                    {
                        int lastItemInListBoxIndex = listBox.Items.Count - 1;
                        // With seven items the last index is 6, and only the container at index 6
                        // gets zero thickness. An item this ListBox did not generate gives -1 and
                        // keeps its border unless the list is empty.
                        if (listBox.ItemContainerGenerator.IndexFromContainer(listBoxItem) == lastItemInListBoxIndex)
                        {
                            return new Thickness(0, 0, 0, 0);
                        }
                        else
                        {
                            return new Thickness(0, 0, 1, 0);
                        }
                    }
                    return new Thickness(0, 0, 1, 0);
                }
                return new Thickness(0, 0, 1, 0);
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
