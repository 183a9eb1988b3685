/*
 * Code-behind for a WPF view that loads its markup in the constructor and holds its view model as
 * the DataContext. Unity fills the ViewModel property through the [Dependency] attribute after
 * construction, so the markup's bindings resolve once that injection sets the DataContext.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Attributes;
using Unity;

namespace LormeNix.Admin.UI.FacilityConfig.Products
{
    [FusionInjection("FacilityServices", 3)]
    public partial class AccumulationGroupSchemesView
    {
        #region Constructors

        public AccumulationGroupSchemesView()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        [Dependency]
        public AccumulationGroupSchemesViewModel ViewModel
        {
            // The cast throws if DataContext holds some other type, and returns null while nothing
            // is assigned.
            get { return (AccumulationGroupSchemesViewModel)DataContext; }
            set
            {
                // Assignment is skipped when the same reference is passed again.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
        #endregion
    }
}
