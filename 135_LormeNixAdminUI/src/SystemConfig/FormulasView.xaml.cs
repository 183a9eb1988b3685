/*
 * Tab item for the operating company calculations, whose data context is a FormulasViewModel
 * supplied by Unity property injection.
 */
using System.Windows.Controls;

using Unity;

using LormeNix.Foundation.UI.Attributes;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// Interaction logic for FormulasView.xaml
    /// </summary>
    [FusionInjection("OperatingCompanyCalculations", 0)]
    public partial class FormulasView : TabItem
    {
        public FormulasView()
        {
            InitializeComponent();
        }

        [Dependency]
        public FormulasViewModel ViewModel
        {
            // Write-only injection point; it replaces the DataContext only when a different
            // instance arrives.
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
