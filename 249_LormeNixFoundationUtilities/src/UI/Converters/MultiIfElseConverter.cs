/*
 * Picks the inherited Then or Else value by combining several bound booleans with the Operation
 * dependency property, which defaults to And. Unusable input gives UnsetValue: a null or empty
 * array, an unset element, a non-boolean, or an operator other than And or Or. The last two cases
 * are also written to Trace. The converter is a Freezable, so clones are created through
 * CreateInstanceCore.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    public sealed class MultiIfElseConverter : IfElseConverterBase, IMultiValueConverter
    {
        public BooleanOperator Operation
        {
            get { return (BooleanOperator)GetValue(OperationProperty); }
            set { SetValue(OperationProperty, value); }
        }

        public static readonly DependencyProperty OperationProperty =
            DependencyProperty.Register("Operation", typeof (BooleanOperator), typeof (MultiIfElseConverter),
                new UIPropertyMetadata(BooleanOperator.And));

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Checked before any element is evaluated, so one pending binding hides every other
            // value.
            if (values == null || values.Length == 0 || values.Any(v => v == DependencyProperty.UnsetValue))
            {
                return DependencyProperty.UnsetValue;
            }

            // The as-cast turns null and non-boolean values into an empty nullable, which the loop
            // reports.
            var flags = values.Select(obj => obj as bool?).ToArray();
            var operation = Operation;

            // Short-circuits: And returns Else at the first false, and Or returns Then at the
            // first true. Elements after that point are never type-checked, so And over [true,
            // false, 5] returns Else rather than UnsetValue.
            for (int i = 0; i < flags.Length; i++)
            {
                if (!flags[i].HasValue)
                {
                    Trace.WriteLine(string.Format("{0}: object '{1}' at index '{2}' is not of type bool.",
                        typeof(MultiIfElseConverter).Name, (values[i] != null) ? values[i] : "{null}", i));
                    return DependencyProperty.UnsetValue;
                }

                switch (operation)
                {
                    case BooleanOperator.And:
                        if (!flags[i].Value)
                        {
                            return Else;
                        }
                        break;

                    case BooleanOperator.Or:
                        if (flags[i].Value)
                        {
                            return Then;
                        }
                        break;

                    default:
                        Trace.WriteLine(string.Format("{0}: unsupported operation: {1}.",
                            typeof(MultiIfElseConverter).Name, operation));
                        return DependencyProperty.UnsetValue;
                }
            }

            // Reached only when no element decided the result. All true under And gives Then, and
            // all false under Or gives Else.
            switch (operation)
            {
                case BooleanOperator.And:
                    return Then;

                case BooleanOperator.Or:
                    return Else;

                default:
                    Trace.WriteLine(string.Format("{0}: unsupported operation: {1}.", typeof(MultiIfElseConverter).Name,
                        operation));
                    return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// Every source receives UnsetValue, which a WPF binding treats as no value, so converting
        /// back changes none of the bound sources.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] convertedValues = new object[targetTypes.Length];
            
            for (int i = 0; i < convertedValues.Length; i++)
            {
                convertedValues[i] = DependencyProperty.UnsetValue;
            }

            return convertedValues;
        }

        /// <summary>
        /// Freezable cloning calls this to create a blank instance before copying the Operation and
        /// other property values.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new MultiIfElseConverter();
        }
    }
}
