/*
 * Wraps bound values so that comparisons go by object identity instead of each value's own Equals,
 * and unwraps them on the way back. A collection becomes a list of wrappers, one per item, so two
 * distinct items that would compare equal stay distinct once bound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace LormeNix.TransferCenter.Logic.UI
{
    internal sealed class ReferenceEqualityWrapper : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Special support for IEnumerable types.
            if (value is IEnumerable col)
            {
                var wrappers = new List<Wrapper>();
                foreach (var item in col)
                {
                    wrappers.Add(new Wrapper(item));
                }

                return wrappers;
            }

            return new Wrapper(value);
        }

        /// <summary>
        /// Only a Wrapper is unwrapped; anything else, including null, is returned unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Wrapper wrapper))
            {
                return value;
            }

            return wrapper.Value;
        }

        #endregion

        #region Nested Types

        private sealed class Wrapper
        {
            #region Instance Constructors

            public Wrapper(object value)
            {
                Value = value;
            }

            #endregion

            #region Instance Properties

            public object Value { get; set; }

            #endregion

            #region Object Overrides

            /// <summary>
            /// Two wrappers are equal only when they hold the very same object, or when both hold
            /// null.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is Wrapper wrapper))
                {
                    return false;
                }

                return ReferenceEquals(wrapper.Value, Value);
            }

            public override int GetHashCode()
            {
                // Identity-based hash that matches the reference comparison in Equals; a null
                // Value hashes to 0.
                return RuntimeHelpers.GetHashCode(Value);
            }

            #endregion
        }
        #endregion
    }
}
