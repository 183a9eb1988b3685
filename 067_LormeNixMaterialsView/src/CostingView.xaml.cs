/*
 * A WPF tab page for material costing that hands its work to a view model. The container injects
 * the view model through the ViewModel property, which stores it as the DataContext. Once the tab
 * has loaded, the view passes itself to the view model so it can set up its model, and it forwards
 * context menu opening as well.
 */
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Materials;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using Prism.Regions;
using System.Windows.Controls;
using System.Windows;
using Unity;
using Key = System.Windows.Input.Key;
using LormeNix.Materials.Common.Mvvm;
using LormeNix.Common;
using LormeNix.Materials.API;

namespace LormeNix.Materials.View
{
    [FusionInjection("Material Costing", 0)]
    public partial class CostingView : TabItem
    {
        #region P R O P E R T I E S

        [Dependency]
        public CostingViewModel ViewModel
        {
            get { return (CostingViewModel)DataContext; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion

        #region P U B L I C   M E T H O D S

        public CostingView()
        {
            InitializeComponent();

            Loaded += OnViewLoaded;
        }

        #endregion

        #region E V E N T   H A N D L E R S

        /// <summary>
        /// InitModel waits until Loaded rather than running in the constructor, because the
        /// property-injected view model is not yet set while the constructor runs.
        /// </summary>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel.InitModel(this);
        }

        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ViewModel.OnContextMenuOpening();
        }

        #endregion
    }
}
