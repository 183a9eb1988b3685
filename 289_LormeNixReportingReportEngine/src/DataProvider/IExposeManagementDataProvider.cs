/*
 * Management data access: GetLaborValues takes a structure Guid and frame item Guids,
 * GetLaborColumns takes nothing, and GetItemQuantity returns Guid-int-int tuples for context
 * parts.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.ObjectModel;

namespace LormeNix.Reporting.ReportEngine.DataProvider {
    public interface IExposeManagementDataProvider {
        LormeNixDataResult GetLaborValues(Guid structureID, List<Guid> frameItemIDs);
        LormeNixDataResult GetLaborColumns();
        ReadOnlyCollection<Tuple<Guid,int,int>> GetItemQuantity(IEnumerable<DataContextPart> contextParts);
    }
}
