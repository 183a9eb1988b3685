/*
 * Turns a ComposedReport design into RDL XML text. The design has header, body and footer parts,
 * each holding stacked containers and floating page blocks. Compile first gathers shared data
 * sources, data sets, parameters, code, images, styles and setting definitions by prescanning
 * every report block instance. That prescan caches one CachedReportBlock per block entity id and
 * one symbol set per instance, and only then is the report written in a single XmlWriter pass. The
 * two entry points differ only in how blocks are written: as Subreport references that keep only
 * referenced shared objects, or as block definitions expanded inline inside panels. Part heights
 * and block visibility come from summing block sizes and chaining inclusion-filter conditions into
 * Hidden, Switch and Iif expressions, and a separate static path builds a small placeholder report
 * for translation work.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ComposerModel
{
    /// <summary>
    /// Transforms a ComposedReport design document into an RDL report definition.
    /// </summary>
    public class ReportCompiler
    {
        /// <summary>
        /// The rd prefix and this URI are declared on the root Report element by both Compile and
        /// the dummy translation report.
        /// </summary>
        private const string _reportDesignerNamespaceURI = "http://schemas.microsoft.com/sqlserver/reporting/reportdesigner";
        private const string _reportDesignerNamespace = "rd";

        /// <summary>
        /// Default namespace of the Report root written by Compile; the dummy translation report's
        /// root is written without it.
        /// </summary>
        private const string _rdlNamespaceURI = "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";

        private const string _fyiNamespace = "fyi";
        private const string _fyiNamespaceURI = "http://www.fyireporting.com/schemas";

        /// <summary>
        /// Shared width text used wherever an item stretches across its container: non-floating
        /// panels, subreports and group lists.
        /// </summary>
        private static readonly string _oneHundredPercentRSize = RSize.Format(100, RSizeUnit.Percent, CultureInfo.InvariantCulture);
        /// <summary>
        /// Fallback DynamicHeight text written when no height expression could be built for a
        /// header or footer.
        /// </summary>
        private static readonly string _zeroPointsRSize = RSize.Format(0, RSizeUnit.Points, CultureInfo.InvariantCulture);

        /// <summary>
        /// True for CompileComposedReport, which writes block instances as Subreport references and
        /// writes only the data sources, data sets and parameters marked as referenced. False for
        /// ConvertComposedReport, which expands each block inline and also writes code, classes and
        /// embedded images.
        /// </summary>
        private readonly bool _convertOnly;
        private readonly ComposedReport _inputReport;
        /// <summary>
        /// Supplies the Name attribute of every written report item (panels, lists, subreports,
        /// expanded blocks) and is handed to each BlockInstanceContext, so names inside expanded
        /// blocks come from the same generator.
        /// </summary>
        private readonly NameGenerator _itemNames;
        private readonly NameGenerator _imageNames;
        private readonly NameGenerator _styleNames;
        private readonly NameGenerator _parameterNames;
        private readonly NameGenerator _settingsNames;

        /// <summary>
        /// Keyed by block entity Id, so several instances of the same block share one
        /// CachedReportBlock and its shared objects are consolidated only once.
        /// </summary>
        private readonly Dictionary<Guid, CachedReportBlock> _reportBlockCache;
        /// <summary>
        /// Per-instance symbols recorded during the prescan and looked up again when a block is
        /// expanded; keyed by the instance object itself.
        /// </summary>
        private readonly Dictionary<ReportBlockInstance, InstanceSpecificSymbols> _instanceSymbols;

        /// <summary>
        /// The static entry points create a fresh compiler for each call, so both caches and all
        /// name generators start empty every time.
        /// </summary>
        private ReportCompiler(ComposedReport report, bool fullCompile)
        {
            _inputReport = report;
            _convertOnly = !fullCompile;
            _itemNames = new NameGenerator();
            _imageNames = new NameGenerator();
            _styleNames = new NameGenerator();
            _parameterNames = new NameGenerator();
            _settingsNames = new NameGenerator();

            _reportBlockCache = new Dictionary<Guid, CachedReportBlock>();
            _instanceSymbols = new Dictionary<ReportBlockInstance, InstanceSpecificSymbols>();
        }

        /// <summary>
        /// Compiles a ComposedReport into an RDL string that references its report blocks as subreports.
        /// </summary>
        public static string CompileComposedReport(ComposedReport report)
        {
            // fullCompile false makes _convertOnly true, which selects Subreport references
            // instead of inline expansion.
            var compiler = new ReportCompiler(report, fullCompile: false);
            return compiler.Compile();
        }

        /// <summary>
        /// Compiles a ComposedReport into an RDL string that expands its report blocks in full.
        /// </summary>
        public static string ConvertComposedReport(ComposedReport report)
        {
            // fullCompile true clears _convertOnly, so every block definition is expanded inline
            // and code, classes and embedded images are written.
            var compiler = new ReportCompiler(report, fullCompile: true);
            return compiler.Compile();
        }

        /// <summary>
        /// Gets the complete list of block instances in a composed report.
        /// </summary>
        public static ReportBlockInstance[] EnumerateBlockInstances(ComposedReport report)
        {
            // Order is header, body, footer; within each part the stacked containers come first in
            // their own order, then the floating page blocks. Instances whose block entity is
            // missing are still listed.
            var blockInstances = new List<ReportBlockInstance>();
            EnumerateBlocks(report.Header, blockInstances);
            EnumerateBlocks(report.Body, blockInstances);
            EnumerateBlocks(report.Footer, blockInstances);
            return blockInstances.ToArray();
        }

        /// <summary>
        /// Creates a dummy report that conforms to the report block instances referenced in this
        /// composed report, for the purposes of extracting and testing translatable strings.
        /// </summary>
        /// <param name="report">A ComposedReport that might include report block instances.</param>
        /// <returns>A report definition parsed from generated XML.</returns>
        public static ReportDefn CreateDummyReportForTranslations(ComposedReport report)
        {
            // Skip the RDL formatting layer if there are no block instances to consider.
            var blocks = EnumerateBlockInstances(report);
            // Returns null rather than an empty definition when the report holds no block
            // instances, so callers must check for null.
            if (blocks.Length != 0)
            {
                return(CreateDummyReportForTranslations(report, blocks));
            }

            return null;
        }

        /// <summary>
        /// The prescan must run before the writer opens. The DataSources, DataSets, parameters,
        /// code and extension sections at the top of the report are filled from the
        /// SharedReportObjects that the prescan populates, while the blocks that use them are
        /// written further down, inside the page.
        /// </summary>
        private string Compile()
        {
            // Clear item names to ensure that all objects have consistent naming.
            _itemNames.Clear();

            // Gather style, parameter, and data source information.
            var sharedItems = new SharedReportObjects();
            // Dynamic margin settings are registered before the blocks are scanned, so they become
            // part of the SettingDefinitions later written under LormeNixExtensions.
            RegisterDynamicMarginSettings(sharedItems);
            PrescanReportBlocks(sharedItems);

            var sb = new StringBuilder();
            var settings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = "   ",
            };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                // Root element in the RDL namespace, with the rd prefix declared for designer
                // elements.
                writer.WriteStartElement("Report", _rdlNamespaceURI);
                writer.WriteAttributeString("xmlns", _reportDesignerNamespace, null, _reportDesignerNamespaceURI);
                string authorFormat = ReportingResourceHelper.GetResourceString("ReportCompiler_AuthorFormat");
                // The author text is the resource format string with the logged-in user's full
                // name as its {0} argument.
                writer.WriteElementString("Author", string.Format(authorFormat, LoggedInUserHelper.FullName));

                // Collect DataSources
                WriteCachedObjects(writer, "DataSources", sharedItems.DataSources, _convertOnly);
                WriteCachedObjects(writer, "DataSets", sharedItems.DataSets, _convertOnly);

                // Collect Parameters
                WriteCachedObjects(writer, "ReportParameters", sharedItems.Parameters, _convertOnly);

                // Code, code modules, class instances and embedded images are written only in the
                // inline expansion mode.
                if (!_convertOnly)
                {
                    // An empty merged code string writes no Code element.
                    if (!String.IsNullOrEmpty(sharedItems.CodeMerger.Output))
                    {
                        writer.WriteElementString("Code", sharedItems.CodeMerger.Output);
                    }

                    // A null or empty module list writes no CodeModules element.
                    List<string> moduleNames = sharedItems.CodeMerger.GetReferencedModules();
                    if (moduleNames != null && moduleNames.Count > 0)
                    {
                        writer.WriteStartElement("CodeModules");
                        foreach (string moduleName in moduleNames)
                        {
                            writer.WriteElementString("CodeModule", moduleName);
                        }
                        writer.WriteEndElement();
                    }

                    // Each mapped identifier becomes one Class entry pairing its class name with
                    // its instance name.
                    List<Identifier> classNames = sharedItems.CodeMerger.ClassInstanceMap.GetAllMappedNames();
                    if (classNames != null && classNames.Count > 0)
                    {
                        writer.WriteStartElement("Classes");
                        foreach (Identifier name in classNames)
                        {
                            writer.WriteStartElement("Class");
                            writer.WriteElementString("ClassName", name.ClassName);
                            writer.WriteElementString("InstanceName", name.Name);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }

                    // Collect EmbeddedImages
                    WriteCachedObjects(writer, "EmbeddedImages", sharedItems.EmbeddedImages, false);
                }

                // Collect styles, which require editor functions and thus only affect RDL compiles.
                bool hasStyles = !_convertOnly && sharedItems.LocalStyles.Count > 0;
                // Setting definitions are always written in the inline mode, but in Subreport mode
                // only when the report has dynamic margins. If only styles qualify, the settings
                // call below still runs but writes nothing, because WriteCachedObjects opens no
                // element for an empty collection.
                bool hasSettings = (_inputReport.HasDynamicMargins || !_convertOnly)
                    && sharedItems.SettingDefinitions.Count > 0;
                // The LormeNixExtensions wrapper is opened only when at least one of its two
                // sections has content, so no empty extension element is written.
                if (hasStyles || hasSettings)
                {
                    writer.WriteStartElement("LormeNixExtensions");
                    if (hasStyles)
                    {
                        WriteCachedObjects(writer, "Styles", sharedItems.LocalStyles, false);
                    }
                    WriteCachedObjects(writer, "ReportSettingDefinitions", sharedItems.SettingDefinitions, false);
                    writer.WriteEndElement();
                }

                // Collect Pages
                writer.WriteStartElement("ReportPages");
                writer.WriteStartElement("ReportPage");
                // The page name is the resource text followed by the digit 1, because adding the
                // integer to a string concatenates it.
                writer.WriteAttributeString("Name", ReportingResourceHelper.GetResourceString("DesignerModel_DesignReportPage_DesignName") + 1);
                // Width reuses the custom page width, so the report width equals the page width.
                XmlOutputHelper.WriteSize(writer, "PageWidth", _inputReport.CustomPageWidth);
                XmlOutputHelper.WriteSize(writer, "PageHeight", _inputReport.CustomPageHeight);
                XmlOutputHelper.WriteSize(writer, "Width", _inputReport.CustomPageWidth);
                XmlOutputHelper.WriteSize(writer, "TopMargin", _inputReport.TopPageMargin);
                XmlOutputHelper.WriteSize(writer, "LeftMargin", _inputReport.LeftPageMargin);
                XmlOutputHelper.WriteSize(writer, "RightMargin", _inputReport.RightPageMargin);
                XmlOutputHelper.WriteSize(writer, "BottomMargin", _inputReport.BottomPageMargin);

                // Margin expressions are written only for the margins marked dynamic; the static
                // margin values above are always written.
                if (_inputReport.HasDynamicMargins)
                {
                    WriteDynamicMargins(writer, _inputReport.DynamicMargins);
                }

                // Render header, body and footer to the page
                WriteReportPart(writer, _inputReport.Header);
                WriteReportPart(writer, _inputReport.Body);
                WriteReportPart(writer, _inputReport.Footer);

                writer.WriteEndElement();            // Close Page
                writer.WriteEndElement();        // Close Pages
                writer.WriteEndElement();        // Close Report
            }

            // Read only after the using block has disposed the writer, which flushes any buffered
            // output into the StringBuilder.
            return sb.ToString();
        }

        /// <summary>
        /// Parses the setting definitions XML produced by DynamicMarginsController and hands it to
        /// the shared objects; does nothing when the report has no dynamic margins.
        /// </summary>
        private void RegisterDynamicMarginSettings(SharedReportObjects sharedItems)
        {
            if (_inputReport.HasDynamicMargins)
            {
                string xml = DynamicMarginsController.WriteSettingDefinitions(_inputReport);
                CachedObjectDictionary settings = new CachedObjectDictionary();
                using (StringReader textReader = new StringReader(xml))
                {
                    using (XmlReader reader = XmlReader.Create(textReader))
                    {
                        // Moves the reader to the ReportSettingDefinitions element, so
                        // ParseCollection starts at that collection.
                        XmlInputHelper.GetNextNamedElement(reader, "ReportSettingDefinitions");
                        settings.ParseCollection(reader, "ReportSettingDefinition",
                            CachedReportBlock._reportSettingDefSymbols);
                    }
                }
                sharedItems.AddDynamicMarginSettings(settings);
            }
        }

        /// <summary>
        /// Visits every part's stacked containers and then its page blocks, the same containers the
        /// writers walk later.
        /// </summary>
        private void PrescanReportBlocks(SharedReportObjects sharedObjects)
        {
            var parts = new[] { _inputReport.Header, _inputReport.Body, _inputReport.Footer };

            foreach (var part in parts)
            {
                // Pre-scan for blocks in this part.
                foreach (var container in part.StackedContainers)
                {
                    PrescanReportBlockContainer(container, sharedObjects);
                }
                PrescanReportBlockContainer(part.PageBlocks, sharedObjects);
            }
        }

        /// <summary>
        /// Copies each cached definition's XML into the output under one collection element. The
        /// collection element is opened lazily by the first item actually written. A collection
        /// that is empty, or whose items are all skipped as unreferenced, therefore produces no
        /// element, and the return value says whether anything was written. Example: referencedOnly
        /// true with three data sets, of which one is referenced, writes one DataSets element
        /// holding that single definition.
        /// </summary>
        private bool WriteCachedObjects(
            XmlWriter writer,
            string collectionName,
            ICollection<CachedRdlObject> items,
            bool referencedOnly)
        {
            bool writeComplete = false;
            foreach (var item in items)
            {
                if (referencedOnly && !item.IsReferenced)
                {
                    continue;
                }

                if (!writeComplete)
                {
                    writer.WriteStartElement(collectionName);
                    writeComplete = true;
                }

                // Each definition is a standalone XML fragment, and only its first element is
                // copied; anything after it is ignored. A definition with no element writes
                // nothing for that item, though the collection element has already been opened.
                using (StringReader textReader = new StringReader(item.Definition))
                {
                    using (XmlReader reader = XmlReader.Create(textReader))
                    {
                        // Step through the block until we find its first element
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                // Copy the element using its namespace and all children.
                                writer.WriteNode(reader, false);
                                break;
                            }
                        }
                    }
                }
            }

            if (writeComplete)
            {
                writer.WriteEndElement();
            }
            return writeComplete;
        }

        /// <summary>
        /// A floating container is unwrapped to the alternate container of each of its floating
        /// blocks, while an alternate container's block instances are prescanned directly. Any
        /// other container type is ignored.
        /// </summary>
        private void PrescanReportBlockContainer(ReportBlockContainer container, SharedReportObjects sharedObjects)
        {
            var floatingContainer = container as FloatingBlockContainer;
            if (floatingContainer != null)
            {
                foreach (var floatingBlock in floatingContainer.FloatingBlocks)
                {
                    PrescanReportBlockContainer(floatingBlock.AlternateBlock, sharedObjects);
                }
            }
            else
            {
                var alternateContainer = container as AlternateBlockContainer;
                if (alternateContainer != null)
                {
                    foreach(var instance in alternateContainer.ReportBlocks)
                    {
                        PrescanReportBlock(instance, sharedObjects);
                    }
                }
            }
        }

        private void PrescanReportBlock(ReportBlockInstance instance, SharedReportObjects sharedObjects)
        {
            // Instances without metadata or a block entity are skipped, so they get no cache entry
            // and no instance symbols; ExpandReportBlock copes with a missing symbols entry by
            // passing null.
            if (instance.Metadata != null && instance.Metadata.BlockEntity != null)
            {
                ReportBlock block = instance.Metadata.BlockEntity;
                // The cast to BaseEntity exposes the Id that keys the block cache.
                Guid id = ((BaseEntity)block).Id;

                // Gather prerequisite information for this specific block.
                CachedReportBlock cachedBlock;
                // ConsolidateAndCrossReference runs only the first time a block entity is seen, so
                // a block used by several instances adds its shared objects once.
                if (!_reportBlockCache.TryGetValue(id, out cachedBlock))
                {
                    cachedBlock = new CachedReportBlock(block, _convertOnly);
                    _reportBlockCache.Add(id, cachedBlock);
                    cachedBlock.ConsolidateAndCrossReference(sharedObjects);
                }

                // Remember settings so the instance report parameters can be generated without
                // modifying the base report definition (which would confuse the lazy loading logic).
                InstanceSpecificSymbols symbols = new InstanceSpecificSymbols(cachedBlock, sharedObjects);
                // Dictionary.Add throws if the same instance object is reached twice during one
                // prescan.
                _instanceSymbols.Add(instance, symbols);
            }
        }

        /// <summary>
        /// Each dynamic margin element holds a fixed expression naming the matching ReportSettings
        /// entry registered from the dynamic margin setting definitions.
        /// </summary>
        private void WriteDynamicMargins(XmlWriter writer, DynamicMarginsController dynamicMargins)
        {
            // Each margin must be written individually into the container defined by the
            // ComposedReport itself.
            if (dynamicMargins.HasDynamicTopMargin)
            {
                writer.WriteElementString("DynamicTopMargin", "=ReportSettings!TopMargin");
            }
            if (dynamicMargins.HasDynamicLeftMargin)
            {
                writer.WriteElementString("DynamicLeftMargin", "=ReportSettings!LeftMargin");
            }
            if (dynamicMargins.HasDynamicRightMargin)
            {
                writer.WriteElementString("DynamicRightMargin", "=ReportSettings!RightMargin");
            }
            if (dynamicMargins.HasDynamicBottomMargin)
            {
                writer.WriteElementString("DynamicBottomMargin", "=ReportSettings!BottomMargin");
            }
        }

        /// <summary>
        /// Writes one part element with its Height, an optional DynamicHeight and its report items.
        /// Any part that is neither the report's Header nor its Body is written as the PageFooter.
        /// </summary>
        private void WriteReportPart(XmlWriter writer, ComposedReportPart reportPart)
        {
            TargetRegion partName = TargetRegion.AnyRegion;
            if (reportPart == _inputReport.Header)
            {
                writer.WriteStartElement("PageHeader");
                partName = TargetRegion.PageHeader;
            }
            else if (reportPart == _inputReport.Body)
            {
                writer.WriteStartElement("Body");
                partName = TargetRegion.Body;
            }
            else
            {
                writer.WriteStartElement("PageFooter");
                partName = TargetRegion.PageFooter;
            }

            // Calculate stacked panel height
            CompilerSize totalHeight = new CompilerSize(0D);
            foreach (ReportBlockContainer container in reportPart.StackedContainers)
            {
                CompilerSize blockHeight;
                double width;
                CalculateStackedContainerSize(container, out width, out blockHeight);
                totalHeight = CompilerSize.Add(totalHeight, blockHeight);
            }
            if (partName == TargetRegion.Body || partName == TargetRegion.PageFooter)
            {
                // The page blocks of the main region and footer are also a factor.
                double width;
                CompilerSize footerHeight;
                CalculateStackedContainerSize(reportPart.PageBlocks, out width, out footerHeight);
                totalHeight = CompilerSize.Max(totalHeight, footerHeight);
            }

            writer.WriteElementString("Height", totalHeight.ToString());
            // Only the header and footer can get a DynamicHeight; the body never does.
            if (partName == TargetRegion.PageHeader || partName == TargetRegion.PageFooter)
            {
                if (NeedsDynamicHeightExpression(reportPart, partName))
                {
                    // Block instances that may be hidden change the height of the header or footer
                    // at run time.
                    WriteDynamicHeightExpression(writer, partName, reportPart);
                }
            }

            // A part with no stacked containers and no floating page blocks gets no ReportItems
            // element.
            if (reportPart.StackedContainers.Count > 0 || reportPart.PageBlocks.FloatingBlocks.Count > 0)
            {
                writer.WriteStartElement("ReportItems");

                // Enumerate the reportPart and generate header, instance block and footer items
                WriteStackedReportItems(writer, reportPart.StackedContainers, partName, totalHeight);

                // Enumerate the same floating blocks for every ReportPart so pages don't jump around so much
                WriteFloatingContainer(writer, reportPart.PageBlocks, partName, new CompilerSize(0D));

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the stacked containers from top to bottom, passing a running top offset through
        /// each writer call; the variable named filterCorrection holds that offset.
        /// </summary>
        private void WriteStackedReportItems(
            XmlWriter writer,
            ICollection<ReportBlockContainer> containers,
            TargetRegion part,
            CompilerSize totalHeight)
        {
            CompilerSize filterCorrection = new CompilerSize(0D);

            // The stacked containers of the footer are aligned to the bottom of the footer, below
            // any extra height taken by its page blocks.
            if (part == TargetRegion.PageFooter)
            {
                CompilerSize reportSize = new CompilerSize(0D);
                foreach (ReportBlockContainer container in containers)
                {
                    CompilerSize containerHeight;
                    double dummy;
                    CalculateStackedContainerSize(container, out dummy, out containerHeight);
                    reportSize = CompilerSize.Add(reportSize, containerHeight);
                }
                // The starting offset is the part height minus the stacked height, never below
                // zero. Example: a footer 3 high, whose page blocks reach 3 and whose stacked
                // containers total 2, starts them at 1, so they end at the bottom edge.
                filterCorrection = CompilerSize.Max(CompilerSize.Subtract(totalHeight, reportSize), new CompilerSize(0D));
            }

            // Grouping is only allowed in the main body of a report.  Groups are created by marking
            // container objects with the GroupStart and GroupEnd flags.
            if (part == TargetRegion.Body)
            {
                var groupedBlocks = new List<ReportBlockContainer>();
                ContextGroup currentGroup = null;
                // A container may carry both flags and form a one-container group; the start check
                // runs before the end check, so it is first collected and then written.
                foreach (var container in containers)
                {
                    if (container.IsGroupStart)
                    {
                        // If grouping is already in effect, write out the containers we already enumerated
                        if (groupedBlocks.Count > 0)
                        {
                            // A new group start with no end before it closes the earlier group
                            // first, writing that group as its own List.
                            filterCorrection = WriteGroupedBlockContainers(writer, currentGroup, filterCorrection, groupedBlocks);
                        }

                        // Initialize a new group
                        groupedBlocks.Clear();
                        currentGroup = container.GroupProperties;
                    }

                    // Outside a group, containers are written directly and advance the offset.
                    if (currentGroup == null)
                    {
                        // Regular blocks are written inline
                        filterCorrection = WriteSingleBlockContainer(writer, part, filterCorrection, container);
                    }
                    else
                    {
                        // Grouped blocks are written after the group header is defined
                        groupedBlocks.Add(container);
                    }

                    if (container.IsGroupEnd)
                    {
                        // We found the entire group, write it out
                        if (groupedBlocks.Count > 0)
                        {
                            filterCorrection = WriteGroupedBlockContainers(writer, currentGroup, filterCorrection, groupedBlocks);
                        }

                        // Reset grouping mode
                        groupedBlocks.Clear();
                        currentGroup = null;
                    }
                }

                // The group might not be closed, if so we still want the rows in the group
                if (groupedBlocks.Count > 0)
                {
                    filterCorrection = WriteGroupedBlockContainers(writer, currentGroup, filterCorrection, groupedBlocks);
                }
            }
            else
            {
                // Parts other than main write out the blocks inline as usual
                foreach (var container in containers)
                {
                    filterCorrection = WriteSingleBlockContainer(writer, part, filterCorrection, container);
                }
            }
        }

        /// <summary>
        /// Writes a run of grouped containers as one List bound to the context data set, with the
        /// group's filters and sorting, and returns the offset below it. The List's Height is the
        /// containers' summed natural size, while the returned offset advances by the height
        /// actually written inside the List; both include each container's top spacing. An empty
        /// run writes nothing and returns the offset unchanged.
        /// </summary>
        private CompilerSize WriteGroupedBlockContainers(
            XmlWriter writer,
            ContextGroup groupInfo,
            CompilerSize top,
            ICollection<ReportBlockContainer> containers)
        {
            // Determine the natural height of the group that we are about to write out.
            CompilerSize groupHeight;
            double dummy;
            SumContainerSizes(containers, out dummy, out groupHeight);

            if (containers.Count > 0)
            {
                writer.WriteStartElement("List");
                writer.WriteAttributeString("Name", _itemNames.GenerateNameFromResource("DesignerModel_DesignList_DefaultName"));

                XmlOutputHelper.WriteSize(writer, "Left", 0);
                writer.WriteElementString("Top", top.ToString());
                writer.WriteElementString("Width", _oneHundredPercentRSize);
                writer.WriteElementString("Height", groupHeight.ToString());

                writer.WriteElementString("DataSetName", ContextDataSet.DataSetName);

                WriteGroupProperties(writer, groupInfo);

                writer.WriteStartElement("ReportItems");

                // Write the interior of the list
                CompilerSize listHeight = new CompilerSize(0D);
                foreach (var container in containers)
                {
                    // Items inside the List are positioned relative to the List, so the inner
                    // offset restarts at zero.
                    listHeight = WriteSingleBlockContainer(writer, TargetRegion.Body, listHeight, container);
                }

                writer.WriteEndElement(); // Close ReportItems
                writer.WriteEndElement(); // Close List
                top = CompilerSize.Add(top, listHeight);
            }

            return top;
        }

        /// <summary>
        /// Each filter keeps the rows whose IncludeCondition equals True for an inclusive filter,
        /// or False for a non-inclusive one. Example: a non-inclusive filter with condition X
        /// becomes FilterExpression =X, Operator Equal, FilterValue False.
        /// </summary>
        private void WriteGroupProperties(XmlWriter writer, ContextGroup groupInfo)
        {
            if (groupInfo.Filters.Count > 0)
            {
                writer.WriteStartElement("Filters");
                foreach (var filter in groupInfo.Filters)
                {
                    string expression = "=" + filter.IncludeCondition;

                    writer.WriteStartElement("Filter");
                    writer.WriteElementString("FilterExpression", expression);
                    writer.WriteElementString("Operator", "Equal");
                    writer.WriteStartElement("FilterValues");
                    writer.WriteElementString("FilterValue", filter.IsInclusive ? "True" : "False");
                    writer.WriteEndElement(); // Close FilterValues
                    writer.WriteEndElement(); // Close Filter
                }
                writer.WriteEndElement(); // Close Filters
            }

            if (groupInfo.Sorts.Count > 0)
            {
                writer.WriteStartElement("Sorting");
                foreach(var sort in groupInfo.Sorts)
                {
                    writer.WriteStartElement("SortBy");
                    string expression;
                    // The sort id and the SecondaryPart field are always passed to ContextSort; a
                    // non-blank Configuration is added as a third quoted argument. Both the id and
                    // the configuration are inserted inside double quotes exactly as they are.
                    if (String.IsNullOrWhiteSpace(sort.Configuration))
                    {
                        expression = string.Format(CultureInfo.InvariantCulture, 
                            @"=ContextSort(""{0}"", Fields!SecondaryPart)", sort.Id.ToString());
                    }
                    else
                    {
                        expression = string.Format(CultureInfo.InvariantCulture, 
                            @"=ContextSort(""{0}"", Fields!SecondaryPart, ""{1}"")", 
                            sort.Id.ToString(), sort.Configuration);
                    }
                    writer.WriteElementString("SortExpression", expression);
                    writer.WriteElementString("Direction", sort.IsAscending ? "Ascending" : "Descending");
                    writer.WriteEndElement(); // Close SortBy
                }
                writer.WriteEndElement(); // Close Sorting
            }
        }

        /// <summary>
        /// The container's top spacing is added before it is drawn, so the gap lies between the
        /// previous item and this one. A container of any other type only adds that spacing.
        /// </summary>
        private CompilerSize WriteSingleBlockContainer(
            XmlWriter writer,
            TargetRegion part,
            CompilerSize top,
            ReportBlockContainer container)
        {
            // Apply top spacing before drawing the container
            top = CompilerSize.Add(top, container.TopSpacing.PhysicalSizeOrDefault);

            // Check whether this is an alternate block container or a floating block container
            var alternateContainer = container as AlternateBlockContainer;
            if (alternateContainer != null)
            {
                top = WriteAlternateContainer(writer, alternateContainer, part, 0, top);
            }
            else
            {
                var floatingContainer = container as FloatingBlockContainer;
                if (floatingContainer != null)
                {
                    top = WriteFloatingContainer(writer, floatingContainer, part, top);
                }
            }
            return top;
        }

        /// <summary>
        /// Writes a FlowPanel tall enough to cover the lowest point any floating block can reach,
        /// and places each floating block's alternate container at its FloatingLeft and FloatingTop
        /// inside that panel. Returns the offset just below the panel.
        /// </summary>
        private CompilerSize WriteFloatingContainer(
            XmlWriter writer,
            FloatingBlockContainer floatingContainer,
            TargetRegion part,
            CompilerSize top)
        {
            // No reason to render anything with no blocks.  The top doesn't get a spacing increase
            // from this container either.
            if (floatingContainer.FloatingBlocks.Count < 1)
            {
                return top;
            }

            // Determine the highest and lowest point that could be occupied by floating alternate blocks.
            double maxWidth;
            CompilerSize sumHeight;
            CalculateStackedContainerSize(floatingContainer, out maxWidth, out sumHeight);
            // CalculateStackedContainerSize includes this container's top spacing, which
            // WriteSingleBlockContainer has already added to top, so it is taken back out here.
            // For the page blocks, written directly with top zero, the spacing is therefore left
            // out of the panel.
            sumHeight = CompilerSize.Subtract(sumHeight, floatingContainer.TopSpacing.PhysicalSizeOrDefault);

            // Write the dimensions of the stack panel covering the maximum possible height of all floating blocks.
            WriteStackPanelHeader(writer, 0, top, maxWidth, sumHeight);

            if (floatingContainer.StartOnNewPage)
            {
                // The page break flag is written inside the panel, before its ReportItems.
                writer.WriteElementString("PageBreakAtStart", "True");
            }

            // Render floating blocks as RDL elements using their FloatLeft and FloatTop as absolute positions.
            writer.WriteStartElement("ReportItems");
            foreach (var floatingBlock in floatingContainer.FloatingBlocks)
            {
                // Block positions are absolute within the panel, so the offset returned by
                // WriteAlternateContainer is not used here.
                double left = floatingBlock.FloatingLeft.PhysicalSizeOrDefault;
                CompilerSize blockTop = new CompilerSize(floatingBlock.FloatingTop.PhysicalSizeOrDefault);
                WriteAlternateContainer(
                    writer,
                    floatingBlock.AlternateBlock,
                    part,
                    left,
                    blockTop);
            }
            writer.WriteEndElement(); // Close ReportItems

            writer.WriteEndElement(); // Close StackedPanel for floating blocks.
            // The offset advances by the panel height computed above, not by the positions of the
            // individual blocks.
            return CompilerSize.Add(top, sumHeight);
        }

        /// <summary>
        /// Renders an alternate block container as an RDL element.
        /// </summary>
        private CompilerSize WriteAlternateContainer(
            XmlWriter writer,
            AlternateBlockContainer alternateContainer,
            TargetRegion part,
            double left,
            CompilerSize top)
        {
            double maxWidth;
            CompilerSize sumHeight;
            // The panel height is the sum of all block heights, each using its relative height
            // expression when one is set.
            SumBlockSizes(alternateContainer.ReportBlocks, out maxWidth, out sumHeight);

            // When being written out as part of a floating block, we need explicit width.
            // Otherwise the container stretches to the full width.
            if (!alternateContainer.IsFloating)
            {
                // NaN is the marker that WriteStackPanelHeader and WriteScalingPanelHeader read as
                // full width.
                maxWidth = double.NaN;
            }
            WriteStackPanelHeader(writer, left, top, maxWidth, sumHeight);

            if (alternateContainer.StartOnNewPage)
            {
                writer.WriteElementString("PageBreakAtStart", "True");
            }

            writer.WriteStartElement("ReportItems");
            // Block positions are relative to the panel and start at zero.
            CompilerSize blockTop = new CompilerSize(0D);
            // Transactions passed through filters are desgined to be mutually exclusive.  Capture ALL
            // inclusion filters ever used to hide transactions so we can decide how to identify transactions
            // that were not caught by any other rule.
            var chainedHiddenExpression = new StringBuilder();
            foreach(var block in alternateContainer.ReportBlocks)
            {
                // Instances without a block entity are skipped: they are not written, do not
                // advance the offset and add nothing to the hidden-condition chain.
                if (block.Metadata.BlockEntity != null)
                {
                    double physicalWidth = block.Metadata.PhysicalWidth;
                    CompilerSize physicalHeight;

                    if (block.Metadata.RelativeHeightExpression != null)
                    {
                        physicalHeight = CompilerSize.Add(new CompilerSize(), block.Metadata.RelativeHeightExpression);
                    }
                    else
                    {
                        physicalHeight = CompilerSize.Add(new CompilerSize(), block.Metadata.PhysicalHeight);
                    }

                    string isHiddenExpression;
                    // A block gets a Hidden expression when it has filters of its own or when an
                    // earlier block in this container had filters. EncodeIsHiddenBlock also
                    // appends this block's filters to the chain used by the blocks after it.
                    if (block.InclusionFilters.Count > 0 || chainedHiddenExpression.Length > 0)
                    {
                        isHiddenExpression = EncodeIsHiddenBlock(chainedHiddenExpression, block.InclusionFilters);
                    }
                    else
                    {
                        isHiddenExpression = string.Empty;
                    }

                    if (_convertOnly)
                    {
                        string reportName = block.Metadata.BlockEntity.Name;
                        string instanceName = _itemNames.GenerateName(reportName);
                        // The generated name is stored back on the instance, so compiling changes
                        // the caller's ReportBlockInstance.
                        block.InstanceName = instanceName;
                        writer.WriteStartElement("Subreport");
                        writer.WriteAttributeString("Name", instanceName);
                        XmlOutputHelper.WriteSize(writer, "Left", 0D);
                        writer.WriteElementString("Top", blockTop.ToString());
                        // Floating containers need the block's own width; stacked ones stretch to
                        // full width.
                        if (alternateContainer.IsFloating)
                        {
                            XmlOutputHelper.WriteSize(writer, "Width", physicalWidth);
                        }
                        else
                        {
                            writer.WriteElementString("Width", _oneHundredPercentRSize);
                        }
                        writer.WriteElementString("Height", physicalHeight.ToString());
                        writer.WriteElementString("ReportName", reportName);
                        writer.WriteElementString("ReportId", block.ReportBlockId.ToString());
                        writer.WriteElementString("Source", "BlockInstance");
                        // bool.ToString writes True.
                        writer.WriteElementString("MergeTransactions", true.ToString());
                        if (!string.IsNullOrEmpty(isHiddenExpression))
                        {
                            writer.WriteStartElement("Visibility");
                            writer.WriteElementString("Hidden", isHiddenExpression);
                            writer.WriteEndElement(); // Close Visibility
                        }

                        // Write block parameters.
                        WriteBlockParameters(writer, block);

                        writer.WriteEndElement(); // Close Subreport
                    }
                    else
                    {
                        // The full report block definition is expanded inline, flattening the block instance.
                        
                        // Stack panel containing the full expansion of the block
                        string name = _itemNames.GenerateName(block.Metadata.BlockEntity.Name);
                        double panelWidth = alternateContainer.IsFloating ? physicalWidth : double.NaN;
                        WriteScalingPanelHeader(writer, name, 0, blockTop, panelWidth, physicalHeight);
                        writer.WriteElementString("AutoSize", true.ToString());
                        if (!string.IsNullOrEmpty(isHiddenExpression))
                        {
                            writer.WriteStartElement("Visibility");
                            writer.WriteElementString("Hidden", isHiddenExpression);
                            writer.WriteEndElement(); // Close Visibility
                        }

                        writer.WriteStartElement("ReportItems");
                        // Write out the entire report block definition as RDL XML
                        ExpandReportBlock(writer, block);
                        writer.WriteEndElement(); // Close ReportItems

                        writer.WriteEndElement(); // Close LormeNixExPanel
                    }

                    // Advance the vertical offset
                    blockTop = CompilerSize.Add(blockTop, physicalHeight);
                }
            }

            // The returned offset adds only the heights of the blocks actually written, which can
            // be less than the panel Height written above when some instances have no block
            // entity.
            top = CompilerSize.Add(top, blockTop);
            writer.WriteEndElement(); // Close ReportItems
            writer.WriteEndElement(); // Close StackedPanel
            return top;
        }

        /// <summary>
        /// Public block parameters are always passed through as an expression that reads the
        /// composed report's parameter of the same name. Private ones are written only when the
        /// instance holds a non-null value for them. The first parameter written opens the
        /// Parameters element, so a block with nothing to pass gets none. Values for names the
        /// block metadata does not declare are never written.
        /// </summary>
        private static void WriteBlockParameters(XmlWriter writer, ReportBlockInstance block)
        {
            // Report parameters are written to an RDL SubReport ONLY if they have a value
            // and ALWAYS if they are public.
            bool writeComplete = false;
            var sourceParameters = BlockParameterValue.IndexPrivateValuesByName(block.ParameterValues);

            // Write the public parameter list defined by the block
            foreach (var definitionParameter in block.Metadata.Parameters)
            {
                if (definitionParameter.IsPublic)
                {
                    WriteBlockParameter(writer, definitionParameter.Name,
                        "=Parameters!" + definitionParameter.Name,
                        !writeComplete);
                    writeComplete = true;
                }
                else
                {
                    // Write private block parameter values to the report instance
                    BlockParameterValue privateValue;
                    if (sourceParameters.TryGetValue(definitionParameter.Name, out privateValue))
                    {
                        if (privateValue.Value != null)
                        {
                            WriteBlockParameter(writer, privateValue.Name, privateValue.Value, !writeComplete);
                            writeComplete = true;
                        }
                    }
                }
            }

            // Finish writing <Parameters> if it was opened
            if (writeComplete)
            {
                writer.WriteEndElement(); // Close Parameters
            }
        }

        /// <summary>
        /// Opens the Parameters wrapper when writeContainer is true and leaves it open for
        /// WriteBlockParameters to close. A null value is written as an empty Value element.
        /// </summary>
        private static void WriteBlockParameter(
            XmlWriter writer,
            string name,
            string value,
            bool writeContainer)
        {
            if (writeContainer)
            {
                writer.WriteStartElement("Parameters");
            }
            writer.WriteStartElement("Parameter");
            writer.WriteAttributeString("Name", name);
            writer.WriteElementString("Value", string.IsNullOrEmpty(value) ? string.Empty : value);
            writer.WriteEndElement(); // Close Parameter
        }
        
        /// <summary>
        /// Deleted blocks write nothing, leaving the surrounding panel with empty ReportItems. When
        /// no cached block exists under the instance's ReportBlockId, one is created here without
        /// ConsolidateAndCrossReference. A missing symbols entry is passed on as null.
        /// </summary>
        private void ExpandReportBlock(XmlWriter writer, ReportBlockInstance block)
        {
            Guid blockId = block.ReportBlockId;

            if (!block.Metadata.IsDeleted)
            {
                CachedReportBlock cachedBlock;
                if (!_reportBlockCache.TryGetValue(blockId, out cachedBlock))
                {
                    cachedBlock = new CachedReportBlock(block.Metadata.BlockEntity, _convertOnly);
                    _reportBlockCache.Add(blockId, cachedBlock);
                }

                InstanceSpecificSymbols localSymbols;
                if (!_instanceSymbols.TryGetValue(block, out localSymbols))
                {
                    localSymbols = null;
                }
                BlockInstanceContext instanceContext = new BlockInstanceContext(
                    cachedBlock, _itemNames, block.ParameterValues, localSymbols);
                instanceContext.WriteReportBlockInstance(writer);
            }
        }

        /// <summary>
        /// Returns a container's extent including its top spacing. For a floating container, the
        /// width is the furthest right edge (left plus width) and the height the lowest bottom (top
        /// plus height) over its floating blocks, and each inner alternate container's own top
        /// spacing also counts. Example: floating blocks at top 1 with height 2 and at top 0 with
        /// height 4, plus a spacing of 0.25, give a height of 4.25.
        /// </summary>
        private static void CalculateStackedContainerSize(
            ReportBlockContainer container,
            out double width,
            out CompilerSize height)
        {
            width = 0;
            height = new CompilerSize(0D);

            var floatingContainer = container as FloatingBlockContainer;
            if (floatingContainer != null)
            {
                foreach (var floatingBlock in floatingContainer.FloatingBlocks)
                {
                    double maxWidth;
                    CompilerSize sumHeight;
                    CalculateStackedContainerSize(floatingBlock.AlternateBlock, out maxWidth, out sumHeight);
                    width = Math.Max(width, floatingBlock.FloatingLeft.PhysicalSizeOrDefault + maxWidth);
                    height = CompilerSize.Max(height, CompilerSize.Add(sumHeight, floatingBlock.FloatingTop.PhysicalSizeOrDefault));
                }
            }
            else
            {
                var alternateContainer = container as AlternateBlockContainer;
                if (alternateContainer != null)
                {
                    SumBlockSizes(alternateContainer.ReportBlocks, out width, out height);
                }
            }
            height = CompilerSize.Add(height, container.TopSpacing.PhysicalSizeOrDefault);
        }

        /// <summary>
        /// Width is the widest block and height the sum of all blocks, taking a block's relative
        /// height expression in place of its physical height; an empty collection gives zero for
        /// both.
        /// </summary>
        private static void SumBlockSizes(
            ICollection<ReportBlockInstance> blocks,
            out double width,
            out CompilerSize height)
        {
            width = 0;
            height = new CompilerSize(0D);
            foreach (var block in blocks)
            {
                width = Math.Max(width, block.Metadata.PhysicalWidth);
                if (block.Metadata.RelativeHeightExpression != null)
                {
                    height = CompilerSize.Add(height, block.Metadata.RelativeHeightExpression);
                }
                else
                {
                    height = CompilerSize.Add(height, block.Metadata.PhysicalHeight);
                }
            }
        }

        /// <summary>
        /// Stacks containers: the widest container and the summed heights, each including its top
        /// spacing; used for a group List's Height.
        /// </summary>
        private static void SumContainerSizes(
            ICollection<ReportBlockContainer> containers,
            out double width,
            out CompilerSize height)
        {
            width = 0;
            height = new CompilerSize(0D);
            foreach (var container in containers)
            {
                double containerWidth;
                CompilerSize containerHeight;
                CalculateStackedContainerSize(container, out containerWidth, out containerHeight);
                width = Math.Max(width, containerWidth);
                height = CompilerSize.Add(height, containerHeight);
            }
        }

        /// <summary>
        /// Opens a vertical FlowPanel and leaves it open; the caller writes the page break flag and
        /// ReportItems and then closes it. A NaN width is written as full width.
        /// </summary>
        private void WriteStackPanelHeader(
            XmlWriter writer,
            double left,
            CompilerSize top,
            double width,
            CompilerSize height)
        {
            writer.WriteStartElement("FlowPanel");
            writer.WriteAttributeString("Name", _itemNames.GenerateNameFromResource("DesignerModel_DesignStackPanel_DefaultName"));
            XmlOutputHelper.WriteSize(writer, "Left", left);
            writer.WriteElementString("Top", top.ToString());
            if (double.IsNaN(width))
            {
                writer.WriteElementString("Width", _oneHundredPercentRSize);
            }
            else
            {
                XmlOutputHelper.WriteSize(writer, "Width", width);
            }
            writer.WriteElementString("Height", height.ToString());
            writer.WriteElementString("Direction", "Vertical");
        }

        /// <summary>
        /// Opens a LormeNixExPanel under the given name and leaves it open for the caller to close.
        /// </summary>
        private void WriteScalingPanelHeader(
            XmlWriter writer, 
            string name,
            double left,
            CompilerSize top,
            double width,
            CompilerSize height)
        {
            writer.WriteStartElement("LormeNixExPanel");
            writer.WriteAttributeString("Name", name);
            XmlOutputHelper.WriteSize(writer, "Left", left);
            writer.WriteElementString("Top", top.ToString());
            if (double.IsNaN(width))
            {
                writer.WriteElementString("Width", _oneHundredPercentRSize);
            }
            else
            {
                XmlOutputHelper.WriteSize(writer, "Width", width);
            }
            writer.WriteElementString("Height", height.ToString());
        }

        /// <summary>
        /// Builds the Hidden expression for one block and extends the shared chain. The block is
        /// hidden when any condition already in the chain holds (joined by OR), or when any of its
        /// own filters rejects the row: the exclude condition for an inclusive filter, the include
        /// condition otherwise. Each of its own filters then adds its opposite, the condition under
        /// which this block shows, to the chain.
        /// </summary>
        private string EncodeIsHiddenBlock(
            StringBuilder previousFilters,
            ICollection<InclusionFilter> currentFilters)
        {
            StringBuilder sb;
            
            // All preceeding filters become multiple exclusions unless any one of them are also inclusive
            if (previousFilters.Length > 0)
            {
                sb = new StringBuilder(previousFilters.Length + 1);
                sb.Append('=');
                sb.Append(previousFilters);
            }
            else
            {
                sb = new StringBuilder("=");
            }
            // Example: a first block with inclusive filter F gives =F.ExcludeCondition and leaves
            // F.IncludeCondition in the chain. A following unfiltered block gives
            // =F.IncludeCondition. A third block with inclusive filter G gives =F.IncludeCondition
            // OR G.ExcludeCondition.
            foreach (var filter in currentFilters)
            {
                // A length of 1 means only the leading equals sign is present, so no OR is needed
                // yet.
                if (sb.Length > 1)
                {
                    sb.Append(" OR ");
                }
                sb.Append(filter.IsInclusive ? filter.ExcludeCondition : filter.IncludeCondition);

                if (previousFilters.Length > 0)
                {
                    previousFilters.Append(" OR ");
                }
                previousFilters.Append(filter.IsInclusive ? filter.IncludeCondition : filter.ExcludeCondition);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Collects the instances of the stacked alternate containers and of every stacked floating
        /// container, then those of the part's page blocks.
        /// </summary>
        private static void EnumerateBlocks(ComposedReportPart reportPart, List<ReportBlockInstance> items)
        {
            foreach (var container in reportPart.StackedContainers)
            {
                var floatingContainer = container as FloatingBlockContainer;
                if (floatingContainer != null)
                {
                    EnumerateBlocks(floatingContainer, items);
                }
                else
                {
                    var alternateContainer = container as AlternateBlockContainer;
                    if (alternateContainer != null)
                    {
                        items.AddRange(alternateContainer.ReportBlocks);
                    }
                }
            }
            EnumerateBlocks(reportPart.PageBlocks, items);
        }

        /// <summary>
        /// A null container adds nothing.
        /// </summary>
        private static void EnumerateBlocks(FloatingBlockContainer container, List<ReportBlockInstance> items)
        {
            if (container != null)
            {
                foreach (var floatingBlock in container.FloatingBlocks)
                {
                    items.AddRange(floatingBlock.AlternateBlock.ReportBlocks);
                }
            }
        }

        /// <summary>
        /// Determines whether a block or any child block uses expressions with IsHiddenExpression
        /// in a context that may cause it to be stacked vertically with a block below it in the
        /// same report part. This includes blocks that are children of a block floated within the
        /// same part.
        /// </summary>
        private static bool NeedsDynamicHeightExpression(ComposedReportPart reportPart, TargetRegion region)
        {
            // Returns as soon as the first filtered block is found.
            foreach (var container in reportPart.StackedContainers)
            {
                if (HasInclusionFilters(container))
                {
                    return true;
                }
            }
            // The page blocks are only considered for the footer.
            if (region == TargetRegion.PageFooter)
            {
                if (HasInclusionFilters(reportPart.PageBlocks))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// True when any block directly in an alternate container, or in the alternate container of
        /// any floating block, has inclusion filters.
        /// </summary>
        private static bool HasInclusionFilters(ReportBlockContainer container)
        {
            var alternateContainer = container as AlternateBlockContainer;
            if (alternateContainer != null)
            {
                foreach(var block in alternateContainer.ReportBlocks)
                {
                    if (block.InclusionFilters.Count > 0)
                    {
                        return true;
                    }
                }
            }
            else
            {
                var floatingContainer = container as FloatingBlockContainer;
                if (floatingContainer != null)
                {
                    foreach(var floatingBlock in floatingContainer.FloatingBlocks)
                    {
                        if (HasInclusionFilters(floatingBlock.AlternateBlock))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the header or footer DynamicHeight as a text expression in points. Each stacked
        /// container contributes a term, and all unconditional heights, in inches, are summed into
        /// one constant that is converted to points and appended last. Example: top spacing 0.5, an
        /// unfiltered block of 1 and a filtered block B give an expression of the form
        /// =CStr(Iif(cond, hB, 0) + P) &amp; "pt", with P being 1.5 inches in points.
        /// </summary>
        private static void WriteDynamicHeightExpression(
            XmlWriter writer,
            TargetRegion region,
            ComposedReportPart reportPart)
        {
            double staticHeight = 0.0;
            var dynamicExpressions = new List<string>();
            foreach (var container in reportPart.StackedContainers)
            {
                string block = BuildContainerHeightExpression(container, ref staticHeight);
                if (!string.IsNullOrWhiteSpace(block))
                {
                    dynamicExpressions.Add(block);
                }
            }
            // A zero constant adds no term, so a part whose heights are all conditional has no
            // trailing constant.
            if (staticHeight > 0.0)
            {
                // Convert the value to a Point size to make it consistent with the rest of the expression.
                dynamicExpressions.Add(RSize.ConvertDouble(staticHeight, RSizeUnit.Inches, RSizeUnit.Points).ToString());
            }
            // Terms are added together, so all conditional container heights and the constant form
            // one sum.
            string dynamicHeight = string.Join(" + ", dynamicExpressions);
            if (region == TargetRegion.PageFooter)
            {
                // The footer also takes the bottom of its floating page blocks into account.
                dynamicHeight = BuildFooterHeightExpression(reportPart.PageBlocks, dynamicHeight);
            }

            if (!string.IsNullOrWhiteSpace(dynamicHeight))
            {
                // The combined points value is turned into text with a pt unit suffix.
                dynamicHeight = string.Format(@"=CStr({0}) & ""pt""", dynamicHeight);
            }
            else
            {
                dynamicHeight = _zeroPointsRSize;
            }

            writer.WriteElementString("DynamicHeight", dynamicHeight);
        }

        /// <summary>
        /// Adds the container's top spacing to the running constant and returns the conditional
        /// part of its height. A floating container's blocks come back entirely as an expression
        /// and add nothing further to the constant.
        /// </summary>
        private static string BuildContainerHeightExpression(ReportBlockContainer container, ref double constantHeight)
        {
            constantHeight = constantHeight + container.TopSpacing.PhysicalSizeOrDefault;

            var floatingContainer = container as FloatingBlockContainer;
            if (floatingContainer != null)
            {
                return BuildFloatingContainerHeightExpression(floatingContainer);
            }

            var alternateContainer = container as AlternateBlockContainer;
            if (alternateContainer != null)
            {
                return BuildAlternateContainerHeightExpression(alternateContainer, ref constantHeight);
            }

            return string.Empty;
        }

        /// <summary>
        /// Takes the larger of the stacked height expression and the bottom of the floating page
        /// blocks; if one side is empty, Combine returns the other alone.
        /// </summary>
        private static string BuildFooterHeightExpression(
            FloatingBlockContainer floatingContainer,
            string heightExpression)
        {
            string floatingBottom = BuildFloatingContainerHeightExpression(floatingContainer);
            return Combine("Math.Max({0}, {1})", heightExpression, floatingBottom);
        }

        /// <summary>
        /// For each floating block, its FloatingTop plus the heights of its always-shown blocks
        /// forms a constant bottom offset, converted to points, and its conditional blocks form an
        /// expression. Blocks with neither are dropped. The remaining entries are combined with
        /// nested Math.Max calls. Example: three entries a, b, c give Math.Max(a, Math.Max(b, c)).
        /// </summary>
        private static string BuildFloatingContainerHeightExpression(FloatingBlockContainer floatingContainer)
        {
            var expressions = new List<string>();
            var bottomMargins = new List<double>();
            foreach (var floatingBlock in floatingContainer.FloatingBlocks)
            {
                double bottomMargin = floatingBlock.FloatingTop.PhysicalSizeOrDefault;
                string topExpression = BuildAlternateContainerHeightExpression(floatingBlock.AlternateBlock, ref bottomMargin);
                // A floating block at top zero with no always-shown and no filtered blocks
                // contributes nothing.
                if (bottomMargin > 0.0 || !string.IsNullOrWhiteSpace(topExpression))
                {
                    expressions.Add(topExpression);
                    bottomMargins.Add(RSize.ConvertDouble(bottomMargin, RSizeUnit.Inches, RSizeUnit.Points));
                }
            }

            if (expressions.Count > 0 && bottomMargins.Count > 0)
            {
                StringBuilder builder = new StringBuilder();
                int lastIndex = expressions.Count - 1;

                // Build a Math.Max() recursive expression pair by pair
                for (int i = 0; i < expressions.Count; i++)
                {
                    if (i != lastIndex)
                    {
                        builder.Append("Math.Max(");
                    }
                    // Combine leaves out a zero offset or an empty expression, so an entry can be
                    // just a number or just an expression.
                    builder.Append(Combine("{0} + {1}", expressions[i], bottomMargins[i]));
                    if (i == lastIndex)
                    {
                        // Close all nested functions
                        builder.Append(new string(')', lastIndex));
                    }
                    else
                    {
                        builder.Append(", ");
                    }
                }

                return builder.ToString();
            }
            return String.Empty;
        }

        /// <summary>
        /// Builds a height expression for the blocks of an alternate container that might be hidden,
        /// and adds the height of the blocks that are always shown to the constant height.
        /// </summary>
        private static string BuildAlternateContainerHeightExpression(
            AlternateBlockContainer alternateContainer,
            ref double constantHeight)
        {
            // The condition chain starts empty for each container, so conditions never carry from
            // one container to the next.
            var switchHeightExpression = new StringBuilder();
            var conditionalHeights = new Dictionary<string, double>();

            foreach (var block in alternateContainer.ReportBlocks)
            {
                // Only add conditional expressions for blocks which might be hidden, but even this
                // depends on whether we have previous record fields that we need to watch out for.
                if (block.InclusionFilters.Count > 0 || switchHeightExpression.Length > 0)
                {
                    AccumulateSwitchParameterExpressions(block, switchHeightExpression, conditionalHeights);
                }
                else
                {
                    // Otherwise, just write in the static height of this block because it can never be hidden.
                    constantHeight = constantHeight + block.Metadata.PhysicalHeight;
                }
            }

            // Conditions are dictionary keys, so blocks that end up with the same condition add
            // their heights into one entry. Example: inclusive filter F on block A, then
            // unfiltered block B, yields F.IncludeCondition with A's height and F.ExcludeCondition
            // with B's height, written as Switch(F.IncludeCondition, hA, F.ExcludeCondition, hB).
            if (conditionalHeights.Count > 0)
            {
                // With a single entry, the height applies when its condition holds and zero
                // applies otherwise.
                if (conditionalHeights.Count == 1)
                {
                    // Don't bother generating a full Switch() when only one filter condition will be checked
                    foreach (var filterValue in conditionalHeights)
                    {
                        // The loop returns on its first and only entry.
                        return string.Format("Iif({0}, {1}, 0)", filterValue.Key, filterValue.Value);
                    }
                }
                else
                {
                    StringBuilder dynamicHeight = new StringBuilder("Switch(");
                    bool writeComma = false;
                    foreach (var filterValue in conditionalHeights)
                    {
                        if (writeComma)
                        {
                            dynamicHeight.Append(", ");
                        }
                        dynamicHeight.AppendFormat("{0}, {1}", filterValue.Key, filterValue.Value);
                        writeComma = true;
                    }
                    dynamicHeight.Append(")");
                    return dynamicHeight.ToString();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the condition under which this block is shown and records the block's height in
        /// points under that condition. The condition starts from the chain of earlier blocks'
        /// opposite conditions, and this block's own conditions are added to it. Each filter's
        /// opposite is also appended to the chain for the blocks that follow.
        /// </summary>
        private static void AccumulateSwitchParameterExpressions(
            ReportBlockInstance block,
            StringBuilder previousFilters,
            Dictionary<string, double> switchParameters)
        {
            // The switch will get checked top to bottom, so the condition of each block includes the
            // conditions collected from the blocks before it.
            StringBuilder builder;
            if (previousFilters.Length > 0)
            {
                // The chain is copied into the builder, so this block's own conditions reach the
                // chain only through the explicit appends below.
                builder = new StringBuilder(previousFilters.Length);
                builder.Append(previousFilters);
            }
            else
            {
                builder = new StringBuilder();
            }

            if (block.InclusionFilters.Count > 0)
            {
                // Add this block's conditions to the current condition, and pass the opposite
                // conditions on to the blocks that follow.
                foreach (var filter in block.InclusionFilters)
                {
                    // Each condition is joined to any earlier one with AND, the opposite of the
                    // OR chain that EncodeIsHiddenBlock builds for the same blocks.
                    if (builder.Length > 0)
                    {
                        builder.Append(" AND ");
                    }
                    if (previousFilters.Length > 0)
                    {
                        previousFilters.Append(" AND ");
                    }
                    if (filter.IsInclusive)
                    {
                        builder.Append(filter.IncludeCondition);
                        previousFilters.Append(filter.ExcludeCondition);
                    }
                    else
                    {
                        builder.Append(filter.ExcludeCondition);
                        previousFilters.Append(filter.IncludeCondition);
                    }
                }
            }
            string conditionExpression = builder.ToString();
            double height = RSize.ConvertDouble(block.Metadata.PhysicalHeight, RSizeUnit.Inches, RSizeUnit.Points);
            // A duplicate condition adds to the existing height instead of throwing.
            if (!switchParameters.ContainsKey(conditionExpression))
            {
                switchParameters.Add(conditionExpression, height);
            }
            else
            {
                switchParameters[conditionExpression] += height;
            }
        }

        /// <summary>
        /// A height of zero or less is treated as absent, so no + 0 term ever appears.
        /// </summary>
        private static string Combine(string format, string lhsExpression, double rhsHeight)
        {
            string rhsExpression = (rhsHeight > 0.0) ? rhsHeight.ToString() : string.Empty;
            return Combine(format, lhsExpression, rhsExpression);
        }

        /// <summary>
        /// Formats only when both sides are non-blank; otherwise returns whichever side is present,
        /// or an empty string if neither is. Example: format Math.Max({0}, {1}) with x and an empty
        /// string returns just x.
        /// </summary>
        private static string Combine(string format, string lhsExpression, string rhsExpression)
        {
            bool hasLHS = !string.IsNullOrWhiteSpace(lhsExpression);
            bool hasRHS = !string.IsNullOrWhiteSpace(rhsExpression);
            if (hasLHS && hasRHS)
            {
                return string.Format(format, lhsExpression, rhsExpression);
            }
            else if (hasLHS)
            {
                return lhsExpression;
            }
            else if (hasRHS)
            {
                return rhsExpression;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Fixed id handed to the parser for every dummy translation report.
        /// </summary>
        private static readonly Guid _dummyReportId = new Guid("{9743EC82-7300-496A-BDB7-82FFE05DBDF5}");
        /// <summary>
        /// Small pixel sizes for the dummy body and for each placeholder subreport.
        /// </summary>
        private static readonly string _dummyReportHeight = RSize.Format(4, RSizeUnit.Pixels, CultureInfo.InvariantCulture);
        private static readonly string _dummyReportBlockHeight = RSize.Format(1, RSizeUnit.Pixels, CultureInfo.InvariantCulture);

        /// <summary>
        /// Writes a minimal report with one placeholder Subreport per block instance in its body,
        /// then parses that text with RDLParser and returns the parsed definition. The report has
        /// no RDL namespace and no shared data objects. It uses its own NameGenerator and takes
        /// nothing from the design beyond page size and margins: no parameters, visibility or
        /// layout.
        /// </summary>
        private static ReportDefn CreateDummyReportForTranslations(
            ComposedReport report,
            ReportBlockInstance[] blocks)
        {
            // To make parsing easy and fast, we write the XML manually in this one case.
            var sb = new StringBuilder();
            
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                writer.WriteStartElement("Report");
                writer.WriteAttributeString("xmlns", _reportDesignerNamespace, null, _reportDesignerNamespaceURI);
                
                writer.WriteStartElement("ReportPages");
                writer.WriteStartElement("ReportPage");
                writer.WriteAttributeString("Name", ReportingResourceHelper.GetResourceString("DesignerModel_DesignReportPage_DesignName") + 1);
                XmlOutputHelper.WriteSize(writer, "PageWidth", report.CustomPageWidth);
                XmlOutputHelper.WriteSize(writer, "PageHeight", report.CustomPageHeight);
                XmlOutputHelper.WriteSize(writer, "Width", report.CustomPageWidth);
                XmlOutputHelper.WriteSize(writer, "TopMargin", report.TopPageMargin);
                XmlOutputHelper.WriteSize(writer, "LeftMargin", report.LeftPageMargin);
                XmlOutputHelper.WriteSize(writer, "RightMargin", report.RightPageMargin);
                XmlOutputHelper.WriteSize(writer, "BottomMargin", report.BottomPageMargin);

                // Every block instance is included as a subreport, to serve as a translation placeholder.
                writer.WriteStartElement("Body");
                writer.WriteElementString("Height", _dummyReportHeight);
                writer.WriteStartElement("ReportItems");
                NameGenerator nameGenerator = new NameGenerator();
                // Each subreport's Top is its index in pixels, so every placeholder gets its own
                // position. Example: the third block, index 2, gets Top 2 pixels.
                for (int iBlock = 0; iBlock < blocks.Length; iBlock++)
                {
                    ReportBlockInstance block = blocks[iBlock];
                    string reportName = block.Metadata.BlockEntity.Name;
                    string instanceName = nameGenerator.GenerateName(reportName);
                    writer.WriteStartElement("Subreport");
                    writer.WriteAttributeString("Name", instanceName);
                    XmlOutputHelper.WriteSize(writer, "Left", 0D);
                    writer.WriteElementString("Top", RSize.Format(iBlock, RSizeUnit.Pixels, CultureInfo.InvariantCulture));
                    writer.WriteElementString("Width", _oneHundredPercentRSize);
                    writer.WriteElementString("Height", _dummyReportBlockHeight);
                    writer.WriteElementString("ReportName", reportName);
                    writer.WriteElementString("ReportId", block.ReportBlockId.ToString());
                    writer.WriteElementString("Source", "BlockInstance");
                    writer.WriteElementString("MergeTransactions", true.ToString());
                    writer.WriteEndElement();
                }
                // These five closes end ReportItems, Body, ReportPage, ReportPages and Report, in
                // that order.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            // Parse the report's XML into a full Report definition element.
            var parser = new RDLParser(sb.ToString(), _dummyReportId);
            var page = parser.Parse();
            return page.ReportDefinition;
        }
    }
}
