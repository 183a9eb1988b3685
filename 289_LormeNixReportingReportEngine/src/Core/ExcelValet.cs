using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Describes a workbook file (.xlsx) as text, for a preview that cannot show the workbook
    /// itself: its file name and the names of its sheets.
    /// </summary>
    public static partial class ExcelValet
    {
        private const string _workbookContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml";

        public static string GetDescription(string fileName)
        {
            var description = new StringBuilder(Path.GetFileName(fileName));
            try
            {
                using (Package package = Package.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    PackagePart workbook = package.GetParts().FirstOrDefault(p => p.ContentType == _workbookContentType);
                    if (workbook != null)
                    {
                        using (Stream stream = workbook.GetStream(FileMode.Open, FileAccess.Read))
                        {
                            foreach (XElement sheet in XDocument.Load(stream).Descendants().Where(e => e.Name.LocalName == "sheet"))
                            {
                                description.AppendLine().Append((string)sheet.Attribute("name"));
                            }
                        }
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
            {
                description.AppendLine().Append(ex.Message);
            }
            return description.ToString();
        }
    }
}
