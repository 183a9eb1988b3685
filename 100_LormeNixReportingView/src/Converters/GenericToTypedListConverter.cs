/*
 * Copies an untyped IList into a List<T> whose T is the single runtime type of its non-null items,
 * so bindings receive a strongly typed list. Mixed types, an empty list or all-null items give a
 * shared empty List<object>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Reporting.View.Converters
{
    public class GenericToTypedListConverter : IValueConverter
    {
        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IList genericList)
            {
                // Set when two non-null items have different exact runtime types; a base type
                // mixed with a derived one also counts as mixed.
                var noUniqueType = false;

                Type itemType = null;
                foreach (var valueItem in genericList)
                {
                    // Nulls are skipped while the item type is detected, so they neither fix nor
                    // break the type.
                    if (valueItem != null)
                    {
                        var valueItemType = valueItem.GetType();
                        if (itemType == null)
                        {
                            itemType = valueItemType;
                        }
                        else if (itemType != valueItemType)
                        {
                            noUniqueType = true;
                            break;
                        }
                    }
                }

                if (!noUniqueType && itemType != null)
                {

                    var genericListType = typeof(List<>);
                    // For a value type with a null present, the element type becomes Nullable<T>.
                    // Example: [1, null, 2] gives List<int?>, while [1, 2] gives List<int>.
                    // Reference types accept null as is.
                    var typedListType = genericListType.MakeGenericType(
                        itemType.IsValueType && genericList.Contains(null) ? typeof(Nullable<>).MakeGenericType(itemType) : itemType);

                    // CreateInstance uses the parameterless List<T> constructor; the IList view
                    // lets items be added without knowing T at compile time.
                    var typedList = Activator.CreateInstance(typedListType) as IList;

                    foreach (var valueItem in genericList)
                    {
                        // Null items are copied as well; for a value-type T the list then holds Nullable<T>.
                        typedList.Add(valueItem);
                    }

                    return typedList;
                }
            }

            // This is the same static instance on every call, so callers share it.
            return _emptyList;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any IList passes back unchanged; anything else becomes null.
            return value as IList;
        }

        #endregion

        #region Fields

        private static readonly List<object> _emptyList = new List<object>(0);

        #endregion
    }
}
