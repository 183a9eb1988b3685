using System.Collections.Generic;
using System.IO;
using LormeNix.Reporting.ReportEngine.Packaging;

namespace LormeNix.Reporting.ReportEngine.PackageConnector
{
    /// <summary>
    /// The report packages kept as files in a folder, as the report import lists them (the Azure
    /// connector does the same for a storage container).
    /// </summary>
    public static class PackageConnectorApi
    {
        /// <summary>
        /// The UI requirements of each report package in the target's folder: the files named as
        /// PackageWriter names them, with the UI requirements suffix. A file that does not load is
        /// skipped, and a folder that does not exist gives an empty list.
        /// </summary>
        public static List<PackagedReportUiRequirements> LoadAllUiRequirements(FileTargetConfiguration fileTarget)
        {
            var results = new List<PackagedReportUiRequirements>();
            if (!Directory.Exists(fileTarget.Description))
                return results;
            foreach (string file in Directory.GetFiles(fileTarget.Description, "*" + PackageWriter.UiRequirementsFileSuffix + ".xml"))
            {
                if (PackageWriter.TryParseFileName(file, out _, out _, out string suffix) && suffix == PackageWriter.UiRequirementsFileSuffix
                    && PackagedReportUiRequirements.TryLoadFromXmlFile(file, out PackagedReportUiRequirements uiRequirements, out _))
                {
                    results.Add(uiRequirements);
                }
            }
            return results;
        }
    }
}
