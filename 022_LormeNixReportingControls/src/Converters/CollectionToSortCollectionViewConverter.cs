using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.ComponentModel;


namespace LormeNix.Reporting.Controls.Converters
{
    /// <summary>
    /// Wraps a list in a <see cref="ListCollectionView"/> that is sorted by the items' "Sequence" property when they have one.
    /// </summary>
    public class CollectionToSortCollectionViewConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Converts a list into a sorted collection view.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>A collection view for a list; otherwise the value unchanged.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not an IList is returned unchanged, with no view and no sorting.
            IList collection = value as IList;

            if (collection != null)
            {

                // A new view is made on every conversion, so sort state is not shared between
                // bindings.
                ListCollectionView listCollectionView = new ListCollectionView(collection);

                // The sort is added only if the item properties include "Sequence". Otherwise the
                // view keeps list order.
                foreach (var property in listCollectionView.ItemProperties)
                {
                    if (property.Name == "Sequence")
                    {
                        listCollectionView.SortDescriptions.Add(new SortDescription("Sequence", ListSortDirection.Ascending));
                        break;
                    }
                }

                return listCollectionView;
            }

            return value;
        }

        /// <summary>
        /// Converts back. Not supported.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Always <c>null</c>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
