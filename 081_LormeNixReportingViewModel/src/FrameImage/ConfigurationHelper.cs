/*
 * Shows the frame image configuration dialog modally, bound to a view model built from the given
 * renderer, inside a resource manager override.
 */
using System.Windows;

using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Resources;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.FrameImage;

namespace LormeNix.Reporting.ViewModel.FrameImage {
    public static class ConfigurationHelper {
        public static void EditConfiguration(Window owner, IFramePreviewRenderer renderer) {
            // Disposed only after ShowDialog returns, so the override spans the entire modal
            // session.
            using (new FrameImageResourceHelper.ResourceManagerOverride(ReportingResourceHelper.GetResourceManager())) {
                FrameImageConfigurationViewModel viewModel = new FrameImageConfigurationViewModel(renderer);

                FrameImageConfigurationWindow dlg = new FrameImageConfigurationWindow();
                dlg.DataContext = viewModel;
                if (owner != null) dlg.Owner = owner;
                dlg.ShowDialog();
            }
        }
    }
}
