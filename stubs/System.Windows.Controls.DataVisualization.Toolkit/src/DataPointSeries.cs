// Stand-in for System.Windows.Controls.DataVisualization.Charting.DataPointSeries (WPF Toolkit): a chart
// series over ItemsSource that reads each point's dependent and independent values through bindings.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Data;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public abstract class DataPointSeries : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(DataPointSeries));

        private static readonly DependencyProperty ValueProperty =
            DependencyProperty.RegisterAttached("Value", typeof(object), typeof(DataPointSeries));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public Binding DependentValueBinding { get; set; }

        public Binding IndependentValueBinding { get; set; }

        /// <summary>The (independent, dependent) value of each item, read through the two bindings.</summary>
        public IEnumerable<KeyValuePair<object, object>> GetPoints()
        {
            if (ItemsSource == null)
            {
                yield break;
            }
            foreach (var item in ItemsSource)
            {
                yield return new KeyValuePair<object, object>(Read(item, IndependentValueBinding), Read(item, DependentValueBinding));
            }
        }

        private static object Read(object item, Binding binding)
        {
            if (binding == null)
            {
                return item;
            }
            var holder = new FrameworkElement { DataContext = item };
            BindingOperations.SetBinding(holder, ValueProperty, new Binding(binding.Path.Path));
            return holder.GetValue(ValueProperty);
        }
    }
}
