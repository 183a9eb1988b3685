/*
 * A dialog view model that exposes a caller-supplied list of manual component settings, with an OK
 * command that closes the dialog with a true result.
 */
using System.Collections.Generic;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Prism.Commands;
using System.Windows.Input;

namespace LormeNix.Management.Common.UI.Dialogs
{
    public class SelectManualComponentViewModel : EmptyViewModel
    {
        /// <summary>
        /// This is the same list instance the caller passed in, so changes made to it through the
        /// dialog are seen by the caller.
        /// </summary>
        private readonly List<ManualComponentSetting> _manualComponentSettingsList;
        private readonly DelegateCommand _okCommand;

        public SelectManualComponentViewModel(List<ManualComponentSetting> manualComponentSettingsList)
        {
            this._manualComponentSettingsList = manualComponentSettingsList;
            _okCommand = new DelegateCommand(OKClicked);
        }

        public List<ManualComponentSetting> ManualComponentSettingsList
        {
            get { return _manualComponentSettingsList; }
        }

        public ICommand OKCommand
        {
            get { return _okCommand; }
        }

        /// <summary>
        /// Closes with true; this view model defines no cancel path of its own.
        /// </summary>
        private void OKClicked()
        {
            OnRequestClose(true);
        }
    }
}
