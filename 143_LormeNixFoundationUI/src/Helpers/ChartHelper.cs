/*
 * Attached properties that let markup give a charting series its value paths as plain strings.
 * Each property's change callback turns the new string into a Binding and assigns it to the
 * matching binding property of a DataPointSeries target. Setting either property on any other kind
 * of object stores the value but has no further effect.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls.DataVisualization.Charting;

namespace LormeNix.Foundation.UI.Helpers
{
    public static class ChartHelper
    {
        #region ValuePath
        /// <summary>
        /// Registered with a change callback, so setting the path in markup at once rebuilds the
        /// series' DependentValueBinding.
        /// </summary>
        public static readonly DependencyProperty ValuePathProperty =
            DependencyProperty.RegisterAttached("ValuePath",
            typeof(string),
            typeof(ChartHelper),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnValuePathChanged)));

        public static void SetValuePath(DependencyObject target, string value)
        {
            target.SetValue(ValuePathProperty, value);
        }

        public static string GetValuePath(DependencyObject target)
        {
            return target.GetValue(ValuePathProperty) as string;
        }

        private static void OnValuePathChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // The value is read back from the target; inside the callback it already holds the new
            // path, the same as e.NewValue.
            string valuePath = (string)target.GetValue(ValuePathProperty);
            DataPointSeries series = target as DataPointSeries;
            if (series != null)
            {
                // Any exception while building or assigning the binding is swallowed, leaving the
                // series with the binding it had before.
                try
                {
                    series.DependentValueBinding = new Binding(valuePath);
                }
                catch (Exception)
                {

                }
            }
        }
        #endregion ValuePath

        #region IndependentValue
        /// <summary>
        /// Same pattern as ValuePath, but the string becomes the series' IndependentValueBinding.
        /// </summary>
        public static readonly DependencyProperty IndependentValueProperty =
            DependencyProperty.RegisterAttached("IndependentValue",
            typeof(string),
            typeof(ChartHelper),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnIndependentValueChanged)));

        public static void SetIndependentValue(DependencyObject target, string value)
        {
            target.SetValue(IndependentValueProperty, value);
        }

        public static string GetIndependentValue(DependencyObject target)
        {
            return target.GetValue(IndependentValueProperty) as string;
        }

        private static void OnIndependentValueChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            string independentValue = (string)target.GetValue(IndependentValueProperty);
            DataPointSeries series = target as DataPointSeries;
            if (series != null)
            {
                try
                {
                    series.IndependentValueBinding = new Binding(independentValue);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion IndependentValue
    }
}
