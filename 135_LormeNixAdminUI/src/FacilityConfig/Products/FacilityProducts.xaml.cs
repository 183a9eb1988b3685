/*
 * Code-behind for a view that loads its XAML and lets Unity inject its view model through the
 * marked property, which stores it as the DataContext that bindings read.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using LormeNix.Admin.PureViewModels;
using LormeNix.Admin.UI.Views;
using LormeNix.Foundation.UI.Attributes;
using Unity;
using LormeNix.Common.UI.Views.FacilityConfig;

namespace LormeNix.Admin.UI.FacilityConfig.Products
{
    [FusionInjection("FacilityServices", 1)]
    public partial class FacilityProducts
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FacilityProducts()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ViewModel used by this View
        /// </summary>
        [Dependency]
        public FacilityProductsViewModel ViewModel
        {
            // Using 'as' returns null instead of throwing when DataContext is empty or holds
            // another type.
            get => DataContext as FacilityProductsViewModel;

            set
            {
                // Assigning only on change means setting the same instance again leaves
                // DataContext untouched.
                if (DataContext != value)
                {
                    DataContext = value;
                }
            }
        }
    }
}
