/*
 * Code-behind for a WPF user control whose view model lives in DataContext.
 */
using System;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    /// <summary>
    /// Interaction logic for LaborCostCalculationView.xaml
    /// </summary>
    public partial class LaborCostCalculationView : UserControl
    {
        public LaborCostCalculationView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                // The exception is only written to the console, so construction still succeeds,
                // possibly without the XAML content.
                Console.WriteLine(e.ToString());
            }
        }

        public LaborCostCalculationViewModel ViewModel
        {
            get
            {
                // Returns null when DataContext is unset or holds another type.
                return DataContext as LaborCostCalculationViewModel;
            }
            set
            {
                if (DataContext != value)
                {
                    DataContext = value;
                }
            }
        }
    }
}
