/*
 * Loads the home facility's production workstations from a sort provider plugin and tracks which
 * of them are selected. The constructor fills the list, clears every flag, then selects the
 * workstations named in a semicolon-separated GUID string. GetSettings turns the selection back
 * into that string, and GetSettingsDisplayRepresentation turns it into a name list. GetValue
 * answers whether a workstation, found by name, is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Production;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
   public class ProductionWorkstationList : ObservableObject
   {
      /// <summary>
      /// Shared by all instances. Once a plugin is found it is reused, but while none is found,
      /// every construction searches the application folder again.
      /// </summary>
      private static IProductionSortProvider _sortProvider;

      public ICollection<DisplayProductionWorkstation> ProductionWorkstationItems
      {
         get { return _productionWorkstationItems; }
      }

      private readonly List<DisplayProductionWorkstation> _productionWorkstationItems =
         new List<DisplayProductionWorkstation>();

      public ProductionWorkstationList(string initialSelection)
      {
         // locate the sort provider plugin once
         if (_sortProvider == null)
         {
            _sortProvider = PluginsManager
               .GetPluginsFromAssembly<IProductionSortProvider>("LormeNix.*Sort*.dll",
                  PluginsManager.SearchFolder.ApplicationFolder)
               .FirstOrDefault();
         }

         // build our lookup table from the home facility's workstations
         if (_sortProvider != null)
         {
            Facility homeFacility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>()
               .GetHomeFacility();
            // With no home facility, Guid.Empty is passed to the provider as the facility ID.
            Guid homeFacilityId = homeFacility != null ? homeFacility.Id : Guid.Empty;
            foreach (IdValuePair workstation in _sortProvider.GetProductionWorkstations(homeFacilityId))
            {
               _productionWorkstationItems.Add(new DisplayProductionWorkstation(workstation.Id, workstation.Value));
            }
         }

         // Clears every flag so that only IDs named in initialSelection end up selected.
         _productionWorkstationItems.ForEach(ws => ws.IsSelected = false);

         // enable those that are part of the settings
         if (!string.IsNullOrWhiteSpace(initialSelection))
         {
            // Entries that are not GUIDs, or that name no listed workstation, are skipped. For
            // "id1;abc;id2" only id1 and id2 are selected, and only if present. A repeated ID just
            // selects the same workstation again.
            string[] workstationArray = initialSelection.Split(';');
            if (workstationArray.Length > 0)
            {
               foreach (string item in workstationArray)
               {
                  Guid workstationId;
                  if (Guid.TryParse(item, out workstationId))
                  {
                     DisplayProductionWorkstation workstation =
                        _productionWorkstationItems.FirstOrDefault(ws => ws.Id == workstationId);
                     if (workstation != null)
                     {
                        workstation.IsSelected = true;
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Joins the IDs of selected workstations with ';' in list order, with no trailing separator,
      /// which is the format the constructor parses. An empty selection gives an empty string.
      /// </summary>
      public string GetSettings()
      {
         var sb = new StringBuilder();
         for (int nCounter = 0; nCounter < _productionWorkstationItems.Count; ++nCounter)
         {
            if (_productionWorkstationItems[nCounter].IsSelected)
            {
               if (sb.Length > 0)
               {
                  sb.Append(";");
               }

               sb.Append(_productionWorkstationItems[nCounter].Id.ToString());
            }
         }

         return sb.ToString();
      }

      /// <summary>
      /// Walks the list the same way as GetSettings but joins names instead of IDs, so the result
      /// is for display and is not parsed back.
      /// </summary>
      public string GetSettingsDisplayRepresentation()
      {
         var sb = new StringBuilder();
         for (int nCounter = 0; nCounter < _productionWorkstationItems.Count; ++nCounter)
         {
            if (_productionWorkstationItems[nCounter].IsSelected)
            {
               if (sb.Length > 0)
               {
                  sb.Append(";");
               }

               sb.Append(_productionWorkstationItems[nCounter].Name);
            }
         }

         return sb.ToString();
      }

      /// <summary>
      /// Returns null when the key is not a non-blank string. Otherwise it returns a boxed bool
      /// that is true only if the first workstation whose upper-invariant name matches is selected.
      /// For example, key "press 1" gives true if "Press 1" is selected, and an unknown name gives
      /// false.
      /// </summary>
      public object GetValue(object valueKey)
      {
         var nameToSearch = valueKey as string;
         if (!string.IsNullOrWhiteSpace(nameToSearch))
         {
            nameToSearch = nameToSearch.ToUpperInvariant();

            DisplayProductionWorkstation workstation =
               _productionWorkstationItems.FirstOrDefault(
                  ws => ws.Name.ToUpperInvariant() == nameToSearch);
            return workstation != null && workstation.IsSelected;
         }

         return null;
      }
   }
}
