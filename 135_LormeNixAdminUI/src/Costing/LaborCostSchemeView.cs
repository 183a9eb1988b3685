/*
 * Shows the labor cost scheme screen as a tab whose DataContext is its view model. Unity sets the
 * ViewModel property after the constructor has run InitializeComponent. Reading the property casts
 * DataContext, so a context of another type throws.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Controls;
using Prism.Commands;
using Unity;

namespace LormeNix.Admin.UI.Costing
{
    /// <summary>
    /// Interaction logic for LaborCostSchemeView.xaml
    /// </summary>
    [FusionInjection("LaborCostSchemes")]
    public partial class LaborCostSchemeView : TabItem
    {

        #region Class Methods
        public LaborCostSchemeView()
        {
            InitializeComponent();
        }
        #endregion //Methods

        #region Class Properties
        [Dependency]
        public LaborCostSchemeViewModel ViewModel
        {
            get { return (LaborCostSchemeViewModel)DataContext; }
            set { if (value != DataContext) { DataContext = value; } }
        }
        #endregion //Properties
    }
}
