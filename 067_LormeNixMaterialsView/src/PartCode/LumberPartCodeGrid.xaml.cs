/*
 * Code-behind for a control whose DevExpress grid `_stockLengthsGrid` has its layout cached, saved
 * and reloaded under the Id of the view model's selected material category, through one lazily
 * created `CustomizationControlService`. The view model is the `DataContext` cast to
 * `PartCodeViewModel`, and the control hands itself to it on `Loaded`. In design mode the
 * constructor returns before `InitializeComponent`, so the control stays empty.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using LormeNix.Common.UI.Services;

namespace LormeNix.Materials.View.PartCode
{
    /// <summary>
    /// Interaction logic for LumberPartCodeGrid.xaml
    /// </summary>
    public partial class LumberPartCodeGrid : UserControl
    {
        private CustomizationControlService _customizationService;

        /// <summary>
        /// A `DataContext` of another type throws `InvalidCastException`, and a null one makes the
        /// members below throw `NullReferenceException`.
        /// </summary>
        private PartCodeViewModel ViewModel => (PartCodeViewModel) DataContext;

        public LumberPartCodeGrid()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            InitializeComponent();

            // `ViewModel` is read only once loaded, not in the constructor.
            Loaded += OnGridLoaded;
        }

        /// <summary>
        /// Store gridControl customization for the selected material category.
        /// </summary>
        public void PersistCustomizationControlsByMaterialCategory()
        {
            if (ViewModel.SelectedMaterialCategory is not null)
            {
                // The settings are cached first, then saved with `adminOverride`; with no selected
                // category, nothing is stored.
                CustomizationService.CacheCustomizationControlSettings(ViewModel.SelectedMaterialCategory.Id, _stockLengthsGrid);

                // Always save customizations for Admin.
                CustomizationService.SaveCustomizations(_stockLengthsGrid, ViewModel.SelectedMaterialCategory.Id, adminOverride: true);
            }
        }

        /// <summary>
        /// Restore gridControl customization for the selected material category.
        /// </summary>
        public void RestoreCustomizationControlsByMaterialCategory()
        {
            if (ViewModel.SelectedMaterialCategory is not null)
            {
                CustomizationService.LoadCustomizationControlSettings(ViewModel.SelectedMaterialCategory.Id, _stockLengthsGrid);
            }
        }

        private CustomizationControlService CustomizationService
        {
            // Created on first use with this control as owner, then reused.
            get { return _customizationService ??= new CustomizationControlService(this); }
        }

        private void OnGridLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel.InitModel(this);
        }
    }
}
