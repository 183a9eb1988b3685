using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// Represents a snapshot of the report objects on which it is necessary to perform cross-referencing
    /// within a report block RDL
    /// </summary>
    /// <remarks>
    /// Only report objects which may have cross-referencing requirements 
    /// (ie, report parameter, dataset) are cached. 
    /// This means that the size of the cache is kept to a minimum, even when
    /// the actual RDL may be very large.
    /// </remarks>
    internal class CachedReportBlock
    {
        public Guid BlockId => _reportBlock.Id;

        public string BlockName => _reportBlock.Name;

        /// <summary>
        /// Gets the names of the report items found in the report block
        /// </summary>
        /// <remarks>
        /// Note that a plain ICollection is returned, instead of an IList, 
        /// since the enumerable sequence is never going to be indexable
        /// </remarks>
        public ICollection<string> UniqueNames => _uniqueNames;

        /// <summary>
        /// Reserved field for special usage in DCX authored reports.
        /// </summary>
        /// <remarks>The field <code>IsPublic</code> will be used when composing custom reports to
        /// conditionally include/exclude parameter definitions. The report composer will
        /// calculate target value id based on dependency selection value. If the calculated value
        /// is 1 (true), the parameter definition will be considered public and will be included
        /// when resolving cross-references. Otherwise (ie when the calculated value is 0 [false]),
        /// it will be excluded from cross-reference.
        /// </remarks>
        public const int ParameterIsPublicIndex = 1;

        /// <summary>
        /// Reserved field for special usage in DCX report model.
        /// </summary>
        /// <remarks>The field <code>DataType</code> will be used only when composing custom
        /// fixed lookup report. The model represents enumeration by a report parameter with
        /// valid values and labels. The data type of the value cannot be inferred therefore
        /// it is referenced explicitly from the reserved field during composition.
        /// </remarks>
        public const int ParameterDataTypeIndex = 4;

        /// <summary>
        /// Reserved field for special usage in DCX report model.
        /// </summary>
        /// <remarks>The field <code>DefaultLookupValue</code> will be used only when composing
        /// custom fixed lookup report.
        /// </remarks>
        public const int ParameterDefaultValueIndex = 5;

        /// <summary>
        /// Gets the template RDL of the report block
        /// </summary>
        public string Template => _reportBlock.Template;

        public CachedObjectDictionary EmbeddedImages => _embeddedImages;

        public CachedObjectDictionary DataSources => _dataSources;

        public CachedObjectDictionary DataSets => _dataSets;

        public CachedObjectDictionary LocalStyles => _localStyles;

        public CachedObjectDictionary ParameterDefinitions => _parameterDefinitions;

        public CachedObjectDictionary SettingDefinitions => _settingDefinitions;

        public string Code => _code;

        public List<string> ReferencedModules => _referencedModules;

        public List<Identifier> ClassDefinitions => _classes;

        /// <summary>
        /// Builds the cache in one forward pass over the block's template. When compileOnly is
        /// true, the body, report pages, embedded images and extensions are skipped, and only
        /// public parameters are kept. An empty or null template leaves every collection empty.
        /// </summary>
        public CachedReportBlock(ReportBlock reportBlock, bool compileOnly)
        {
            _reportBlock = reportBlock;
            _isCompileOnly = compileOnly;

            _uniqueNames = new HashSet<string>();

            _embeddedImages = new CachedObjectDictionary();
            _dataSources = new CachedObjectDictionary();
            _dataSets = new CachedObjectDictionary();
            _localStyles = new CachedObjectDictionary();
            _parameterDefinitions = new CachedObjectDictionary();
            _settingDefinitions = new CachedObjectDictionary();
            _referencedModules = new List<string>();
            _classes = new List<Identifier>();

            if (!string.IsNullOrEmpty(reportBlock.Template))
            {
                using (var reader = new StringReader(reportBlock.Template))
                {
                    using (var xmlReader = XmlReader.Create(reader))
                    {
                        this.InitialiseFromRdl(xmlReader);
                    }
                }
            }

            // Keys are collected first and removed after the loop, because removing from
            // _parameterDefinitions while enumerating its Values would invalidate the enumerator.
            if (_isCompileOnly)
            {
                // remove any parameter definitions that are not public, since they are not required for compile-only reports
                var excludedParameterKeys = new HashSet<string>();
                foreach (var parameter in _parameterDefinitions.Values)
                {
                    // A parameter counts as public only if its IsPublic field parses as "true". A
                    // missing value, "false", or unparseable text all exclude it.
                    if (!(bool.TryParse(parameter.LocalSymbolValues[ParameterIsPublicIndex], out var isPublic) && isPublic))
                    {
                        excludedParameterKeys.Add(parameter.LocalId);
                    }
                    else
                    {
                        // Public parameters are marked as referenced so that cross-reference
                        // resolution treats them as used even when nothing in the block points at
                        // them.
                        parameter.IsReferenced = true;
                    }
                }
                foreach (var key in excludedParameterKeys)
                {
                    _parameterDefinitions.Remove(key);
                }
            }
        }

        /// <summary>
        /// Consolidation must run before the cross-references are resolved, so that GetCrossRefName
        /// sees the consolidated names of datasets and data sources.
        /// </summary>
        public void ConsolidateAndCrossReference(SharedReportObjects sharedObjects)
        {
            sharedObjects.ConsolidateReportBlockObjects(this);

            // Each array position matches a symbol index in _parameterSymbols. Indices 2 and 3
            // (the ValidValues and DefaultValue DataSetName) resolve against _dataSets. A null
            // marks an index with nothing to resolve, such as the name itself or IsPublic.
            ResolveCrossRefs(_parameterDefinitions,
                new [] { null, null, _dataSets, _dataSets });

            // Index 1 is the dataset's Query DataSourceName, which resolves against _dataSources.
            // Index 0, the dataset's own name, is left alone.
            ResolveCrossRefs(_dataSets,
                new [] { null, _dataSources });
        }

        /// <summary>
        /// Writes each item's resolved global name into GlobalSymbolValues, at the same index as
        /// the local value. crossRefCollections must not be longer than the symbol arrays used to
        /// parse items.
        /// </summary>
        private void ResolveCrossRefs(CachedObjectDictionary items,
                                        CachedObjectDictionary[] crossRefCollections)
        {
            for (int i = 0; i < crossRefCollections.Length; i++)
            {
                var crossRefs = crossRefCollections[i];
                if (crossRefs == null)
                {
                    continue; // skip any non-applicable item values
                }

                foreach (var item in items.Values)
                {
                    var localItemName = item.LocalSymbolValues[i];

                    var crossRefName = crossRefs.GetCrossRefName(
                        localItemName, item.IsReferenced);

                    item.GlobalSymbolValues[i] = crossRefName;
                }
            }
        }

        private void InitialiseFromRdl(XmlReader reader)
        {
            // If the document has no Report element, nothing is cached and every collection stays
            // empty.
            if (XmlInputHelper.GetNextNamedElement(reader, "Report"))
            {
                while (reader.Read())
                {
                    // Empty elements are passed over here, so a self-closing element such as an
                    // empty DataSets adds nothing. Each handler must leave the reader on the end
                    // tag of its own element; otherwise the EndElement check below stops the loop
                    // early.
                    if (reader.NodeType == XmlNodeType.Element &&
                        !reader.IsEmptyElement)
                    {
                        switch (reader.LocalName)
                        {
                            // Body is only read when the template has no ReportPages element. Both
                            // paths add names to the same _uniqueNames set.
                            case "Body":
                                if (_isCompileOnly)
                                {
                                    XmlInputHelper.SkipXmlElement(reader);
                                }
                                else
                                {
                                    ProcessNamedItems(reader, _uniqueNames);
                                }
                                break;

                            case "LormeNixExtensions":
                                if (_isCompileOnly)
                                {
                                    XmlInputHelper.SkipXmlElement(reader);
                                }
                                else
                                {
                                    ProcessLormeNixExtensions(reader);
                                }
                                break;

                            case "DataSources":
                                _dataSources.ParseCollection(
                                    reader, "DataSource", _dataSourcesSymbols);
                                break;

                            case "DataSets":
                                _dataSets.ParseCollection(
                                    reader, "DataSet", _dataSetSymbols);
                                break;

                            case "EmbeddedImages":
                                if (_isCompileOnly)
                                {
                                    XmlInputHelper.SkipXmlElement(reader);
                                }
                                else
                                {
                                    _embeddedImages.ParseCollection(
                                        reader, "EmbeddedImage", _embeddedImageSymbols);
                                }
                                break;

                            case "ReportParameters":
                                _parameterDefinitions.ParseCollection(
                                    reader, "ReportParameter", _parameterSymbols);
                                break;

                            case "ReportPages":
                                if (_isCompileOnly)
                                {
                                    XmlInputHelper.SkipXmlElement(reader);
                                }
                                else
                                {
                                    ProcessReportPages(reader);
                                }
                                break;

                            case "Code":
                                _code = XmlInputHelper.ReadElementAsText(reader);
                                break;

                            case "CodeModules":
                                ReadCodeModules(reader);
                                break;

                            case "Classes":
                                ReadClassDefinitions(reader);
                                break;

                            // PageHeader and PageFooter are skipped on purpose, so names of report
                            // items in headers and footers are never collected.
                            case "PageHeader":
                            case "PageFooter":
                            default:
                                XmlInputHelper.SkipXmlElement(reader);
                                break;
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // Any end tag reached at this level has to be the end of Report, because
                        // every child element is consumed in full by its handler.
                        break; // end of 'Report' element
                    }
                }
            }
        }

        // Consumed elements: LormeNixExtensions, Styles, ReportSettingDefinitions,
        //          ReportSettingDefinition, ReportSettingValues, ReportSettingValue,
        //          Setting
        private void ProcessLormeNixExtensions(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element &&
                    !reader.IsEmptyElement)
                {
                    switch (reader.LocalName)
                    {
                        case "Styles":
                            _localStyles.ParseCollection(
                                reader, "Style", _styleSymbols);
                            break;

                        case "ReportSettingDefinitions":
                            _settingDefinitions.ParseCollection(
                                reader, "ReportSettingDefinition", _reportSettingDefSymbols);
                            break;

                        default:
                            XmlInputHelper.SkipXmlElement(reader);
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break; // end of 'LormeNixExtensions' element
                }
            }
        }

        private void ReadCodeModules(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element &&
                    !reader.IsEmptyElement)
                {
                    switch (reader.LocalName)
                    {
                        case "CodeModule":
                            _referencedModules.Add(XmlInputHelper.ReadElementAsText(reader));
                            break;

                        default:
                            XmlInputHelper.SkipXmlElement(reader);
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break; // end of 'CodeModules' element
                }
            }
        }

        private void ReadClassDefinitions(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element &&
                    !reader.IsEmptyElement)
                {
                    switch (reader.LocalName)
                    {
                        case "Class":
                            ReadClassDefinition(reader);
                            break;

                        default:
                            XmlInputHelper.SkipXmlElement(reader);
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break; // end of 'Classes' element
                }
            }
        }

        /// <summary>
        /// A Class entry is recorded only when it has both a ClassName and an InstanceName. Entries
        /// missing either one are dropped without notice.
        /// </summary>
        private void ReadClassDefinition(XmlReader reader)
        {
            string className = null;
            string instanceName = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element &&
                    !reader.IsEmptyElement)
                {
                    switch (reader.LocalName)
                    {
                        case "ClassName":
                            className = XmlInputHelper.ReadElementAsText(reader);
                            break;

                        case "InstanceName":
                            instanceName = XmlInputHelper.ReadElementAsText(reader);
                            break;

                        default:
                            XmlInputHelper.SkipXmlElement(reader);
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break; // end of 'Class' element
                }
            }
            if (className != null && instanceName != null)
            {
                Identifier instanceIdentifier = new Identifier(instanceName, IdentifierType.ClassInstance);
                instanceIdentifier.ClassName = className;
                _classes.Add(instanceIdentifier);
            }
        }

        // Consumed elements: ReportPage, Body
        private void ProcessReportPage(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element &&
                    !reader.IsEmptyElement)
                {
                    switch (reader.LocalName)
                    {
                        case "Body":
                            ProcessNamedItems(reader, _uniqueNames);
                            break;

                        default:
                            XmlInputHelper.SkipXmlElement(reader);
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break; // end of 'ReportPage' element
                }
            }
        }

        /// <summary>
        /// Only ReportPage elements are read. Any other child of ReportPages is skipped.
        /// </summary>
        private void ProcessReportPages(XmlReader reader)
        {
            // This flag is never cleared, so every ReportPage element is processed and its item
            // names are added to _uniqueNames.
            var parseFirstPageOnly = true;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element &&
                    !reader.IsEmptyElement)
                {
                    if (reader.LocalName == "ReportPage" &&
                        parseFirstPageOnly)
                    {
                        ProcessReportPage(reader);
                    }
                    else
                    {
                        XmlInputHelper.SkipXmlElement(reader);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break; // end of 'ReportPages' element
                }
            }
        }

        // Consumed elements: ReportItems, Rectangle, CustomReportItem, SubReport,
        //          Textbox, List, Chart, Shape, Grouping
        // The <Grouping> helper-element is a special case. It contains an extra Name attribute
        // at deeper level of the schema, but otherwise has the same structure as a report item
        // and follows the same handling pattern.
        private static void ProcessNamedItems(XmlReader reader, HashSet<string> itemNames)
        {
            // counter to keep track of nesting of elements
            int subElementsDepth = 0;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element &&
                    !reader.IsEmptyElement)
                {
                    switch (reader.LocalName)
                    {
                        case "ReportItems":
                            FilterReportItems(reader, itemNames);
                            break;

                        case "Grouping":
                            // Grouping is counted in subElementsDepth, since its end tag also
                            // arrives in this loop.
                            AddNameAttribute(reader, "Name", itemNames);
                            subElementsDepth++;
                            break;

                        default:
                            // track descent into useless elements
                            subElementsDepth++;
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (subElementsDepth <= 0)
                    {
                        break; // end of 'xxxx' element
                    }
                    else
                    {
                        // track ascent after useless elements
                        subElementsDepth--;
                    }
                }
            }
        }

        /// <summary>
        /// Adds only the first attribute whose local name matches. A report item with no Name
        /// attribute adds nothing. Because the names go into a HashSet, a repeated name is stored
        /// once.
        /// </summary>
        private static void AddNameAttribute(XmlReader reader, string attribName, HashSet<string> itemNames)
        {
            for (bool atttributeAvailable = reader.MoveToFirstAttribute();
                atttributeAvailable; atttributeAvailable = reader.MoveToNextAttribute())
            {
                if (reader.LocalName == attribName)
                {
                    string itemName = reader.Value;
                    itemNames.Add(itemName);
                    break;
                }
            }

            // cleanup after for loop above, ready for next XmlReader.Read()
            reader.MoveToElement();
        }

        // work-around to handle extra level of indirection for the ReportItem element  
        private static void FilterReportItems(XmlReader reader, HashSet<string> itemNames)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // The item's own name is added before its children are read, which gives the
                    // top-down order noted below.
                    AddNameAttribute(reader, "Name", itemNames);
                
                    if (!reader.IsEmptyElement)
                    {
                        // must process top-down, not bottom-up
                        ProcessNamedItems(reader, itemNames);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break; // end of 'ReportItem' element
                }
            }
        }

        // Indices of symbol path array must be consecutive, and match the
        // relevant field constants declared above
        private static readonly MappingSymbolPath[] _embeddedImageSymbols =
        {
            new MappingSymbolPath("\\EmbeddedImage.Name", 0, true)
        };

        private static readonly MappingSymbolPath[] _styleSymbols =
        {
            new MappingSymbolPath("\\Style.Name", 0, true)
        };

        internal static readonly MappingSymbolPath[] _reportSettingDefSymbols =
        {
            new MappingSymbolPath("\\ReportSettingDefinition.Name", 0, true)
        };

        private static readonly MappingSymbolPath[] _dataSourcesSymbols =
        {
            new MappingSymbolPath("\\DataSource.Name", 0, true)
        };

        private static readonly MappingSymbolPath[] _dataSetSymbols =
        {
            new MappingSymbolPath("\\DataSet.Name", 0, true),
            new MappingSymbolPath("\\DataSet\\Query\\DataSourceName", 1, true),
        };

        /// <summary>
        /// Slots 2 and 3 must stay in line with the _dataSets entries in the array passed to
        /// ResolveCrossRefs. Slots 1, 4 and 5 must match the public index constants.
        /// </summary>
        private static readonly MappingSymbolPath[] _parameterSymbols =
        {
            new MappingSymbolPath("\\ReportParameter.Name", 0, true),
            new MappingSymbolPath("\\ReportParameter\\IsPublic", ParameterIsPublicIndex, false),
            new MappingSymbolPath(@"\ReportParameter\ValidValues\DataSetReference\DataSetName", 2, true),
            new MappingSymbolPath(@"\ReportParameter\DefaultValue\DataSetReference\DataSetName", 3, true),
            new MappingSymbolPath(@"\ReportParameter\DataType", ParameterDataTypeIndex, false),
            new MappingSymbolPath(@"\ReportParameter\DefaultValue\Values\Value", ParameterDefaultValueIndex, false),
        };

        private bool _isCompileOnly;

        private ReportBlock _reportBlock;
        private HashSet<string> _uniqueNames;

        private CachedObjectDictionary _embeddedImages;
        private CachedObjectDictionary _dataSources;
        private CachedObjectDictionary _dataSets;
        private CachedObjectDictionary _localStyles;
        private CachedObjectDictionary _parameterDefinitions;
        private CachedObjectDictionary _settingDefinitions;
        private string _code;
        private List<string> _referencedModules;
        private List<Identifier> _classes;
    }
}
