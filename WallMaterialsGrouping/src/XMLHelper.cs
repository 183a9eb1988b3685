using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace WallMaterialsGrouping
{
    /// <summary>
    /// Reads the wall material grouping schemes (WallMaterialGrouping.xml beside the program). A
    /// scheme (ConsolidationScheme) names how the pick list is sorted and its consolidation groups;
    /// a consolidation group holds material groupings, each with the grouping methods (Group
    /// elements: Precuts, Ranges, Random_Lengths, Exact_Length, AccumulatedLength, CostLength,
    /// TotalLinearFootage, TotalBoardFootage, Rounded_Length) that take its members. A Group's
    /// attributes are its settings; its child elements (Range, Possible_Random, ...) its entries.
    /// </summary>
    public static class XMLHelper
    {
        public const string FileName = "WallMaterialGrouping.xml";

        // How a pick list row tells which method grouped it.
        public const string XML_Resolution_Display_ExactLength = "Exact Length";
        public const string XML_Resolution_Display_Precut = "Precut";
        public const string XML_Resolution_Display_Range = "Range";
        public const string XML_Resolution_Display_Random = "Random Length";
        public const string XML_Resolution_Display_Accumulated = "Accumulated Length";
        public const string XML_Resolution_Display_CostLength = "Cost Length";
        public const string XML_Resolution_Display_TotalLF = "Total Linear Footage";
        public const string XML_Resolution_Display_TotalBF = "Total Board Footage";
        public const string XML_Resolution_Display_Rounded = "Rounded Length";

        /// <summary>
        /// The schemes of the file beside the program; null when the file is missing or can't be
        /// read.
        /// </summary>
        public static WallMaterialXMLInfo LoadInfoFromXML()
        {
            return LoadInfoFromXML(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName));
        }

        public static WallMaterialXMLInfo LoadInfoFromXML(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }

            XElement root;
            try
            {
                root = XDocument.Load(fileName).Root;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }

            int version = ToInt(Attribute(root, "Version"), 0);
            WallMaterialXMLInfo info = new WallMaterialXMLInfo();
            foreach (XElement scheme in root.Elements("ConsolidationScheme"))
            {
                XMLConsolidationGroup xmlGroup = new XMLConsolidationGroup
                {
                    ConsoldiationName = Attribute(scheme, "Name"),
                    CuttingGroupSettings = Attribute(scheme, "CuttingGroupSettings"),
                    MaterialName = Attribute(scheme, "MaterialName"),
                    MaterialNameSorting = ToInt(Attribute(scheme, "MaterialNameSorting"), 0),
                    MaterialLength = Attribute(scheme, "MaterialLength"),
                    MaterialLengthSorting = ToInt(Attribute(scheme, "MaterialLengthSorting"), 0),
                    MaterialDepth = Attribute(scheme, "MaterialDepth"),
                    MaterialDepthSorting = ToInt(Attribute(scheme, "MaterialDepthSorting"), 0)
                };

                foreach (XElement group in scheme.Elements("ConsolidationGroup"))
                {
                    ConsolidationGroup consolidationGroup = new ConsolidationGroup
                    {
                        GroupName = Attribute(group, "Name"),
                        Order = ToInt(Attribute(group, "Order"), 0)
                    };

                    foreach (XElement grouping in group.Elements("MaterialGrouping"))
                    {
                        MaterialGrouping materialGrouping = new MaterialGrouping
                        {
                            MaterialName = Attribute(grouping, "MaterialName") ?? string.Empty,
                            MaterialID = ToGuid(Attribute(grouping, "MaterialID")),
                            ConsiderListName = Attribute(grouping, "ConsiderListName") ?? string.Empty,
                            ConsiderListID = ToGuid(Attribute(grouping, "ConsiderListID"))
                        };

                        foreach (XElement method in grouping.Elements("Group"))
                        {
                            MaterialGroup materialGroup = new MaterialGroup
                            {
                                GroupingName = Attribute(method, "Name"),
                                SortOrder = ToInt(Attribute(method, "SortOrder"), 0),
                                LastSavedVersion = version
                            };

                            foreach (XAttribute attribute in method.Attributes())
                            {
                                materialGroup.GroupInformation[attribute.Name.LocalName] = attribute.Value;
                            }

                            foreach (XElement child in method.Elements())
                            {
                                materialGroup.ChildNodeInfo.Add(child.Name.LocalName,
                                    child.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value));
                            }

                            materialGrouping.PossibleGroups.Add(materialGroup);
                        }

                        consolidationGroup.PossibleGroupings.Add(materialGrouping);
                    }

                    xmlGroup.PossibleConsolidationGroups.Add(consolidationGroup);
                }

                info.PossibleXMLConsolidationGroups.Add(xmlGroup);
            }

            return info;
        }

        private static string Attribute(XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            return attribute == null ? null : attribute.Value;
        }

        private static int ToInt(string text, int defaultValue)
        {
            int value;
            return int.TryParse(text, out value) ? value : defaultValue;
        }

        private static Guid ToGuid(string text)
        {
            Guid value;
            return Guid.TryParse(text, out value) ? value : Guid.Empty;
        }

        /// <summary>
        /// The schemes of the file.
        /// </summary>
        public class WallMaterialXMLInfo
        {
            public List<XMLConsolidationGroup> PossibleXMLConsolidationGroups { get; } = new List<XMLConsolidationGroup>();
        }

        /// <summary>
        /// A scheme: its name, the takeoff settings it uses, the pick list's sort keys (each a
        /// direction name and its place among the keys; no direction: not sorted by it) and its
        /// consolidation groups.
        /// </summary>
        public class XMLConsolidationGroup
        {
            public string ConsoldiationName { get; set; }

            public string CuttingGroupSettings { get; set; }

            public string MaterialName { get; set; }

            public int MaterialNameSorting { get; set; }

            public string MaterialLength { get; set; }

            public int MaterialLengthSorting { get; set; }

            public string MaterialDepth { get; set; }

            public int MaterialDepthSorting { get; set; }

            public List<ConsolidationGroup> PossibleConsolidationGroups { get; } = new List<ConsolidationGroup>();
        }

        /// <summary>
        /// A named group of the pick list and its place among the groups.
        /// </summary>
        public class ConsolidationGroup
        {
            public string GroupName { get; set; }

            public int Order { get; set; }

            public List<MaterialGrouping> PossibleGroupings { get; } = new List<MaterialGrouping>();
        }

        /// <summary>
        /// The grouping of one material (and the list it is considered from).
        /// </summary>
        public class MaterialGrouping
        {
            public string MaterialName { get; set; }

            public Guid MaterialID { get; set; }

            public string ConsiderListName { get; set; }

            public Guid ConsiderListID { get; set; }

            public List<MaterialGroup> PossibleGroups { get; } = new List<MaterialGroup>();
        }

        /// <summary>
        /// One grouping method: its name, its place, its settings and its entries by kind; the
        /// file's version tells the older layouts (before 1, accumulated ranges were groups of
        /// their own).
        /// </summary>
        public class MaterialGroup
        {
            public string GroupingName { get; set; }

            public int SortOrder { get; set; }

            public int LastSavedVersion { get; set; }

            public Dictionary<string, string> GroupInformation { get; } = new Dictionary<string, string>();

            public NodeInfo ChildNodeInfo { get; } = new NodeInfo();
        }

        /// <summary>
        /// A grouping method's entries (each its settings), by the kind of entry.
        /// </summary>
        public class NodeInfo
        {
            private readonly Dictionary<string, List<Dictionary<string, string>>> entries = new Dictionary<string, List<Dictionary<string, string>>>();

            public void Add(string kind, Dictionary<string, string> entry)
            {
                List<Dictionary<string, string>> list;
                if (!entries.TryGetValue(kind, out list))
                {
                    list = new List<Dictionary<string, string>>();
                    entries.Add(kind, list);
                }

                list.Add(entry);
            }

            public bool ContainsKey(string kind)
            {
                return entries.ContainsKey(kind);
            }

            /// <summary>
            /// The entries of the kind, in the file's order; none when there are none.
            /// </summary>
            public IEnumerable<Dictionary<string, string>> GetValues(string kind)
            {
                List<Dictionary<string, string>> list;
                return entries.TryGetValue(kind, out list) ? list : Enumerable.Empty<Dictionary<string, string>>();
            }
        }
    }
}
