/*
 * Exposes the report group selection as a report setting whose stored value is a
 * semicolon-separated list of group IDs. Each member rebuilds a ReportGroupList from the value, so
 * every call queries the report group manager again.
 */
using System;
using System.Windows;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
   public class ReportGroupListSetting : IDataProviderReportSetting
   {
      private static readonly Guid _id = new Guid("BF8D87D1-A52E-40C7-A563-AB0804840883");

      public ReportGroupListSetting()
      {
      }

      #region IDataProviderReportSetting Members

      public Guid Id
      {
         get { return _id; }
      }

      public string DisplayName
      {
         get { return ResourceHelper.GetResourceString("DynamicSettings_ReportGroupListSetting"); }
      }

      public string EditSetting(Window ownerWindow, string value)
      {
         // build the group list from the current value
         var reportGroupList = new ReportGroupList(value);

         // show the dialog, if they say ok, process the selections accordingly
         var viewModel = new ReportGroupListViewModel(reportGroupList);
         // The view model wraps this same list, so the choices made in the dialog are what
         // GetSettings serializes.
         var window = new ReportGroupListWindow {Owner = ownerWindow, DataContext = viewModel};
         // Only an explicit true counts as OK. On OK the value is regenerated in ItemOrder order
         // with unknown IDs dropped, while cancel returns the input untouched, stale IDs included.
         if (window.ShowDialog().GetValueOrDefault(false))
         {
            return reportGroupList.GetSettings();
         }
         else
         {
            // when they cancel, just return the same value they sent in.
            return value;
         }
      }

      public string GetDisplayRepresentation(string value)
      {
         var reportGroupList = new ReportGroupList(value);
         return reportGroupList.GetSettingsDisplayRepresentation();
      }

      public object LookUp(string value, object key)
      {
         var reportGroupList = new ReportGroupList(value);
         return reportGroupList.GetValue(key);
      }

      #endregion
   }
}
