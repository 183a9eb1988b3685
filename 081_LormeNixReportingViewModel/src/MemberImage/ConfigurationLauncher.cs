/*
 * Opens the member image configuration dialog as a modal window, bound to a view model built from
 * the current member image settings and the given preview renderer. The resource manager override
 * is created first and wraps the whole sequence, so it stays in effect while the dialog is shown
 * and while settings are saved, and ends when the using block disposes it.
 */
using System.Windows;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Resources;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.MemberImage;


namespace LormeNix.Reporting.ViewModel.MemberImage
{
    public static class ConfigurationLauncher
    {
        public static void EditConfiguration(Window owner, IMemberPreviewRenderer previewRenderer)
        {
            using (new FrameImageResourceHelper.ResourceManagerOverride(ReportingResourceHelper.GetResourceManager()))
            {
                MemberImageConfigurationWindow window = new MemberImageConfigurationWindow();
                MemberImageConfigurationViewModel vm = new MemberImageConfigurationViewModel(FrameImageSettingsManager.MemberImageSettings, previewRenderer);
                window.DataContext = vm;

                // A null owner is allowed; the window is then shown without an owner.
                if (owner != null)
                {
                    window.Owner = owner;
                }

                window.ShowDialog();

                // Settings are written only after the modal dialog returns and only if the view
                // model reports a change, so closing without edits saves nothing.
                if (vm.IsModified)
                {
                    FrameImageSettingsHelper.SaveMemberSettings(vm.EditedSettings);
                }
            }
        }
    }
}
