/*
 * Code-behind for a user control that only loads its XAML layout in the constructor.
 */
namespace LormeNix.Reporting.View.Designer
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ChartDataValuesUC.xaml
    /// </summary>
    public partial class ChartDataValuesUC : UserControl
    {
        public ChartDataValuesUC()
        {
            InitializeComponent();
        }
    }
}
