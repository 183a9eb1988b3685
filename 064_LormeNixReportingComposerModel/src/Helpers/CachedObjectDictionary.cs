using System.Collections.Generic;
using System.Xml;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// Holds a generic collection of CachedRdlObjects indexed by their Local values.
    /// </summary>
    internal class CachedObjectDictionary : Dictionary<string, CachedRdlObject>
    {
        /// <summary>
        /// Create an empty cache of reportContentFeatures.
        /// </summary>
        public CachedObjectDictionary()
        {
        }

        /// <summary>
        /// Crawl an XML document for a collection containing Collection items, useful if we ever need to build a full index of a report-block.
        /// Otherwise, though, our target looks likes this structure:
        /// - &lt;ReportBlockInstance&gt;
        ///   - &lt;LocalMappedItems&gt;
        ///     - &lt;ParameterValue&gt;
        ///       - &lt;Parameter&gt;Hidden&lt;/Parameter&gt;
        ///     - &lt;LocalMappedItem&gt;
        ///       - &lt;LocalName&gt;Book&lt;/LocalName&gt;
        ///       - &lt;GlobalName&gt;Book_Unique&lt;/GlobalName&gt;
        ///     - &lt;LocalMappedItem&gt;
        ///       - &lt;LocalName&gt;InventoryBucket1&lt;/LocalName&gt;
        ///       - &lt;GlobalName&gt;Book_Unique_XYZ&lt;/GlobalName&gt;
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="itemName"></param>
        /// <param name="symbolsToMap"></param>
        public void ParseCollection(XmlReader reader, string itemName, MappingSymbolPath[] symbolsToMap)
        {
            // Each matching item is read as a separate cached object until no further element of
            // that name is found.
            while (XmlInputHelper.GetNextNamedElement(reader, itemName))
            {
                ParseEntry(reader, symbolsToMap);
            }
        }

        public void ParseEntry(XmlReader reader, MappingSymbolPath[] symbolsToMap)
        {
            CachedRdlObject reportObject = new CachedRdlObject(reader, symbolsToMap);

            string localName = reportObject.LocalId;
            // If a local id repeats, the first object is kept and later ones are dropped.
            if (!ContainsKey(localName))
            {
                this.Add(localName, reportObject);
            }
        }

        public void GenerateItemNames(NameGenerator generator)
        {
            foreach (CachedRdlObject reportObject in Values)
            {
                string localName = reportObject.LocalId;
                // Every global id comes from the shared generator, so the names stay unique across
                // the whole enclosing report.
                string globalName = generator.GenerateName(localName);

                reportObject.GlobalId = globalName;
            }
        }

        /// <summary>
        /// Lookup the globally unique name for a local name.
        /// </summary>
        /// <param name="localName"></param>
        /// <param name="globalName"></param>
        /// <returns></returns>
        public bool TryGetName(string localName, out string globalName)
        {
            if (TryGetValue(localName, out CachedRdlObject reportObject))
            {
                globalName = reportObject.GlobalId;
                return true;
            }

            // Gives back an empty string, not the local name, when there is no mapping.
            globalName = string.Empty;
            return false;
        }

        public string GetCrossRefName(string localName, bool isParentReferenced)
        {
            if (!string.IsNullOrEmpty(localName))
            {
                if (TryGetValue(localName, out CachedRdlObject reportObject))
                {
                    if (isParentReferenced)
                    {
                        // Flags the object as referenced only when asked, so unreferenced objects
                        // can be told apart from referenced ones.
                        reportObject.IsReferenced = true;
                    }

                    return reportObject.GlobalId;
                }
            }

            // If we don't find a mapping, just return what we started with...
            return localName;
        }
    }
}
