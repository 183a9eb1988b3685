/*
 * Loads all report groups ordered by ItemOrder and tracks which are selected, reading and writing
 * the selection as a semicolon-separated GUID string. It follows the same steps as the workstation
 * list, but the groups come from the report group manager, and no flags are cleared before
 * initialSelection is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Common.Filters;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
   public class ReportGroupList : ObservableObject
   {
      public ICollection<DisplayReportGroup> ReportGroupItems
      {
         get { return _reportGroupItems; }
      }

      private readonly List<DisplayReportGroup> _reportGroupItems = new List<DisplayReportGroup>();

      public ReportGroupList(string initialSelection)
      {
         // build our lookup table
         var reportGroupManagerBC =
            ManagerBCMapper.Instance.GetManagerBC<Administration.BusinessManagers.BusinessOrganizationConfiguration.
               ReportGroupManagerBC, ReportGroup>();
         // Cast throws InvalidCastException if any item is not a ReportGroup. Ordering by
         // ItemOrder fixes the order used by the dialog and by both strings built below.
         foreach (ReportGroup reportGroup in reportGroupManagerBC.GetAllItems().Cast<ReportGroup>()
            .OrderBy(rg => rg.ItemOrder))
         {
            _reportGroupItems.Add(new DisplayReportGroup(reportGroup.Id, reportGroup.Name));
         }

         // enable those that are part of the settings
         if (!string.IsNullOrWhiteSpace(initialSelection))
         {
            // Unparseable entries and IDs of groups that no longer exist are skipped, so a stale
            // value just loses those entries.
            string[] groupDisplayArray = initialSelection.Split(';');
            if (groupDisplayArray.Length > 0)
            {
               foreach (string item in groupDisplayArray)
               {
                  Guid groupId;
                  if (Guid.TryParse(item, out groupId))
                  {
                     DisplayReportGroup rgdi = _reportGroupItems.FirstOrDefault(rg => rg.Id == groupId);
                     if (rgdi != null)
                     {
                        rgdi.IsSelected = true;
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// StringBuilder.Append(object) writes the Guid's default string form, which Guid.TryParse in
      /// the constructor reads back. For example, two selected groups give "id1;id2" in ItemOrder
      /// order.
      /// </summary>
      public string GetSettings()
      {
         var sb = new StringBuilder();
         for (int nCounter = 0; nCounter < _reportGroupItems.Count; ++nCounter)
         {
            if (_reportGroupItems[nCounter].IsSelected)
            {
               if (sb.Length > 0)
               {
                  sb.Append(";");
               }

               sb.Append(_reportGroupItems[nCounter].Id);
            }
         }

         return sb.ToString();
      }
      public string GetSettingsDisplayRepresentation()
      {
         var sb = new StringBuilder();
         for (int nCounter = 0; nCounter < _reportGroupItems.Count; ++nCounter)
         {
            if (_reportGroupItems[nCounter].IsSelected)
            {
               if (sb.Length > 0)
               {
                  sb.Append(";");
               }

               sb.Append(_reportGroupItems[nCounter].Name);
            }
         }

         return sb.ToString();
      }

      /// <summary>
      /// Returns null for a non-string or blank key. Otherwise it returns true only when the first
      /// group whose name equals the key, ignoring case, is selected, and an unknown name gives
      /// false.
      /// </summary>
      public object GetValue(object valueKey)
      {
         var nameToSearch = valueKey as string;
         if (!string.IsNullOrWhiteSpace(nameToSearch))
         {
            nameToSearch = nameToSearch.ToUpperInvariant();

            DisplayReportGroup rgsm =
               _reportGroupItems.FirstOrDefault(
                  rg => rg.Name.ToUpperInvariant() == nameToSearch);
            return rgsm != null && rgsm.IsSelected;
         }

         return null;
      }
   }
}
