/*
 * Declares what a production sort backend must provide: capability flags, facility-scoped lookups
 * that return id-value pairs, and two sort operations. Workstations, sort schemes and combining
 * groups are fetched by facility id. A combining group's full settings are fetched by that group's
 * own id. PerformEntitySort and PerformMemberSort both take a ProductionSortMethodCommonData. The
 * member sort returns IProductionSortedMemberGroup items, each a workstation with its sorted
 * members.
 */
using LormeNix.Common.BusinessEntities;
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.Production
{
    public interface IProductionSortProvider
    {
        bool SupportsSortSchemes { get; }
        bool SupportsSortMultiSchemes { get; }
        bool SupportsCombiningGroups { get; }
        bool SupportsMemberSorts { get; }
        bool SupportsEntitySorts { get; }
        bool SupportsFileOutput { get; }
        bool SupportsSingleSortFileOutput { get; }
        bool SupportsOutputToDevice { get; }
        IEnumerable<IdValuePair> GetProductionWorkstations(Guid facilityId);
        IEnumerable<IdValuePair> GetSortConfigurationDialogs();
        bool DisplaySortConfigurationDialog(Guid configurationDialogId, Guid facilityId);
        IEnumerable<IdValuePair> GetSortSchemes(Guid facilityId, bool includeSchemes, bool includeMultiSchemes);
        /// <summary>
        /// Schemes are listed by id, but the files in a scheme are looked up by schemeName, which
        /// is a string.
        /// </summary>
        IEnumerable<IdValuePair> GetSortFilesInScheme(Guid facilityId, string schemeName);
        IEnumerable<IdValuePair> GetCombiningGroups(Guid facilityId);
        CombiningGroupSettings GetCombiningGroupDetails(Guid combiningGroupId);
        IEnumerable<IProductionEntityGroup> PerformEntitySort(ProductionSortMethodCommonData commonData, bool groupByWorkstation);
        IEnumerable<IProductionSortedMemberGroup> PerformMemberSort(ProductionSortMethodCommonData commonData, bool produceFileOutput, Guid singleSortFileId, Guid outputDeviceId);
        void ClearFramingModelCache();
    }
}
