using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;

namespace LormeNix.Reporting.ReportEngine.Core
{
    public static partial class ExcelValet
    {
        private static readonly XNamespace _sheetNs = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private static readonly XNamespace _relNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private const string _worksheetRelationship = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet";
        private const string _sharedStringsRelationship = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/sharedStrings";

        /// <summary>
        /// Writes one workbook holding the sheets of the given workbooks, in their order; a target
        /// already there is replaced.
        /// </summary>
        public static void CombineFiles(string targetFileName, IList<string> sourceFileNames)
        {
            if (sourceFileNames.Count == 0)
                return;
            File.Copy(sourceFileNames[0], targetFileName, true);
            AppendFiles(targetFileName, sourceFileNames.Skip(1).ToList());
        }

        /// <summary>
        /// Adds the sheets of the given workbooks after the target's own, each under a name not
        /// yet taken. Their text is carried as the cells' own text, and their cells take the
        /// target's default style.
        /// </summary>
        public static void AppendFiles(string targetFileName, IList<string> sourceFileNames)
        {
            if (!File.Exists(targetFileName))
            {
                CombineFiles(targetFileName, sourceFileNames);
                return;
            }
            using (Package target = Package.Open(targetFileName, FileMode.Open, FileAccess.ReadWrite))
            {
                PackagePart targetWorkbook = GetWorkbookPart(target);
                XDocument workbookXml = Load(targetWorkbook);
                XElement sheets = workbookXml.Root.Element(_sheetNs + "sheets");
                foreach (string sourceFileName in sourceFileNames)
                {
                    using (Package source = Package.Open(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        PackagePart sourceWorkbook = GetWorkbookPart(source);
                        List<string> sharedStrings = ReadSharedStrings(sourceWorkbook);
                        foreach (XElement sheet in Load(sourceWorkbook).Root.Element(_sheetNs + "sheets").Elements(_sheetNs + "sheet"))
                        {
                            PackageRelationship relationship = sourceWorkbook.GetRelationship((string)sheet.Attribute(_relNs + "id"));
                            PackagePart sourceSheet = source.GetPart(PackUriHelper.ResolvePartUri(sourceWorkbook.Uri, relationship.TargetUri));
                            XDocument sheetXml = Load(sourceSheet);
                            InlineCells(sheetXml, sharedStrings);

                            int number = sheets.Elements().Count() + 1;
                            Uri partUri;
                            while (target.PartExists(partUri = new Uri("/xl/worksheets/sheet" + number + ".xml", UriKind.Relative)))
                                number++;
                            PackagePart newSheet = target.CreatePart(partUri, sourceSheet.ContentType);
                            using (Stream stream = newSheet.GetStream(FileMode.Create, FileAccess.Write))
                                sheetXml.Save(stream);
                            PackageRelationship newRelationship = targetWorkbook.CreateRelationship(
                                PackUriHelper.GetRelativeUri(targetWorkbook.Uri, partUri), TargetMode.Internal, _worksheetRelationship);

                            sheets.Add(new XElement(_sheetNs + "sheet",
                                new XAttribute("name", UniqueSheetName(sheets, (string)sheet.Attribute("name"))),
                                new XAttribute("sheetId", sheets.Elements().Select(e => (int)e.Attribute("sheetId")).DefaultIfEmpty(0).Max() + 1),
                                new XAttribute(_relNs + "id", newRelationship.Id)));
                        }
                    }
                }
                using (Stream stream = targetWorkbook.GetStream(FileMode.Create, FileAccess.Write))
                    workbookXml.Save(stream);
            }
        }

        private static PackagePart GetWorkbookPart(Package package)
        {
            return package.GetParts().First(p => p.ContentType == _workbookContentType);
        }

        private static XDocument Load(PackagePart part)
        {
            using (Stream stream = part.GetStream(FileMode.Open, FileAccess.Read))
                return XDocument.Load(stream);
        }

        private static List<string> ReadSharedStrings(PackagePart workbook)
        {
            PackageRelationship relationship = workbook.GetRelationshipsByType(_sharedStringsRelationship).FirstOrDefault();
            if (relationship == null)
                return new List<string>();
            PackagePart part = workbook.Package.GetPart(PackUriHelper.ResolvePartUri(workbook.Uri, relationship.TargetUri));
            return Load(part).Root.Elements(_sheetNs + "si")
                .Select(si => string.Concat(si.Descendants(_sheetNs + "t").Select(t => t.Value))).ToList();
        }

        /// <summary>Shared-string cells get their text inline; styles of the source are dropped.</summary>
        private static void InlineCells(XDocument sheetXml, List<string> sharedStrings)
        {
            foreach (XElement cell in sheetXml.Descendants(_sheetNs + "c").ToList())
            {
                cell.Attribute("s")?.Remove();
                if ((string)cell.Attribute("t") == "s" && int.TryParse((string)cell.Element(_sheetNs + "v"), out int index) && index < sharedStrings.Count)
                {
                    cell.Element(_sheetNs + "v").Remove();
                    cell.SetAttributeValue("t", "inlineStr");
                    cell.Add(new XElement(_sheetNs + "is", new XElement(_sheetNs + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), sharedStrings[index])));
                }
            }
        }

        private static string UniqueSheetName(XElement sheets, string name)
        {
            var taken = new HashSet<string>(sheets.Elements().Select(e => (string)e.Attribute("name")), StringComparer.OrdinalIgnoreCase);
            string candidate = name;
            for (int i = 2; taken.Contains(candidate); i++)
            {
                string suffix = " (" + i + ")";
                candidate = (name.Length + suffix.Length > 31 ? name.Substring(0, 31 - suffix.Length) : name) + suffix;
            }
            return candidate;
        }
    }
}
