using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.Schema;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
    /// <summary>
    /// A data access object whose exported records depend on which entities are being exported.
    /// </summary>
    internal interface IExportFilteredDataDac
    {
        void SupplyExportKeys(IReadOnlyCollection<ExportKey> exportKeys);
    }
}
