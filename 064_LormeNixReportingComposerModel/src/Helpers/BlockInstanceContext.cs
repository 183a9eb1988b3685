using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// A class used to setup and cache various items needed to write an instance of a report-block to its definition file.
    /// It is caller friendly, so the caller can make one then discard it until it needs to be rewritten.
    /// </summary>
    /// <remarks>
    /// One big reason to cache these values is to ensure consistency between the XML and the List that specifies the symbols.
    /// As an example, the expression "=Parameters!Book"
    /// Which is global if the report defines a ReportParameter item with global name of Book,
    ///  but also has a local name too, e.g. Parameter1.
    /// These need to be both in the name generator so they are kept unique, but if the first time we use the local name in the XML, we also have to use it in the _symbolValues list.
    /// </remarks>
    internal class BlockInstanceContext
    {
        /// <summary>
        /// Generated once per context, so every block instance written from this context shares the
        /// same instance name.
        /// </summary>
        private string _instanceName;

        private CachedReportBlock _reportBlock;
        private Dictionary<string, string> _reportItemMapping;
        private Dictionary<string, string> _embeddedImages;
        private Dictionary<string, string> _localStyles;
        private Dictionary<string, string> _parameters;
        private Dictionary<string, string> _reportSettings;
        private Dictionary<string, string> _codeMapping;
        private Dictionary<string, string> _classMapping;

        /// <summary>
        /// Sets up a context for generating an instance of a report-block template.
        /// The only mutable input parameter is the nameGenerator, and the caller is expected to be unaware that it is being used,
        ///  e.g. using it for other purposes contemporaneously.
        /// </summary>
        /// <param name="reportBlock">Our parsed version of the report-block for which we'll need to create an instance.</param>
        /// <param name="nameGenerator">A facility that allocates symbol names at we parse the report-block template.</param>
        /// <param name="parameterValues">Private parameter values defined by the user instance of the block.</param>
        /// <param name="instanceData">Symbols and other identifying information known for a specific report instance that our report-block instance will need to align with.</param>
        public BlockInstanceContext(CachedReportBlock reportBlock, NameGenerator nameGenerator, ICollection<BlockParameterValue> parameterValues, InstanceSpecificSymbols instanceData)
        {
            // The template, unique names and cached definitions come from this block; the context
            // is only valid while the block is unchanged.
            _reportBlock = reportBlock;

            // We build these dictionaries first as the other items need the info:
            _reportItemMapping = new Dictionary<string, string>();
            _embeddedImages = new Dictionary<string, string>();
            _localStyles = new Dictionary<string, string>();
            _parameters = new Dictionary<string, string>();
            _reportSettings = new Dictionary<string, string>();

            // Drawn from the shared generator before any item names, so the instance name also
            // takes part in the uniqueness the generator keeps.
            _instanceName = nameGenerator.GenerateNameFromResource("DesignerModel_DesignStackPanel_DefaultName");

            // The report items keep their unique names to the last element of their path for internal document linkages,
            // but we must also override that by using the generated global name for uses of the local names where we use the parent path reference:
            foreach (string uniqueName in _reportBlock.UniqueNames)
            {
                // Each unique name is passed through the generator, so two instances of the same
                // block in one report get distinct global names.
                string globalName = nameGenerator.GenerateName(uniqueName);
                // Dictionary.Add throws on a duplicate key, so UniqueNames must not repeat a name.
                _reportItemMapping.Add(uniqueName, globalName);
            }

            // Data sets share the item mapping, which is why DataSetName text and expression
            // references resolve through the same lookup as report items.
            InitialiseMapping(_reportItemMapping, reportBlock.DataSets.Values);
            InitialiseMapping(_embeddedImages, reportBlock.EmbeddedImages.Values);
            InitialiseMapping(_localStyles, reportBlock.LocalStyles.Values);
            // Report settings come from the enclosing report's instance data, not from the block,
            // so settings line up with the report that receives the copy.
            InitialiseMapping(_reportSettings, instanceData.ReportSettings.Values);

            _codeMapping = instanceData.GetCodeMapping();
            _classMapping = instanceData.GetClassMapping();

            // Runs last because the parameter mapping is independent of the item names and only
            // fills _parameters.
            BuildParameterMapping(reportBlock.ParameterDefinitions, parameterValues);
        }

        /// <summary>
        /// Write our customized template XML to the caller's XmlWriter.
        /// </summary>
        /// <param name="writer">Just an output file handle.</param>
        public void WriteReportBlockInstance(XmlWriter writer)
        {
            // The template is parsed fresh on every call, so the same context can write any number
            // of identical copies.
            using (StringReader srin = new StringReader(_reportBlock.Template))
            {
                using (XmlReader reader = XmlReader.Create(srin))
                {
                    // Find the <Report> element, bail out if we don't find it:
                    if (XmlInputHelper.GetNextNamedElement(reader, "Report") && !reader.IsEmptyElement)
                    {
                        // Then we must find either a ReportPages or a Body element:
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                // Only the first ReportPages or Body found is written; anything
                                // after it in the template is never read.
                                switch (reader.LocalName)
                                {
                                    case "ReportPages":
                                        ProcessReportPages(reader, writer);
                                        return;
                                    case "Body":
                                        ProcessBody(reader, writer);
                                        return;
                                    default:
                                        // Elements before the body, such as DataSets or
                                        // ReportParameters, are not copied here; they are emitted
                                        // separately through their cached definitions.
                                        XmlInputHelper.SkipXmlElement(reader);
                                        break;
                                }
                            }
                            else if (reader.NodeType == XmlNodeType.EndElement)
                            {
                                // Ending the report having not found the elements we know and love, so it may be up to the caller.
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is the crux of what we do with the raw report-block template, it bulk passes to the caller's XMLWriter, but
        /// with successive "=" prefixed expressions being adjusted as will be aligned with the symbols that will be in the
        /// enclosing report by our ongoing instructions, and writer.WriteString checks to adjust any text that is actually a visible DataSets reference.
        /// </summary>
        /// <param name="reader">Input stream of the report-block template XML.</param>
        /// <param name="writer">Output stream of our modified XML to be aligned with settings established for an enclosing report.</param>
        private void ProcessChildElements(XmlReader reader, XmlWriter writer)
        {
            // Depth counts elements opened inside the current call, so the first end element seen
            // at depth 0 is the parent's closing tag and ends the copy.
            int depth = 0;
            // Holds the depth of the outermost open data region, or -1 when outside every data
            // region.
            int limitWriteTextTo = -1;
            // WriteNode already advances the reader, so the next loop turn must use the current
            // node instead of calling Read again.
            bool nodePreRead = false;
            List<string> elementPath = new List<string>();

            // Loop until we find an ending element that implies there would be no more interesting content:
            while (nodePreRead || reader.Read())
            {
                nodePreRead = false;

                if (reader.NodeType == XmlNodeType.Element)
                {
                    // We will never assume we can interpret the input once we have hit a node we don't recognize, so just pass it through:
                    writer.WriteStartElement(reader.LocalName);

                    // Attributes must be written before any child content, which is why this comes
                    // directly after the start element.
                    WriteAttributesAndRemapName(reader, writer);

                    if (reader.IsEmptyElement)
                    {
                        // An empty element has no matching EndElement node, so it is closed here
                        // and depth stays unchanged.
                        writer.WriteEndElement();
                    }
                    else
                    {
                        elementPath.Add(reader.LocalName);

                        depth++;

                        // Only the outermost data region is marked; nested regions inside it get
                        // no extra RequeryOnUse element.
                        if (limitWriteTextTo < 0 && IsDataRegion(reader.LocalName))
                        {
                            limitWriteTextTo = depth;
                            // Written as the first child of the data region, ahead of any copied
                            // content.
                            writer.WriteElementString("RequeryOnUse", "true");
                        }
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (depth == 0)
                    {
                        // It seems like an error if we get to a depth < 0, meaning the input stream ended before we encountered this element,
                        //  but we may find this at the end of a valid input stream of the embedded report blocks.
                        break;
                    }
                    else
                    {
                        elementPath.RemoveAt(elementPath.Count - 1);

                        writer.WriteEndElement();
                        depth--;

                        // Leaving the depth of the outermost data region clears the marker so a
                        // later sibling region is marked again.
                        if (depth < limitWriteTextTo)
                        {
                            limitWriteTextTo = -1;
                        }
                    }
                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    string valueOutput = reader.Value;

                    // Expression text, for example "=Parameters!Book", has its symbols rewritten;
                    // plain text is remapped only in DataSetName and Image Value elements.
                    if (reader.Value.StartsWith("="))
                    {
                        valueOutput = ExpressionHelper.RemapSymbols(reader.Value, _reportItemMapping, _parameters, _reportSettings, _codeMapping, _classMapping);
                    }
                    else
                    {
                        valueOutput = RemapOutputText(elementPath, valueOutput);
                    }

                    writer.WriteString(valueOutput);
                }
                else
                {
                    // Pass through text, non-text comments and/or any unprocessed block in Dundas, which we will never get into.
                    nodePreRead = true;
                    // Covers whitespace, comments, CDATA and processing instructions; WriteNode
                    // copies the node and moves the reader past it.
                    writer.WriteNode(reader, false);
                }
            }
        }

        /// <summary>
        /// Writes only the ReportItems content of a Body; all other Body children are skipped.
        /// </summary>
        private void ProcessBody(XmlReader reader, XmlWriter writer)
        {
            if (!reader.IsEmptyElement)
            {
                // We need only include ReportItems and no others, in case something was annotated with comments etc:
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.LocalName == "ReportItems")
                        {
                            // After this returns, the reader is on the ReportItems end element, so
                            // the next Read moves on to its siblings.
                            if (!reader.IsEmptyElement)
                            {
                                ProcessChildElements(reader, writer);
                            }
                        }
                        else
                        {
                            XmlInputHelper.SkipXmlElement(reader);
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // The Body end element stops the scan.
                        break;
                    }
                }
            }
        }

        private void ProcessReportPages(XmlReader reader, XmlWriter writer)
        {
            if (!reader.IsEmptyElement)
            {
                // Only the first non-empty ReportPage contributes its body; later pages are
                // skipped.
                bool emitBody = true;

                while (XmlInputHelper.GetNextNamedElement(reader, "ReportPage"))
                {
                    if (!reader.IsEmptyElement && emitBody)
                    {
                        emitBody = false;
                        // Every Body found under the chosen page is written, one after another.
                        while (XmlInputHelper.GetNextNamedElement(reader, "Body"))
                        {
                            ProcessBody(reader, writer);
                        }
                    }
                    else
                    {
                        XmlInputHelper.SkipXmlElement(reader);
                    }
                }
            }
        }

        private static bool IsDataRegion(string elementName)
        {
            // These element names mark data regions, which get the RequeryOnUse flag when copied.
            return elementName == "List" || elementName == "Table" || elementName == "Matrix" || elementName == "FlowList" || elementName == "Chart";
        }

        /// <summary>
        /// Check the output value against the dictionary mapping DataSets to their new names.
        /// </summary>
        /// <param name="elementPath"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        private string RemapOutputText(List<string> elementPath, string text)
        {
            string valueOutput = text;
            // The element path is empty for text that sits directly under the starting element,
            // and then no remapping applies.
            int lastindex = elementPath.Count - 1;

            if (lastindex >= 0)
            {
                // DataSetName text is mapped through the item mapping, which also holds the data
                // set names.
                if (elementPath[lastindex] == "DataSetName")
                {
                    if (_reportItemMapping.TryGetValue(text, out string globalName))
                    {
                        valueOutput = globalName;
                    }
                }
                else if (elementPath.Count > 1 && elementPath[lastindex] == "Value" && elementPath[lastindex - 1] == "Image")
                {
                    if (_embeddedImages.TryGetValue(text, out string remapName))
                    {
                        valueOutput = remapName;
                    }
                }
            }

            return valueOutput;
        }

        /// <summary>
        /// Mimics XMLWriter.WriteAttributes(reader), except it replaces the Name attributes with a mapped name generated by report-block substitution.
        /// </summary>
        /// <param name="reader">Input stream of the report-block template.</param>
        /// <param name="writer">Output to which to write the corresponding token.</param>
        private void WriteAttributesAndRemapName(XmlReader reader, XmlWriter writer)
        {
            // After the loop the reader has to return to the element, or IsEmptyElement and later
            // reads would apply to an attribute.
            bool attributePresent = reader.MoveToFirstAttribute();

            while (attributePresent)
            {
                if (reader.LocalName == "Name")
                {
                    // Only an attribute with local name Name is remapped; names with no mapping
                    // pass through unchanged.
                    writer.WriteAttributeString("Name", RemapSymbol(reader.Value));
                }
                else
                {
                    writer.WriteAttributeString(reader.LocalName, reader.Value);
                }
                attributePresent = reader.MoveToNextAttribute();
            }

            reader.MoveToElement();
        }

        /// <summary>
        /// If symbol names are being remapped because a report can't use two names that are always named the same thing in a report-block,
        ///  then use a mapped name if we have one for the supplied symbol, otherwise just leave it alone.
        /// We check the authored name in the report-block XML, but do not rewrite references to our mapped symbol names.
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        private string RemapSymbol(string symbol)
        {
            if (_reportItemMapping.TryGetValue(symbol, out string paramValue))
            {
                return paramValue;
            }

            return symbol;
        }

        private static void InitialiseMapping(Dictionary<string, string> mapping, ICollection<CachedRdlObject> items)
        {
            if (items != null)
            {
                foreach (CachedRdlObject rdlObject in items)
                {
                    // Keys are local ids; Dictionary.Add throws if two objects share a local id.
                    mapping.Add(rdlObject.LocalId, rdlObject.GlobalId);
                }
            }
        }

        /// <summary>
        /// Builds a set of expressions remapping Parameters!* references to constants.
        /// Private parameter values defined by the user instance of this block will use their value, or default to their default symbol if not present (which the user will not get to see).
        /// Public values that don't have a user-supplied value are defaulted to their parameter symbols.
        /// </summary>
        /// <param name="parameterDefinitions">All of the Parameters defined in the template of the report-block we're working with.</param>
        /// <param name="parameterValues">Any values the user has input onto the block from a caller's message to us on how it's been customized.</param>
        private void BuildParameterMapping(CachedObjectDictionary parameterDefinitions, ICollection<BlockParameterValue> parameterValues)
        {
            Dictionary<string, BlockParameterValue> privateParameterValues = BlockParameterValue.IndexPrivateValuesByName(parameterValues);

            foreach (CachedRdlObject definition in parameterDefinitions.Values)
            {
                // Index 4 of the local symbol values is read as the type name; anything that does
                // not parse is treated as String.
                if (!Enum.TryParse(definition.LocalSymbolValues[4], out TypeCode parameterType))
                {
                    parameterType = TypeCode.String;
                }

                // A value the user gave this instance overrides the default even for a public
                // parameter.
                if (privateParameterValues.TryGetValue(definition.LocalId, out BlockParameterValue privateParameterValue))
                {
                    MapPrivateParameterValue(definition.LocalId, privateParameterValue.Value, parameterType);
                }
                else if (!bool.TryParse(definition.LocalSymbolValues[1], out bool isPublic) || !isPublic)
                {
                    string defaultSetting = definition.LocalSymbolValues[5];
                    MapPrivateParameterValue(definition.LocalId, defaultSetting, parameterType);
                }
                else
                {
                    // A public parameter without a user value stays a reference to the report
                    // parameter under its global name.
                    _parameters.Add(definition.LocalId, "Parameters!" + definition.GlobalId);
                }
            }
        }

        /// <summary>
        /// Map the value that the user has specified for an individual block instance parameter, defaulting to the block definition when the input value is empty.
        /// </summary>
        /// <param name="parameterName">The name of the CachedRdlParameter definition in the report-block definition.</param>
        /// <param name="value">The value we have received from a caller's instance of this report-block, defined for this specific instance.</param>
        /// <param name="parameterType">A published data-type from ReportParameter.</param>
        private void MapPrivateParameterValue(string parameterName, string value, TypeCode parameterType)
        {
            // Only Boolean and String produce a mapping; a private parameter of any other type
            // gets no entry in _parameters.
            switch (parameterType)
            {
                case TypeCode.Boolean:
                    if (!bool.TryParse(value, out bool booleanValue))
                    {
                        // An unparsable or empty value becomes false.
                        booleanValue = false;
                    }

                    // Written as "(True)" or "(False)", the .NET casing of Boolean.ToString.
                    _parameters.Add(parameterName, "(" + booleanValue.ToString() + ")");
                    break;

                case TypeCode.String:
                    if (value == null)
                    {
                        value = string.Empty;
                    }

                    // Inner quotes are doubled and the result wrapped, so a value of say "a"
                    // becomes ("say ""a""").
                    _parameters.Add(parameterName, "(\"" + value.Replace("\"", "\"\"") + "\")");
                    break;
            }
        }
    }
}
