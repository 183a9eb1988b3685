/*
 * Code-behind for a window whose view model is injected by Unity and kept as its DataContext, and
 * which exposes the result grid of an embedded review control. It saves and reloads that grid's
 * layout through a customization service under one fixed identifier. Reloading and tree expansion
 * are both queued on the dispatcher so they run after layout or data binding rather than
 * immediately.
 */
using DevExpress.Xpf.Core.Native;
using DevExpress.XtraPrinting.Native;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls.Almedex;
using LormeNix.Foundation.UI.Events;
using LormeNix.Management.Common.UI;
using LormeNix.Projects.Resources;
using LormeNix.Projects.UI.Dialogs.Generic;
using LormeNix.Projects.UI.Dialogs.TractReleaseBuilder;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Projects;
using LormeNix.ProjectsBC.BusinessLogic.Services.TractReviewBuilder;
using Prism.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Unity;
using DevExpress.Xpf.Grid;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Editors;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for TractReleaseWindow.xaml.
    /// </summary>
    public partial class TractReleaseWindow : Window
    {
        public AlmedexGridControl ResultGrid => _tractReviewControl._resultGrid;

        private readonly CustomizationControlService _customizationService;
        /// <summary>
        /// Fixed key shared by save and restore; changing it leaves previously saved layouts
        /// unreachable.
        /// </summary>
        private readonly Guid _gridCustomizationsId = Guid.Parse("4377C6CB-4A41-4472-9352-49AAA9EE0FAA");

        public TractReleaseWindow()
        {
            // Built before InitializeComponent and tied to this window instance.
            _customizationService = new CustomizationControlService(this);
            InitializeComponent();
        }

        [Dependency]
        public TractReleaseWindowViewModel ViewModel
        {
            get => (TractReleaseWindowViewModel)this.DataContext;
            set
            {
                // Assigns only when the instance differs, so reinjecting the same view model
                // leaves DataContext untouched.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
        public void PersistCustomizationControlsByEntity()
        {
            _customizationService.SaveCustomizations(ResultGrid, _gridCustomizationsId);
        }
        public void RestoreCustomizationControlsByEntity()
        {
            // Queued at Loaded priority so the grid has been created and loaded before its
            // settings are applied.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The selection is captured and written back so reapplying grid settings leaves
                // the view model's selected row as it was.
                var rowData = ViewModel.SelectedRow;
                _customizationService.LoadCustomizationControlSettings(_gridCustomizationsId, ResultGrid);
                ViewModel.SelectedRow = rowData;
            }), DispatcherPriority.Loaded);
        }

        private void ExpandAllNodes(object sender, RoutedEventArgs e)
        {
            // Runs at ApplicationIdle so nodes bound after loading are present before expanding.
            this.Dispatcher.BeginInvoke(new Action(() => _treeListView.ExpandAllNodes()), DispatcherPriority.ApplicationIdle);
        }
    }
}
