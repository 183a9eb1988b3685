using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Daldaren.Configuration;

// The reports an organization's library holds (the material list reports whose settings the
// material queries of part 186 look up by name); no part holds them: written from those callers.
namespace Daldaren.EntityManager
{
    public static partial class LibraryManager
    {
        /// <summary>
        /// The file extension of a library report.
        /// </summary>
        internal const string ReportExtension = ".report";

        /// <summary>
        /// The reports of the current organization's library, read from its Reports folder
        /// (Libraries\&lt;organization id&gt;\Reports, one binary-serialized report a file, in file
        /// name order); none when the folder is missing. A file that does not hold a report is
        /// skipped.
        /// </summary>
        public static IEnumerable<Report> GetReports()
        {
            string folder = Path.Combine(ConfigPathInfo.ProgramPath, "Libraries", CurrentOrganization.Id.ToString(), "Reports");
            List<Report> reports = new List<Report>();
            if (!Directory.Exists(folder))
            {
                return reports;
            }
            string[] files = Directory.GetFiles(folder, "*" + ReportExtension);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                using (FileStream stream = File.OpenRead(file))
                {
                    if (new BinaryFormatter().Deserialize(stream) is Report report)
                    {
                        reports.Add(report);
                    }
                }
            }
            return reports;
        }
    }

    /// <summary>
    /// A report kept in a library: its name and its settings (for a material list report, its
    /// MaterialReportProperties).
    /// </summary>
    [Serializable]
    public class Report
    {
        public Report(string reportName, object properties)
        {
            ReportName = reportName;
            this.properties = properties;
        }

        public string ReportName { get; set; }

        /// <summary>
        /// The report's settings.
        /// </summary>
        public object properties;
    }
}
