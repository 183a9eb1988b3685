/*
 * Hosts the precalculated values panel defined in XAML. Its constructor only loads that markup
 * through InitializeComponent and adds no behaviour in code.
 */
using System.Windows.Controls;
using LormeNix.Reporting.DesignerModel.Commands;
using LormeNix.Reporting.ReportEngine.UndoRedo;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for PrecalculatedValuesUC.xaml
    /// </summary>
    public partial class PrecalculatedValuesUC : UserControl
    {
        #region Initialiation

        public PrecalculatedValuesUC()
        {
            InitializeComponent();
        }

        #endregion
    }
}
