/*
 * Exposes the tracking-point user choice as a report setting whose stored value is a definition
 * Guid string. Each member builds a fresh TrackingPointUserList from that value. EditSetting shows
 * it in a modal window through TrackingPointUserListViewModel and returns the new selection only
 * when the dialog ends with true. GetDisplayRepresentation and LookUp use it for display text and
 * context lookups. The view model's OK command closes the dialog with true, and its toggle command
 * keeps at most one entry selected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class TrackingPointUserListSetting : IDataProviderReportSetting
    {
        public TrackingPointUserListSetting()
        {
        }


        #region IDataProviderReportSetting members
        /// <summary>
        /// Fixed identifier returned by Id for every instance of this setting.
        /// </summary>
        private static readonly Guid _id = new Guid("93D39335-6382-4D56-8AFB-E14D9A7CF181");

        public Guid Id => _id;

        public string DisplayName => ResourceHelper.GetResourceString("DynamicSettings_TrackingPointUserListSetting");

        public string EditSetting(Window ownerWindow, string value)
        {
            TrackingPointUserList trackingPointUserList =
                new TrackingPointUserList(value);

            TrackingPointUserListViewModel viewModel =
                new TrackingPointUserListViewModel(trackingPointUserList);

            TrackingPointUserListWindow trackingPointUserListWindow = new TrackingPointUserListWindow()
            {
                Owner = ownerWindow,
                DataContext = viewModel
            };

            // ShowDialog returns a nullable bool. Closing any way other than with true keeps the
            // original value, and selection changes made in the window are discarded. OK with
            // nothing selected returns an empty string.
            if (trackingPointUserListWindow.ShowDialog().GetValueOrDefault(false))
            {
                return trackingPointUserList.GetSettings();
            }

            return value;
        }

        public string GetDisplayRepresentation(string value)
        {
            TrackingPointUserList trackingPointUserList =
                new TrackingPointUserList(value);

            return trackingPointUserList.GetSettingsDisplayRepresentation();
        }

        public object LookUp(string value, object key)
        {
            TrackingPointUserList trackingPointUserList =
                new TrackingPointUserList(value);

            return trackingPointUserList.GetValue(key);
        }
        #endregion
    }

    public class TrackingPointUserListViewModel : EmptyViewModel
    {
        private TrackingPointUserList _trackingPointUserList;
        private readonly Prism.Commands.DelegateCommand _okCommand;
        private readonly Prism.Commands.DelegateCommand<object> _toggleSelectedCommand;

        public TrackingPointUserList TrackingPointUserList
        {
            get
            {
                return _trackingPointUserList;
            }
        }

        public System.Windows.Input.ICommand OkCommand
        {
            get
            {
                return _okCommand;
            }
        }

        public System.Windows.Input.ICommand ToggleSelectedCommand
        {
            get
            {
                return _toggleSelectedCommand;
            }
        }

        public TrackingPointUserListViewModel(TrackingPointUserList trackingPointUserList)
        {
            _trackingPointUserList = trackingPointUserList;

            _okCommand = new Prism.Commands.DelegateCommand(OnOK);
            _toggleSelectedCommand = new Prism.Commands.DelegateCommand<object>(ToggleIsSelected);
        }

        private void OnOK()
        {
            // Passing true becomes the dialog result that EditSetting checks.
            base.OnRequestClose(true);
        }

        /// <summary>
        /// Expects a two-element array holding a DisplayTrackingPointUser and a bool, as the
        /// multi-value converter produces. Anything else is ignored, and the second element must be
        /// a bool. All entries are cleared before the new state is set, so toggling an entry off
        /// leaves nothing selected.
        /// </summary>
        private void ToggleIsSelected(object parameter)
        {
            var tpSelectedParameter = parameter as object[];
            if (tpSelectedParameter != null && tpSelectedParameter.Length == 2)
            {
                DisplayTrackingPointUser tp = tpSelectedParameter[0] as DisplayTrackingPointUser;
                bool newIsSelected = (bool)tpSelectedParameter[1];

                if (tp != null)
                {
                    _trackingPointUserList.ClearSelection();
                    tp.IsSelected = newIsSelected;
                }
            }
        }
    }
}
