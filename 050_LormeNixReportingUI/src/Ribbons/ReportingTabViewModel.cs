using System;
using System.Windows;
using System.Windows.Interop;
using LormeNix.Reporting.BusinessEntities.Output;
using Prism.Commands;
using Prism.Regions;
using Unity;

namespace LormeNix.Reporting.UI.Ribbons
{
    /// <summary>
    /// The reporting tab of a Management shell's ribbon: the reporting root of that shell (viewer,
    /// designer and composer opened over the shell's window), its task galleries, and the check the
    /// shell makes before a report runs (its unsaved changes saved or dropped).
    /// </summary>
    public class ReportingTabViewModel : IReportingRoot
    {
        private readonly Window _shell;
        private readonly string _shellName;
        private readonly Func<bool> _canStartReporting;
        private IReportingRoot _root;

        public ReportingTabViewModel(Window shell, string shellName, Func<bool> canStartReporting)
        {
            _shell = shell;
            _shellName = shellName;
            _canStartReporting = canStartReporting;
            SelectTaskGalleryCommand = new DelegateCommand<object>(gallery => UpdateTaskGalleries());
        }

        /// <summary>
        /// Puts a reporting tab into the shell's ribbon: its view, made by the container with this
        /// view model injected.
        /// </summary>
        public static ReportingTabViewModel CreateAndAttachReportingTab(Window shell, IRegion ribbonRegion, IUnityContainer container,
            string shellName, Func<bool> canStartReporting = null)
        {
            var viewModel = new ReportingTabViewModel(shell, shellName, canStartReporting);
            container.RegisterInstance(viewModel);
            ribbonRegion.Add(container.Resolve<ReportingTabView>());
            return viewModel;
        }

        public string ShellName => _shellName;

        /// <summary>Chooses the task gallery the tab shows.</summary>
        public DelegateCommand<object> SelectTaskGalleryCommand { get; }

        /// <summary>Raised when the task galleries changed, so that the tab shows them again.</summary>
        public event EventHandler TaskGalleriesChanged;

        /// <summary>The reporting root over the shell's window, made when it is first needed.</summary>
        private IReportingRoot Root => _root ?? (_root = WinFormsHost.CreateModelessReportingRoot(new WindowInteropHelper(_shell).Handle, null, false));

        public bool CanEditReports => Root.CanEditReports;

        public bool IsViewerOpen => _root != null && _root.IsViewerOpen;

        public void TakeWindowOwnership(Window windowToOwn) => Root.TakeWindowOwnership(windowToOwn);

        public void StartViewer(DeliveryDefinition overriddenDeliveryDef, params string[] commandLineArgs)
        {
            if (CanStartReporting())
                Root.StartViewer(overriddenDeliveryDef, commandLineArgs);
        }

        public void StartViewerWithFeedback(Action<string, bool> processingFeedback, DeliveryDefinition overriddenDeliveryDef, params string[] commandLineArgs)
        {
            if (CanStartReporting())
                Root.StartViewerWithFeedback(processingFeedback, overriddenDeliveryDef, commandLineArgs);
        }

        /// <summary>Opens the viewer for the scheme or report in a viewer of its own, beside the one of the tab.</summary>
        public void StartSecondaryViewer(object schemeOrReport, string[] commandLineArgs)
        {
            if (CanStartReporting())
                WinFormsHost.CreateModelessReportingRoot(new WindowInteropHelper(_shell).Handle, null, false).StartViewer(null, commandLineArgs);
        }

        /// <summary>
        /// True when the shell's data provider (its view model) runs the viewer in the secondary
        /// viewer application.
        /// </summary>
        public bool UseSecondaryViewerApplication()
        {
            var dualMode = _shell?.DataContext as LormeNix.Reporting.UI.Interfaces.ISetReportingDualMode;
            return dualMode != null && dualMode.UseSecondaryViewerApplication;
        }

        public void StartComposer(params string[] commandLineArgs) => Root.StartComposer(commandLineArgs);

        public void StartDesigner(params string[] commandLineArgs) => Root.StartDesigner(commandLineArgs);

        public void UpdateTaskGalleries()
        {
            Root.UpdateTaskGalleries();
            TaskGalleriesChanged?.Invoke(this, EventArgs.Empty);
        }

        private bool CanStartReporting() => _canStartReporting == null || _canStartReporting();
    }
}
