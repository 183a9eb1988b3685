/*
 * Acts as the WPF window for the projects shell and forwards save, UDF-update and sync-check
 * requests to the view model's controller, whose reporting data context it also exposes. The
 * constructor registers help, themes the ribbon backstage, subscribes to theme changes and hooks
 * Enter-key handling on the main tab control. Loading restores customizations and the quick-access
 * toolbar from user settings. Closing first closes owned shells, then saves and stores
 * customizations. After the window closes, the toolbar layout is written back and handlers, help
 * binding and shell resources are released.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.UI.Interfaces;
using LormeNix.Foundation.OnlineHelpClient;
using Prism.Events;
using System.Collections.Generic;
using LormeNix.Common.UI;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Themes;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Projects.UI.Shell.WorkingLists;
using LormeNix.Foundation.UI;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using Application = System.Windows.Application;
using DataGrid = System.Windows.Controls.DataGrid;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.UI.Services;
using LormeNix.Configuration;
using LormeNix.Common.Resources;
using Log = LormeNix.Management.Diagnostics.Log;

namespace LormeNix.Projects.UI.Shell
{
    /// <summary>
    ///     Interaction logic for ProjectsShell.xaml
    /// </summary>
    public partial class ProjectsShell: IShellView, ISetReportingDataContext
    {
        /// <summary>
        /// Created once per window and used as the owner id when closing and counting associated
        /// shells in OnClosing.
        /// </summary>
        private readonly Guid _shellId = Guid.NewGuid();
        
        /// <summary>
        /// Used in OnClosing to get the home facility whose exit message is shown when this is the
        /// last open window.
        /// </summary>
        readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

        private readonly ShellService _shellService;
        private readonly CustomizationControlService _customizationControlService;

        /// <summary>
        /// Theming and the KeyDown hook come after InitializeComponent because the named ribbon and
        /// tab control fields are only assigned there.
        /// </summary>
        public ProjectsShell(IEventAggregator eventAggregator, ShellService shellService)
        {
            Log.Trace("ProjectsShell.ProjectsShell|start|");
            
            shellService.SetHelpSource(this);

            InitializeComponent();

            ThemeManager.Instance.SetRibbonBackstageTheme(_projectsShellRibbon);

            ThemeManager.Instance.ThemeChanged += ThemeChanged;

            _shellService = shellService;

            Loaded += OnLoaded;

            _customizationControlService =
                new CustomizationControlService(this);

            _projectsShellMainWorkingAreaTabControl.KeyDown += MainWorkingAreaKeyDown;

            Log.Trace("ProjectsShell.ProjectsShell|finish|");
        }

        /// <summary>
        /// The getter casts the DataContext, so it returns null when no DataContext is set and
        /// throws if the DataContext is of another type.
        /// </summary>
        public ProjectShellViewModel ViewModel
        {
            get => (ProjectShellViewModel) DataContext;
            set
            {
                if(value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        public string ShellName => ShellNames.ProjectShell;

        public Guid ShellId => _shellId;

        public DataContextPart PrimaryDataContext => ViewModel.Controller.ReportingDataContext;

        /// <summary>
        /// Returns null rather than an empty sequence, so this shell supplies only the primary
        /// part.
        /// </summary>
        public IEnumerable<DataContextPart> SecondaryDataContext => null;
        
        /// <summary>
        /// Makes Enter behave like moving to the next field: for a single-line TextBox
        /// (AcceptsReturn false), a ComboBox or a CheckBox, focus moves to the next element and the
        /// event is marked handled. Multi-line text boxes keep Enter for new lines. Controls inside
        /// a DataGrid, GridControl or TreeView are left alone so the grid handles Enter itself.
        /// </summary>
        public static void StaticKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (e.OriginalSource is FrameworkElement originalSource)
                {
                    if (originalSource is TextBox textBox && !textBox.AcceptsReturn || (originalSource is ComboBox || originalSource is CheckBox))
                    {
                        if (!IsParentDataGrid(originalSource))
                        {
                            var request = new TraversalRequest(FocusNavigationDirection.Next);
                            originalSource.MoveFocus(request);
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnClosing treats a false result as a failed save.
        /// </summary>
        public bool ExecuteShellSave()
        {
            return ViewModel.Controller.ExecuteShellSave(false);
        }

        public bool UpdateProjectUDFChanges()
        {
            return ViewModel.Controller.UpdateProjectUDFChanges();
        }

        public bool VerifyReportingTargetSyncStatusIsOK()
        {
            return ViewModel.Controller.VerifyReportingTargetSyncStatusIsOK();
        }

        /// <summary>
        /// Owned shells are closed first, and this shell only proceeds when none of them remain
        /// open. If any are still open, closing is cancelled. A failed save shows a retry question,
        /// and any answer other than OK cancels closing before the exit message and customization
        /// save.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            Log.Debug("ProjectsShell.OnClosing|closing|");

            ShellManager.CloseAssociatedShellsByOwnerId(ShellId);
            if (ShellManager.GetAssociatedShellCountByOwnerId(ShellId) == 0)
            {
                if (!ExecuteShellSave())
                {
                    if (MessageBoxEx.ShowQuestionMessage(Resource.ShellClosing_Error, MessageBoxEx.MessageBoxExButton.RetryCancel) != MessageBoxEx.ResultValue.OK)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                Facility homeFacility = _facilityManagerBC.GetHomeFacility();
                // The exit message appears only when this is the application's sole open window
                // and a home facility exists.
                if(Application.Current.Windows.Count == 1 && homeFacility != null)
                {
                    _shellService.DisplayAppExitMessage(homeFacility.ExitMessage);
                }

                _customizationControlService.SaveCustomizations();
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs after closing was allowed and persists the quick-access toolbar so OnLoaded can
        /// restore it. It then undoes what the constructor and OnLoaded attached. The view model is
        /// cleaned up last because the toolbar step still reads its controller settings.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (_projectsShellMainWorkingAreaTabControl != null)
            {
                _projectsShellMainWorkingAreaTabControl.KeyDown -= MainWorkingAreaKeyDown;
            }

            base.OnClosed(e);
            ViewModel.Controller.ManagementUserSettings.ProjectQuickAccessToolbar = _projectsShellRibbon.SerializeQuickAccessToolBarItems();
            
            CommandBindings.Remove(HelpProvider.CommandBinding);

            ShellManager.DisposeShellResources(this);

            ThemeManager.Instance.ThemeChanged -= ThemeChanged;
            _projectsShellMainWorkingAreaTabControl.KeyDown -= MainWorkingAreaKeyDown;
            ViewModel.Cleanup();
            Log.Info("ProjectsShell.OnClosed|Projects shell closed|");
        }

        /// <summary>
        /// Passes the tab control's event to the window's own OnKeyDown before applying the
        /// Enter-key navigation.
        /// </summary>
        private void MainWorkingAreaKeyDown(object sender, KeyEventArgs e)
        {
            base.OnKeyDown(e);
            StaticKeyDownHandler(sender, e);
        }

        /// <summary>
        /// Walks up the visual tree one parent per call. It returns true at the first DataGrid,
        /// GridControl or TreeView ancestor and false once the root, which has no parent, is
        /// reached.
        /// </summary>
        private static bool IsParentDataGrid(DependencyObject child)
        {
            var parent = System.Windows.Media.VisualTreeHelper.GetParent(child);

            if (parent == null)
                return false;

            if (parent is DataGrid || parent is GridControl || parent is System.Windows.Controls.TreeView)
                return true;

            return IsParentDataGrid(parent);
        }

        /// <summary>
        /// Reapplies the ribbon backstage theme each time the theme changes, since the constructor
        /// applied it only once.
        /// </summary>
        private void ThemeChanged(object sender, EventArgs e)
        {
            Log.Debug("ProjectsShell.ThemeChanged|Projects shell theme changed|");
            ThemeManager.Instance.SetRibbonBackstageTheme(_projectsShellRibbon);
        }

        /// <summary>
        /// Loads the stored customizations and adds the help command binding, which OnClosed
        /// removes.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Log.Trace("ProjectsShell.OnLoaded|start|");

            // Load customization controls configuration
            _customizationControlService.LoadCustomizations();

            CommandBindings.Add(HelpProvider.CommandBinding);

            // With no saved toolbar string the ribbon keeps its default toolbar. Otherwise the
            // saved items are restored, and when the "mgmt:SimpleProjectShell" setting is empty or
            // whitespace, the "Create Production Groups" and "Go To Full View" items are removed
            // and the trimmed layout is saved back.
            if (!string.IsNullOrWhiteSpace(ViewModel.Controller.ManagementUserSettings.ProjectQuickAccessToolbar))
            {
                _projectsShellRibbon.DeserializeQuickAccessToolBarItems(ViewModel.Controller.ManagementUserSettings.ProjectQuickAccessToolbar);
                if(string.IsNullOrWhiteSpace(ConfigLibrary.GetCurrentConfigurationData("mgmt:SimpleProjectShell")))
                {
                    var quickAccessToolBarItems = _projectsShellRibbon.QuickAccessToolBarItems;
                    var createProductionGroups = quickAccessToolBarItems["Create Production Groups"];
                    if (createProductionGroups != null)
                    {
                        quickAccessToolBarItems.Remove(createProductionGroups);
                    }
                    var goToFullView = quickAccessToolBarItems["Go To Full View"];
                    if (goToFullView != null)
                    {
                        quickAccessToolBarItems.Remove(goToFullView);
                    }
                    ViewModel.Controller.ManagementUserSettings.ProjectQuickAccessToolbar = _projectsShellRibbon.SerializeQuickAccessToolBarItems();
                }
            }

            Log.Trace("ProjectsShell.OnLoaded|finish|");
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            Log.Info("ProjectsShell.OnContentRendered|projects shell on content rendered|");
        }

        /// <summary>
        /// The explicit interface members forward to the Window methods of the same name.
        /// </summary>
        void IShellView.Show()
        {
            Show();
        }

        bool IShellView.Activate()
        {
            return Activate();
        }

        void IShellView.Close()
        {
            Close();
        }
    }
}
