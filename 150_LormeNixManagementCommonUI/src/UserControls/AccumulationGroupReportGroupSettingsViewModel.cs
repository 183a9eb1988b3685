/*
 * Dialog view model for assigning a report group and an item setting to each accumulation group.
 * Edits are made on working copies of the groups. OK writes the values back only when every group
 * has both or neither assigned, then closes the dialog with a true result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.DisplayModels;
using Prism.Commands;

namespace LormeNix.Management.Common.UI.UserControls
{
    public class AccumulationGroupReportGroupSettingsViewModel : EmptyViewModel
    {
        private readonly List<DisplayAccumulationGroupSetting> _accumulationGroups;
        private readonly DelegateCommand _okCommand;
        private readonly ObservableCollection<IdValuePair> _itemSettings;
        private readonly ObservableCollection<IdValuePair> _reportGroups;
        /// <summary>
        /// Working copies bound by the view. They are built in the same order and count as
        /// _accumulationGroups, which the index-based write-back in OnOK relies on.
        /// </summary>
        private List<DisplayAccumulationGroupSetting> _workingAccumulationGroups;

        public AccumulationGroupReportGroupSettingsViewModel(List<DisplayAccumulationGroupSetting> accumulationGroups)
        {
            _accumulationGroups = accumulationGroups;
            // The originals are never bound directly, so they change only when OnOK succeeds.
            _workingAccumulationGroups = new List<DisplayAccumulationGroupSetting>();

            foreach (var ag in _accumulationGroups)
            {
                var workingAccumulationGroup = new DisplayAccumulationGroupSetting(ag.Name)
                {
                    ReportGroupId = ag.ReportGroupId,
                    ReportGroupItemSettingsId = ag.ReportGroupItemSettingsId,
                };

                foreach (var appCat in ag.ApplicationCategories)
                {
                    // Application categories are copied as new objects, so the working copies
                    // share no category instances with the originals.
                    workingAccumulationGroup.AddApplicationCategory(new DisplayAccumulationGroupAppCat(appCat.AppCatId, appCat.Name));
                }

                _workingAccumulationGroups.Add(workingAccumulationGroup);
            }

            // Choice lists are built from report group names and from active selection-list items
            // in the report-setting category. Each list gets one extra entry added by the helper.
            _reportGroups = Helpers.CollectionWithAdditionalItemHelper.CreateObservableIdValuePairCollectionWithAddtionalItem(ManagerBCMapper.Instance.GetManagerBC<ReportGroupManagerBC, ReportGroup>().GetReportGroupNames());
            _itemSettings = Helpers.CollectionWithAdditionalItemHelper.CreateObservableIdValuePairCollectionWithAddtionalItem(ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>().GetActiveApplicationSelectionListItemNamesByCategory(ApplicationSelectionListCategoryType.ReportSettingSelection));

            _okCommand = new DelegateCommand(OnOK);
        }
        public System.Windows.Input.ICommand OkCommand => _okCommand;

        public List<DisplayAccumulationGroupSetting> AccumulationGroups => _workingAccumulationGroups;
        public ObservableCollection<IdValuePair> ReportGroups => _reportGroups;
        public ObservableCollection<IdValuePair> ItemSettings => _itemSettings;

        /// <summary>
        /// On an inconsistent pair, for example ReportGroupId set but ReportGroupItemSettingsId
        /// equal to Guid.Empty, an error is shown and the dialog stays open with nothing written
        /// back.
        /// </summary>
        private void OnOK()
        {
            // Verify that either both report group and setting are assigned or neither is assigned
            if (_workingAccumulationGroups.Any(ag => ag.ReportGroupId == Guid.Empty && ag.ReportGroupItemSettingsId != Guid.Empty || ag.ReportGroupId != Guid.Empty && ag.ReportGroupItemSettingsId == Guid.Empty))
            {
                MessageBoxEx.ShowErrorMessage(Resource.ImportPattern_AccumulationGroup_ReportGroupSettingsInconsistent, WindowHelper.GetActiveWindow());
            }
            else
            {
                // Only the two ids are copied back by index; names and application categories in
                // the originals are left unchanged.
                for (var i = 0; i < _accumulationGroups.Count; i++)
                {
                    _accumulationGroups[i].ReportGroupId = _workingAccumulationGroups[i].ReportGroupId;
                    _accumulationGroups[i].ReportGroupItemSettingsId = _workingAccumulationGroups[i].ReportGroupItemSettingsId;
                }
                // Closes with a true result only after a successful write-back.
                OnRequestClose(true);
            }
        }
    }
}
