/*
 * Opens the tract option configuration dialog for one master option as a modal window over the
 * active window, and reports whether the user confirmed it. An injected factory builds the dialog,
 * so each edit gets its own window bound to the given option.
 */
using LormeNix.Projects.UI.Services;
using LormeNix.Common.UI.Services;
using LormeNix.Management.Projects.EntityFramework.Models.Tract;
using System;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder
{
    public class TractDialogService : DialogService, ITractDialogService
    {
        /// <summary>
        /// Factory called once per edit with the master option to build that option's configuration
        /// dialog.
        /// </summary>
        private readonly Func<TractMasterOptionModel, TractOptionModelConfigurationDialog> _tractModelDialog;
        private readonly IUnityContainer _container;

        public TractDialogService(Func<TractMasterOptionModel, TractOptionModelConfigurationDialog> tractModelDialog, IUnityContainer container)
        {
            _tractModelDialog = tractModelDialog;
            _container = container;
        }

        #region Implementation of ITractDialogService

        /// <summary>
        /// This method shows the TractOptionModelConfigurationDialog owned by the active window.
        /// </summary>
        /// <param name="tractMasterOption">The tract master option.</param>
        /// <returns></returns>
        public bool EditTractOptionCombination(TractMasterOptionModel tractMasterOption)
        {
            var tractOptionWindow = _tractModelDialog.Invoke(tractMasterOption);
            tractOptionWindow.Owner = FindActiveWindow();
            // ShowDialog returns a nullable bool, and GetValueOrDefault turns a null result into
            // false, so only an explicit true DialogResult counts as success.
            return tractOptionWindow.ShowDialog().GetValueOrDefault();
        }
        #endregion
    }
}
