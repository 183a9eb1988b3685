// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.DriverControlInterfaces
{
    /// <summary>An output plug-in: writes the machine files of one or more formats for a job.</summary>
    public interface IOutputWriter
    {
        string Name { get; }

        IEnumerable<string> SupportedFormats { get; }

        DesignUnits DesignUnits { set; }

        bool IsLicensed { get; }

        OutputResult CreateOutput(string requestedOutputFormat, Dictionary<string, string> configurationValues, IOutputAssemblyTransferData assemblyTransferData);
    }
}
