using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using LormeNix.Common.UI.Services;

namespace LormeNix.Materials.View.PartCode
{
    /// <summary>
    /// Interaction logic for MaterialPartCodeGrid.xaml
    /// </summary>
    public partial class MaterialPartCodeGrid : UserControl
    {
        /// <summary>
        /// Built on first use, then reused for every category switch.
        /// </summary>
        private CustomizationControlService _customizationService;
        
        private PartCodeViewModel ViewModel => (PartCodeViewModel)DataContext;

        private CustomizationControlService CustomizationService
        {
            get { return _customizationService ??= new CustomizationControlService(this); }
        }

        /// <summary>
        /// Exposes the live column collection, so callers that change it change the grid itself.
        /// </summary>
        public IList<GridColumn> GridColumns => _materialPartCodesGridControl.Columns;

        public MaterialPartCodeGrid()
        {
            // Stops the designer from running InitializeComponent and wiring Loaded without a view
            // model.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            InitializeComponent();

            Loaded += OnGridLoaded;
        }

        /// <summary>
        /// Store gridControl customization for the selected material category.
        /// </summary>
        public void PersistCustomizationControlsByMaterialCategory()
        {
            // A null category skips both the per-category cache and the admin save, so the layout
            // is not stored under any key.
            if (ViewModel.SelectedMaterialCategory is not null)
            {
                CustomizationService.CacheCustomizationControlSettings(ViewModel.SelectedMaterialCategory.Id, _materialPartCodesGridControl);

                // Always save customizations for Admin.
                CustomizationService.SaveCustomizations(_materialPartCodesGridControl, ViewModel.SelectedMaterialCategory.Id, adminOverride: true);
            }
        }

        /// <summary>
        /// Restore gridControl customization for the selected material category.
        /// </summary>
        public void RestoreCustomizationControlsByMaterialCategory()
        {
            if (ViewModel.SelectedMaterialCategory is not null)
            {
                CustomizationService.LoadCustomizationControlSettings(ViewModel.SelectedMaterialCategory.Id, _materialPartCodesGridControl);
            }
        }

        private void OnGridLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel.InitModel(this);
            // Hooked on Loaded, not in XAML, so the handler can rely on ViewModel. Each Loaded
            // adds the handler again; blocking Ctrl+A twice changes nothing.
            _materialPartCodesGridControl.PreviewKeyDown += OnMaterialPartCodesGridControlPreviewKeyDown;
        }

        /// <summary>
        /// Stop the CTRL + A Key processing which selects all Parts in the Grid. The CTRL + A is confusing since
        /// it causes all rows in the GridControl to be selected (but the highlighting does not reflect what has
        /// been selected...).
        /// </summary>
        private void OnMaterialPartCodesGridControlPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only when CTRL + A Key is pressed do we suppress this.
            if (ViewModel.IsStockControlVisible && e.Key == Key.A && Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                // Marking the preview event handled stops the grid from getting Ctrl+A, so no
                // select-all happens while stock controls are shown. Other keys and Ctrl+A without
                // stock controls pass through.
                e.Handled = true;
            }
        }

        private void OnMaterialSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            // Selection can change before a DataContext is set, and the cast gives null then.
            if (ViewModel != null)
            {
                // Wait until Dispatcher has it's turn before we update the SelectedItems as the GridControl
                // will run through its logic and possibly select more MaterialLinkStackedMustachItems that
                // are actually a part of this selected GridCollection
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(() => { ViewModel?.SetSelectedMaterialItems(); }));
            }
        }
    }
}
