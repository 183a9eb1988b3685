/*
 * WPF code-behind that binds a Unity-injected view model as the DataContext and exposes the result
 * grid of the inner tract review control. It saves and restores that grid's layout customizations
 * under one fixed Guid. Restoring is queued on the dispatcher and keeps the view model's selected
 * row across the settings load.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Grid;
using LormeNix.Admin.UI;
using LormeNix.Common.UI.Services;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Settings;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Projects.UI.Dialogs.TractReleaseBuilder;
using Unity;

namespace LormeNix.Projects.UI.Dialogs;

/// <summary>
/// Interaction logic for the TractReleaseBuilderView.xaml
/// </summary>
public partial class TractReleaseBuilderView
{
    private readonly CustomizationControlService _customizationService;
    /// <summary>
    /// Storage key for the grid layout; saving and restoring must use this same value.
    /// </summary>
    private readonly Guid _gridCustomizationsId = Guid.Parse("5AB4FED9-8E5A-467D-9920-9FCFA96D9905");

    public TractReleaseBuilderView()
    {
        _customizationService = new CustomizationControlService(this);
        InitializeComponent();
    }

    public AlmedexGridControl ResultGrid
    {
        get
        {
            return _tractReviewControl._resultGrid; 
        }
    }

    [Dependency]
    public TractReleaseBuilderViewModel ViewModel
    {
        get => (TractReleaseBuilderViewModel)DataContext;
        set
        {
            // Reassigning the current instance returns early and leaves DataContext untouched.
            if (value == DataContext)
            {
                return;
            }

            DataContext = value;
        }
    }

    public void PersistCustomizationControlsByEntity()
    {
        _customizationService.SaveCustomizations(_tractReviewControl._resultGrid, _gridCustomizationsId);
    }

    public void RestoreCustomizationControlsByEntity()
    {
        // Runs at Loaded priority, so the settings apply once the view has loaded; SelectedRow is
        // captured first and written back after the load.
        Dispatcher.BeginInvoke(new Action(() =>
        {
            var selectedRow = this.ViewModel.SelectedRow;
            _customizationService.LoadCustomizationControlSettings(_gridCustomizationsId, _tractReviewControl._resultGrid);
            this.ViewModel.SelectedRow = selectedRow;
        }), System.Windows.Threading.DispatcherPriority.Loaded, null);
    }

    private void ExpandAllNodes(object sender, RoutedEventArgs e)
    {
        // Queued at ApplicationIdle, so expansion waits until pending dispatcher work finishes.
        Dispatcher.BeginInvoke(new Action(() =>
        {
            _treeListView.ExpandAllNodes();
        }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);
    }
    
}
