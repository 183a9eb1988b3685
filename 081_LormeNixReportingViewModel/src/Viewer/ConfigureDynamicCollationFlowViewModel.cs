/*
 * Dialog view model that lets the user customize a collation flow through a child user-control
 * view model. The static PromptForCollationFlow is the only way in: a null flow yields false and
 * null, a dynamic flow shows the window unless processing runs headless, and any other flow is
 * returned unchanged with true. On OK, the child commits and closes before this view model closes,
 * so CustomCollationFlow then reads the committed result.
 */
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.DataCollation;
using LormeNix.Reporting.Helper.HeadlessProcessing;
using LormeNix.Reporting.View.Viewer;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class ConfigureDynamicCollationFlowViewModel : BaseViewModel
    {
        ConfigureDynamicCollationFlowUCViewModel _userControlViewModel;

        #region Properties
        public CollationFlow CustomCollationFlow
        {
            get { return _userControlViewModel.CustomCollationFlow; }
        }

        public ConfigureDynamicCollationFlowUCViewModel UserControlViewModel
        {
            get { return _userControlViewModel; }
        }
        #endregion

        #region Commands
        public ICommand OkCommand { get; private set; }
        #endregion

        #region Class Methods
        /// <summary>
        /// Private, so instances are created only inside PromptForCollationFlow.
        /// </summary>
        private ConfigureDynamicCollationFlowViewModel(CollationFlow originalCollationFlow)
        {
            _userControlViewModel = new ConfigureDynamicCollationFlowUCViewModel(originalCollationFlow);

            OkCommand = new DelegateCommand(OnOk);
        }

        /// <summary>
        /// Prompts for the custom collation flow if custom dynamic collation flow is allowed.
        /// </summary>
        /// <param name="initialCollationFlow">Initial collation flow from which the custom collation flow can be created from.</param>
        /// <param name="customCollationFlow">The customized collation flow. null if the operation is cancelled.</param>
        /// <returns>True if the user accepted and the custom collation flow is set correctly, false if user cancelled.</returns>
        public static bool PromptForCollationFlow(CollationFlow initialCollationFlow, out CollationFlow customCollationFlow)
        {
            if (!(initialCollationFlow == null))
            {
                // A dialog appears only for a dynamic flow in interactive mode; a dynamic flow
                // during headless processing takes the else branch and is used unchanged.
                if (CollationProcessor.IsDynamicCollationFlow(initialCollationFlow) == true && HeadlessProcessingHelper.IsProcessingHeadless == false)
                {
                    ConfigureDynamicCollationFlowViewModel vm = new ConfigureDynamicCollationFlowViewModel(initialCollationFlow);
                    ConfigureDynamicCollationFlowWindow wnd = new ConfigureDynamicCollationFlowWindow() { DataContext = vm };
                    FusionIntegrationHelper.SuppressSplashScreenOnIdle(wnd);
                    // Only OK returns the edited flow; a cancelled dialog falls through to the
                    // null result and false.
                    if (wnd.ShowDialog() == true)
                    {
                        FusionIntegrationHelper.RestoreSplashScreen();
                        customCollationFlow = vm.CustomCollationFlow;
                        return true;
                    }
                }
                else
                {
                    // Flows that need no customization are passed back as they are, and the call
                    // counts as successful.
                    customCollationFlow = initialCollationFlow;
                    return true;
                }
            }

            customCollationFlow = null;
            return false;
        }
        #endregion

        #region Command OnMethods
        private void OnOk(object parameter)
        {
            // Changes are committed before either close, so CustomCollationFlow holds the accepted
            // edits when the caller reads it.
            _userControlViewModel.CommitChanges();
            _userControlViewModel.Close(true);
            Close(true);
        }
        #endregion
    }
}
