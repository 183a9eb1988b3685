using System;
using System.Collections.Generic;
using LormeNix.SortEngine.Config.Entities;

namespace LormeNix.SortEngine.Shared
{
    /// <summary>
    /// Reads and stores sort schemes (and a facility's use of them).
    /// </summary>
    public interface ISortSchemeSaveService
    {
        IEnumerable<SortScheme> GetSortEngineSchemes();

        IEnumerable<SortScheme> GetSortEngineSchemesForOrganization(Guid organizationId);

        SortScheme GetSortEngineScheme(int id);

        bool InsertSortScheme(SortScheme sortScheme, Guid? organizationId);

        bool UpdateSortScheme(SortScheme sortScheme, Guid? organizationId);

        bool SaveAsScheme(SortScheme sortScheme, Guid? organizationId, Dictionary<Guid, Guid> activityConfigurationMapping);

        bool DeleteSortScheme(SortScheme sortScheme);

        void Refresh();
    }
}
