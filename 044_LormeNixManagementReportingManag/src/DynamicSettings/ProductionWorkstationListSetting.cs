/*
 * Exposes the production workstation selection as a report setting whose stored value is a
 * semicolon-separated string of workstation IDs. Every member that reads the value builds a fresh
 * ProductionWorkstationList from it, so each call reloads the workstations from the provider.
 */
using System;
using System.Windows;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
   public class ProductionWorkstationListSetting : IDataProviderReportSetting
   {
      /// <summary>
      /// Fixed identifier returned by Id, the same for every instance.
      /// </summary>
      private static readonly Guid _id = new Guid("9CDE53AC-C470-43FB-8605-9E72EE25926E");

      public ProductionWorkstationListSetting()
      {
      }

      #region IDataProviderReportSetting Members

      public Guid Id
      {
         get { return _id; }
      }

      public string DisplayName
      {
         get { return ResourceHelper.GetResourceString("DynamicSettings_ProductionWorkstationListSetting"); }
      }

      public string EditSetting(Window ownerWindow, string value)
      {
         // build the workstation list from the current value
         var productionWorkstationList = new ProductionWorkstationList(value);

         // show the dialog, if they say ok, process the selections accordingly
         var viewModel = new ProductionWorkstationListViewModel(productionWorkstationList);
         // The dialog edits this same list instance, so GetSettings reads the choices made in the
         // window.
         var window = new ProductionWorkstationListWindow {Owner = ownerWindow, DataContext = viewModel};
         // ShowDialog returns a nullable bool, and null or false count as cancel. On OK the value
         // is rebuilt from the list, so unknown IDs in the old value are dropped and IDs follow
         // provider order even when nothing was changed.
         if (window.ShowDialog().GetValueOrDefault(false))
         {
            return productionWorkstationList.GetSettings();
         }

         // when they cancel, just return the same value they sent in.
         return value;
      }

      public string GetDisplayRepresentation(string value)
      {
         var productionWorkstationList = new ProductionWorkstationList(value);
         return productionWorkstationList.GetSettingsDisplayRepresentation();
      }

      public object LookUp(string value, object key)
      {
         var productionWorkstationList = new ProductionWorkstationList(value);
         return productionWorkstationList.GetValue(key);
      }
      #endregion
   }
}
