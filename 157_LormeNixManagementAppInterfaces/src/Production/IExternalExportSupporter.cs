/*
 * Lists the ExportDataType values that an external target supports.
 */
using System.Collections.Generic;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    public interface IExternalExportSupporter
    {
        List<ExportDataType> SupportedExportTypes { get; }

    }
}
