/*
 * Maps a bound value to a boolean saying whether it is null (EqualsToNull) or not null
 * (NotEqualsToNull). NotEqualsToNull is the default, because the backing flag starts false.
 * Converting back needs a Type as the parameter. A boolean meaning "not null" yields a new
 * instance of that type, one meaning "null" yields null, and a non-boolean yields UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    [ValueConversion(typeof(Boolean), typeof(Boolean))]
    [ValueConversion(typeof(Object), typeof(Boolean))]
    public class NullToBooleanConverter : IValueConverter
    {
        private Boolean _equalsNull;
        public NullToBooleanOperation NullToBooleanOperation
        {
            get { return _equalsNull ? NullToBooleanOperation.EqualsToNull : NullToBooleanOperation.NotEqualsToNull; }
            set { _equalsNull = (value == NullToBooleanOperation.EqualsToNull); }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _equalsNull ? (value == null) : (value != null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Type instanceType = parameter as Type;

            if (instanceType == null)
            {
                throw new ArgumentException("In order to use a NullToBooleanConverter as a two way converter, " +
                    "the parameter must be set to a type.", "parameter");
            }

            Boolean? flag = value as Boolean?;
            
            if (flag.HasValue)
            {
                // XOR selects the not-null case. With EqualsToNull, false means not null; with
                // NotEqualsToNull, true does.
                if(_equalsNull ^ flag.Value)
                {
                    try
                    {
                        return Activator.CreateInstance(instanceType);
                    }
                    catch (Exception ex)
                    {
                        // Any construction failure, such as a missing parameterless constructor,
                        // is rewrapped as an ArgumentException with the original as inner
                        // exception.
                        throw new ArgumentException("The type passed as a parameter must have a default constructor.", "parameter", ex);
                    }
                }

                return null;
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
