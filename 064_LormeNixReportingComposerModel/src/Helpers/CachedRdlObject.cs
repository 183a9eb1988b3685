using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// Allows the RDL for an individual object, e.g. a DataSet or EmbeddedImage, to be re-generated using new
    /// Name, ID or similar values.
    /// </summary>
    internal class CachedRdlObject : System.ICloneable
    {
        private string[] _globalSymbolValues;

        private string[] _localSymbolValues;

        private string _agnosticDefinition;

        private bool _isReferenced;

        // First element is the item's name:
        public string GlobalId
        {
            // Index 0 of the symbol arrays always holds the item name.
            get { return _globalSymbolValues[0]; }
            set { _globalSymbolValues[0] = value; }
        }

        // First element is the item's name:
        public string LocalId
        {
            get { return _localSymbolValues[0]; }
        }

        public string[] GlobalSymbolValues
        {
            get { return _globalSymbolValues; }
        }

        public string[] LocalSymbolValues
        {
            get { return _localSymbolValues; }
        }

        public string Definition
        {
            get
            {
                // Copied into an object array so the values fill the {n} placeholders through the
                // params overload of string.Format.
                object[] values = new object[_globalSymbolValues.Length];

                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = _globalSymbolValues[i];
                }

                // The definition is a format string; literal braces in the copied XML are doubled
                // when it is built so string.Format restores them.
                return string.Format(_agnosticDefinition, values);
            }
        }

        public string AgnosticDefinition
        {
            get { return _agnosticDefinition; }
        }

        public bool IsReferenced
        {
            get { return _isReferenced; }
            set { _isReferenced = value; }
        }

        private CachedRdlObject(CachedRdlObject objToClone)
        {
            // The arrays are cloned so renaming a clone's GlobalId leaves the source object
            // unchanged.
            _globalSymbolValues = objToClone._globalSymbolValues.Clone() as string[];

            _localSymbolValues = objToClone._localSymbolValues.Clone() as string[];

            _agnosticDefinition = objToClone._agnosticDefinition;

            _isReferenced = objToClone._isReferenced;
        }

        /// <summary>
        /// First is caller to feed reportObject to its first item
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="symbolsToMap"></param>
        public CachedRdlObject(XmlReader reader, MappingSymbolPath[] symbolsToMap)
        {
            // One slot for each symbol path; a slot whose path never matches stays null.
            _globalSymbolValues = new string[symbolsToMap.Length];
            _localSymbolValues = new string[symbolsToMap.Length];

            _isReferenced = false;

            StringBuilder definitionBuilder = new StringBuilder();
            List<string> elementStack = new List<string>();

            using (System.Xml.XmlWriter writer = XmlWriter.Create(definitionBuilder))
            {
                CopyAndSubstitute(reader, writer, symbolsToMap, elementStack);
            }

            // Holds the element XML with each substituted name replaced by its {index}
            // placeholder.
            _agnosticDefinition = definitionBuilder.ToString();
        }

        /// <summary>
        /// Outputs the input reportObject to the writer, aligning it with any declared Name values, that is if it is properly enclosed within a ReportItems inside a Report.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="reader"></param>
        /// <param name="symbols"></param>
        /// <param name="elementStack"></param>
        private void CopyAndSubstitute(XmlReader reader, XmlWriter writer, MappingSymbolPath[] symbols, List<string> elementStack)
        {
            writer.WriteStartElement(reader.LocalName);
            elementStack.Add(reader.LocalName);

            // The first path matching the current element stack wins, so the order of paths
            // matters when more than one could match.
            MappingSymbolPath symbol = FindMatchingSymbol(elementStack, symbols);
            if (symbol != null && symbol.IsAttribute)
            {
                // Copy attributes, but search for any at this level that may be defined for a name:
                bool attributePresent = reader.MoveToFirstAttribute();
                
                while (attributePresent)
                {
                    if (reader.Name == symbol.Attribute)
                    {
                        // The authored value is always kept as the local value, whether or not it
                        // is substituted.
                        _localSymbolValues[symbol.SubtitutionIndex] = reader.Value;

                        if (symbol.RequiresSubstitution)
                        {
                            writer.WriteAttributeString(reader.Name, "{" + symbol.SubtitutionIndex.ToString() + "}");
                        }
                        else
                        {
                            writer.WriteAttributeString(reader.Name, EscapeBraces(reader.Value));
                            // A symbol that needs no substitution has equal local and global
                            // values and is written out literally.
                            _globalSymbolValues[symbol.SubtitutionIndex] = reader.Value;
                        }
                    }
                    else
                    {
                        writer.WriteAttributeString(reader.Name, EscapeBraces(reader.Value));
                    }

                    attributePresent = reader.MoveToNextAttribute();
                }

                // Don't forget to call this, it tells XmlReader to return to the element after visiting its attributes:
                reader.MoveToElement();
            }
            else
            {
                // Copy the attributes for elements we don't intend to add substitute names to:
                bool otherAttributePresent = reader.MoveToFirstAttribute();
                while (otherAttributePresent)
                {
                    writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, EscapeBraces(reader.Value));
                    otherAttributePresent = reader.MoveToNextAttribute();
                }
                reader.MoveToElement();
            }

            if (!reader.IsEmptyElement)
            {
                // If we're subsituting names and we've hit the end of a substituting reportObject like Name, continue.
                if (symbol != null && !symbol.IsAttribute)
                {
                    // Reads the whole element as text, so any markup inside a name element is
                    // flattened.
                    string elementValue = XmlInputHelper.ReadElementAsText(reader);

                    _localSymbolValues[symbol.SubtitutionIndex] = elementValue;

                    if (symbol.RequiresSubstitution)
                    {
                        writer.WriteString("{" + symbol.SubtitutionIndex.ToString() + "}");
                    }
                    else
                    {
                        _globalSymbolValues[symbol.SubtitutionIndex] = elementValue;
                        writer.WriteString(EscapeBraces(elementValue));
                    }
                }
                else
                {
                    bool nodePreRead = false;
                    while (nodePreRead || reader.Read())
                    {
                        nodePreRead = false;
                        if (reader.NodeType == XmlNodeType.EndElement)
                        {
                            break;
                        }
                        else if (reader.NodeType == XmlNodeType.Element)
                        {
                            CopyAndSubstitute(reader, writer, symbols, elementStack);
                        }
                        else if (reader.NodeType == XmlNodeType.Text)
                        {
                            writer.WriteString(EscapeBraces(reader.Value));
                        }
                        else if (reader.NodeType == XmlNodeType.CDATA)
                        {
                            writer.WriteCData(EscapeBraces(reader.Value));
                        }
                        else if (reader.NodeType == XmlNodeType.Comment)
                        {
                            writer.WriteComment(EscapeBraces(reader.Value));
                        }
                        else
                        {
                            // Pass through text:
                            writer.WriteNode(reader, false);
                            // WriteNode has already moved the reader forward, so the next loop
                            // turn reuses the current node.
                            nodePreRead = true;
                        }
                    }
                }
            }

            writer.WriteEndElement();
            elementStack.RemoveAt(elementStack.Count - 1);
        }

        private static string EscapeBraces(string value)
        {
            return value == null ? null : value.Replace("{", "{{").Replace("}", "}}");
        }

        private static MappingSymbolPath FindMatchingSymbol(List<string> elementStack, MappingSymbolPath[] paths)
        {
            foreach (MappingSymbolPath path in paths)
            {
                if (path.IsMatching(elementStack))
                {
                    return path;
                }
            }

            return null;
        }

        public override string ToString()
        {
            return this.Definition;
        }

        #region ICloneable Members

        public object Clone()
        {
            return new CachedRdlObject(this);
        }

        #endregion
    }
}
