/*
 * Combines a lock flag and an enabled state. The result is the state ANDed with the lock flag. A
 * null lock leaves the state unchanged, and an unset state counts as false.
 */
using System;
using System.Globalization;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Admin.UI.Converters
{
    public class LockModifierToEnabledConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any count other than two values returns UnsetValue, so the binding falls back to its
            // fallback or default.
            if (values.Length != 2)
            {
                return DependencyProperty.UnsetValue;
            }
            var lockObject = values[0];
            var state = values[1];
            if (state == DependencyProperty.UnsetValue)
            {
                state = false;
            }
            var currentState = (bool)state;
            if (lockObject == null)
            {
                return currentState;
            }

            // Example: state true with lock false gives false, and state true with lock true gives
            // true.
            return currentState && (bool)lockObject;
        }
    }
}
