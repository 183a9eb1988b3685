/*
 * Builds the view model for a page that lists, per printer, the media size adjustment mode in
 * effect, merging the logged-in user's overrides with the system-wide printer modes. The
 * constructor copies the system map, loads the user's overrides and fills Values once.
 * ConfigureOverridesCommand opens an editing dialog over the user map and, on confirmation,
 * replaces that map and rebuilds Values. Save serializes the user map to XML and inserts or
 * updates the user's settings record, showing any broken rules in an error dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Reporting.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.PrintingLogic;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic.Printers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.Services.PageProcessingService.Rendering;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel;
using LormeNix.Reporting.Helper;
using System.Windows;
using System.Printing;
using System.Windows.Input;
using LormeNix.Reporting.View.Designer;
using System.Collections.ObjectModel;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Designer;
using LormeNix.Reporting.Resources;
using System.Data.SqlTypes;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// the ViewModel for the media size override settings page
    /// </summary>
    public class MediaSizeOverrideSettingsPageUCViewModel : BaseViewModel
    {
        #region static
        /// <summary>
        /// Immutable row shown in the list; the mode is converted to its display name once, at
        /// construction, so later changes to the mode table do not affect existing rows.
        /// </summary>
        public class MediaSizeOverrideDescriptor
        {
            string _printerName;
            string _mediaSizeAdjustmentMode;
            string _overrideOwner;

            #region construction

            public MediaSizeOverrideDescriptor(string printerName, MediaSizeAdjustmentMode mediaSizeAdjustmentMode, string overrideOwner)
            {
                _printerName = printerName;
                _mediaSizeAdjustmentMode = GetMediaSizeDisplayName(mediaSizeAdjustmentMode);
                _overrideOwner = overrideOwner;
            }

            #endregion

            #region properties

            public string PrinterName
            {
                get { return _printerName; }
            }

            public string MediaSizeAdjustmentMode
            {
                get { return _mediaSizeAdjustmentMode; }
            }

            public string OverrideOwner
            {
                get { return _overrideOwner; }
            }

            #endregion

            #region methods

            /// <summary>
            /// Comparison delegate for List.Sort in UpdateValueCollection; it uses
            /// string.CompareTo, which is culture-sensitive rather than ordinal.
            /// </summary>
            public static int CompareByPrinterName(MediaSizeOverrideDescriptor firstDescriptor, MediaSizeOverrideDescriptor secondDescriptor)
            {
                return firstDescriptor.PrinterName.CompareTo(secondDescriptor.PrinterName);
            }

            #endregion
        }

        #endregion

        #region fields

        /// <summary>
        /// Created once as an ObservableCollection and afterwards only cleared and refilled, so
        /// bound views keep the same instance and see each rebuild.
        /// </summary>
        private ICollection<MediaSizeOverrideDescriptor> _values;
        /// <summary>
        /// Both maps are keyed by printer name; the user map takes precedence when both contain the
        /// same printer.
        /// </summary>
        private Dictionary<string, MediaSizeAdjustmentMode> _systemMediaSizeAdjustments;
        private Dictionary<string, MediaSizeAdjustmentMode> _userMediaSizeAdjustments;
        private string _defaultMediaSizeMode;

        private readonly string UserOverrideOwner = ReportingResourceHelper.GetResourceString("MediaSizeOverrideSettingsPageUCViewModel_UserOverrideOwner");
        private readonly string SystemOverrideOwner = ReportingResourceHelper.GetResourceString("MediaSizeOverrideSettingsPageUCViewModel_SystemOverrideOwner");

        #endregion

        #region commands

        public ICommand ConfigureOverridesCommand { get; private set; }

        #endregion

        #region properties

        public string DefaultMediaSizeMode
        {
            get { return _defaultMediaSizeMode; }
        }

        public ICollection<MediaSizeOverrideDescriptor> Values
        {
            get { return _values; }
        }
        #endregion

        #region construction
        public MediaSizeOverrideSettingsPageUCViewModel()
        {
            // A new dictionary built from the system map, so adding or removing entries here does
            // not touch the shared SystemSettings map.
            _systemMediaSizeAdjustments = new Dictionary<string, MediaSizeAdjustmentMode>(SystemSettings.Instance.PrinterMediaSizeAdjustmentModes);
            // This map is what Save persists and what ConfigureOverrides hands to the dialog.
            _userMediaSizeAdjustments = MediaSizeAdjustment.GetUserMediaSizeAdjustmentOverrides(LoggedInUserHelper.UserId);

            // Must run after both maps are assigned, because building the rows reads them.
            ConstructValueCollection();

            ConfigureOverridesCommand = new DelegateCommand(ConfigureOverrides);
        }

        #endregion

        #region methods
        public void Save()
        {
            Guid targetOwner = LoggedInUserHelper.UserId;
            Guid target = ReportingSettingsManagerBC.MediaSizeAdjustmentTargetId;
            // The XML is produced up front because both the insert and the update branch store the
            // same string.
            string userMediaAjustments = MediaSizeAdjustment.SaveToXml(_userMediaSizeAdjustments); 
            ReportingSettingsManagerBC reportingSettingsManager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
            // A null result means this user has no stored media size record yet, which selects the
            // insert branch.
            ReportingSettings reportingSetting = reportingSettingsManager.GetByTargetAndOwnerIds(target, targetOwner);
            List<BrokenRule> failures = null;
            if (reportingSetting == null)
            {
                // USER LEVEL -- The setting was NOT found so we need to insert
                reportingSetting = new ReportingSettings(Guid.NewGuid(), true, ReportingSettingsOwnerType.User,
                    targetOwner, SettingsTargetType.UserConfiguration, target, userMediaAjustments, null, SqlBinary.Null);
                failures = reportingSettingsManager.Insert(reportingSetting);
            }
            else
            {
                // USER LEVEL -- The setting was found so we need to update
                ReportingSettings updatedReportingSettings = reportingSetting.Clone() as ReportingSettings;
                updatedReportingSettings.SettingsXml = userMediaAjustments;
                failures = reportingSettingsManager.Update(updatedReportingSettings);
            }
            // A null or empty failure list counts as success; the dialog appears only when at
            // least one rule failed.
            if (failures != null && failures.Count > 0)
            {
                BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(failures, "ReportingSettings_ErrorUpdatingTitle");
            }
        }

        public void Cancel()
        {

        }

        private void ConfigureOverrides(Object obj)
        {
            // The dialog receives the current user map; anything other than a true dialog result
            // leaves the map and rows unchanged.
            var view = new ConfigurePrinterMediaSizeModesWindow(ConfigurePrinterMediaSizeModesWindow.HelpContextKey.UserOverridesTopic);
            var model = new ConfigurePrinterMediaSizeModesViewModel(_userMediaSizeAdjustments);
            view.DataContext = model;
            if ((view.ShowDialog()).GetValueOrDefault(false))
            {
                // The map reference is replaced with the dialog's result, which Save will then
                // serialize.
                _userMediaSizeAdjustments = model.PrinterMediaSizeAdjustmentModes;
                UpdateValueCollection();
            }
        }

        private void ConstructValueCollection()
        {
            // The default mode's display name is resolved once here and not refreshed when
            // overrides change.
            _defaultMediaSizeMode = GetMediaSizeDisplayName(SystemSettings.Instance.DefaultMediaSizeAdjustmentMode);

            _values = new ObservableCollection<MediaSizeOverrideDescriptor>();

            UpdateValueCollection();
        }

        /// <summary>
        /// Rebuilds the rows from scratch. User entries go first; a system entry is added only if
        /// no user entry has its printer name. Example: user {A: X}, system {A: Y, B: Z} gives rows
        /// A (user, X) and B (system, Z), sorted by name.
        /// </summary>
        private void UpdateValueCollection()
        {
            // Rows are gathered and sorted in a temporary list so the bound collection is cleared
            // and refilled only once per rebuild.
            var tempCollection = new List<MediaSizeOverrideDescriptor>();

            // first build out the user collection
            foreach (var printerItem in _userMediaSizeAdjustments)
            {
                tempCollection.Add(new MediaSizeOverrideDescriptor(printerItem.Key, printerItem.Value, UserOverrideOwner));
            }

            // now add the system overrides that are NOT already covered by a user override
            foreach (var printerItem in _systemMediaSizeAdjustments)
            {
                if (!_userMediaSizeAdjustments.ContainsKey(printerItem.Key))
                {
                    tempCollection.Add(new MediaSizeOverrideDescriptor(printerItem.Key, printerItem.Value, SystemOverrideOwner));
                }
            }

            // sort the collection by printer name
            tempCollection.Sort(MediaSizeOverrideDescriptor.CompareByPrinterName);

            // update the display collection
            _values.Clear();
            foreach (var item in tempCollection)
            {

                _values.Add(item);
            }
        }

        /// <summary>
        /// Linear search through the available mode descriptors; the first match wins, and a mode
        /// with no descriptor yields an empty string.
        /// </summary>
        private static string GetMediaSizeDisplayName(MediaSizeAdjustmentMode mediaSizeAdjustmentMode)
        {
            var matchedModeDisplayName = string.Empty;
            foreach (var descriptor in MediaSizeAdjustmentModeDescriptor.AvailableModes)
            {
                if (descriptor.Mode == mediaSizeAdjustmentMode)
                {
                    matchedModeDisplayName = descriptor.DisplayName;
                    break;
                }
            }
            return matchedModeDisplayName;
        }
    }
    #endregion
}
