/*
 * Code-behind for a filters grid control. Its bool dependency property ShowExternalColumn defaults
 * to false, and a change callback uses it to show or collapse the external filter template column.
 * FixupColumnsInTab makes the filter expression column fill the free width.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Designer
{
    public partial class FiltersUC
    {
        public static readonly DependencyProperty ShowExternalColumnProperty =
            DependencyProperty.Register(
                "ShowExternalColumn",
                typeof(bool),
                typeof(FiltersUC),
                new PropertyMetadata(false, new PropertyChangedCallback(OnShowExternalColumnChanged)));

        public FiltersUC()
        {
            // This call is required by the designer
            InitializeComponent();
        }

        public bool ShowExternalColumn
        {
            get { return (bool)GetValue(ShowExternalColumnProperty); }
            set { SetValue(ShowExternalColumnProperty, value); }
        }

        internal void FixupColumnsInTab()
        {
            // Any width whose value is 1, such as 1 pixel, becomes 1 star, so the column stretches
            // over the remaining space.
            if (_filterExpression.Width.Value == 1)
            {
                _filterExpression.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
            }
        }

        private static void OnShowExternalColumnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the cast recovers the instance, and any other object is
            // ignored.
            FiltersUC thisControl = d as FiltersUC;
            if (thisControl != null)
            {
                if ((bool)e.NewValue == true)
                {
                    thisControl._filterExternalDataGridTemplateColumn.Visibility = Visibility.Visible;
                }
                else
                {
                    thisControl._filterExternalDataGridTemplateColumn.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
