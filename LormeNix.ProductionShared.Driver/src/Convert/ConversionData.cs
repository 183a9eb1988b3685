// Part of LormeNix.ProductionShared.Driver, which no part of the suite holds; written from its
// callers with only the members they use.
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.Driver.Convert.ConversionData
{
    /// <summary>One named conversion profile of a conversion control.</summary>
    public class ConversionBaseData
    {
        public string Name { get; set; }
    }

    /// <summary>A control that converts a job's input files into a machine's output files.</summary>
    public interface IConversionDataControl
    {
        ConvertResult CreateOutput(object conversionData, string inputFileName, string outputFileName, string outputPath, string logPath);
    }
}
