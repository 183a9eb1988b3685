/*
 * Code-behind for a docked gadget view that keeps grid splitter and quick-filter row settings
 * separate for each gadget. When the DataContext moves from one gadget view model to another, the
 * outgoing gadget's splitter customizations are saved and cached under its settings Id. The
 * incoming gadget's settings are then loaded and the row height is recomputed. A change detector
 * is attached to the quick filter view at construction.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.Utility;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Dashboard.UI.Docking;

/// <summary>
/// Interaction logic for GadgetDockingItemView.xaml
/// </summary>
public partial class GadgetDockingItemView : UserControl
{
    private CustomizationControlService _customizationService;

    public GadgetDockingItemView()
    {
        InitializeComponent();

        _customizationService = new CustomizationControlService(this);
        new ChangeDetector().Initialize(_quickFilterView, true);
        // The handler runs on every DataContext change, and either side may be absent, such as on
        // first assignment or on removal.
        DataContextChanged += PersistQuickFilter;
    }

    private void PersistQuickFilter(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is GadgetDockingItemViewModel oldViewModel)
        {
            // An Auto-sized row is fixed at its current rendered pixel height before the splitter
            // customizations are saved.
            if (oldViewModel.IsQuickFilterEnabled)
                _rowDefinition.Height = new GridLength(_rowDefinition.ActualHeight, GridUnitType.Pixel);
            _customizationService.SaveCustomizations(_gridSplitter, oldViewModel.Gadget.Settings.Id, null, true);
            _customizationService.CacheCustomizationControlSettings(oldViewModel.Gadget.Settings.Id, _gridSplitter, null);
        }

        if (e.NewValue is GadgetDockingItemViewModel newViewModel)
        {
            _customizationService.LoadCustomizationControlSettings(newViewModel.Gadget.Settings.Id, _gridSplitter);
            // The loaded height is kept only when it is absolute and the gadget has items; for
            // example, an absolute 120 with no items becomes 0.
            var height = (_rowDefinition.Height.IsAbsolute && newViewModel.QuickFilterItems.Any()) ? _rowDefinition.Height.Value : 0;
            // A saved height, or 0 without quick filter items, is applied as pixels; a gadget with
            // items and no saved height keeps the row sized to its content.
            _rowDefinition.Height = (_rowDefinition.Height.IsAbsolute || !newViewModel.QuickFilterItems.Any()) ? new GridLength(height, GridUnitType.Pixel) : GridLength.Auto;
        }
    }
}
