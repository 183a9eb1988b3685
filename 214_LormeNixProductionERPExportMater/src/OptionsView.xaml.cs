/*
 * WPF window whose view model lives in its DataContext; the OptionsViewModel property casts it
 * back, giving null if the DataContext holds another type.
 */
using System.Windows;

namespace LormeNix.Production.ERPExport.MaterialConsolidator
{
    /// <summary>
    /// Interaction logic for OptionsView.xaml
    /// </summary>
    public partial class OptionsView : Window
    {
        public OptionsView()
        {
            InitializeComponent();
        }

        public OptionsViewModel OptionsViewModel
        {
            get { return DataContext as OptionsViewModel; }
            set { DataContext = value; }
        }

    }
}
