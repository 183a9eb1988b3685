using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace LormeNix.EntityTypes.Utility
{
    /// <summary>
    /// This implementation of <see cref="IDTracker"/> stores unique identifiers that are
    /// related to other unique identifiers that are not necessarily stored alongside this
    /// instance of <see cref="IDTracker"/>.
    /// </summary>
    /// <remarks>
    /// <para>Currently, this class stores a collection of <see cref="OldNewGuidMapping"/>
    /// instances internally, but this detail is hidden away and not accessible through
    /// the public API.
    /// </para>
    /// </remarks>
    internal sealed class IDTracker
    {
        #region Private Members

        /// <summary>
        /// This collection holds onto related unique identifiers that this classe's instance is
        /// tracking.
        /// </summary>
        private List<OldNewGuidMapping> _idMap;

        #endregion //Private Members

        #region General Properties

        /// <summary>
        /// This property provides the count of how many mappings are stored in the collection.
        /// </summary>
        public int Count
        {
            // Duplicate mappings are stored and counted separately.
            get { return _idMap.Count; }
        }

        #endregion // General Properties

        #region Serialization Methods

        /// <summary>
        /// This constructor creates a new <see cref="IDTracker"/> object.
        /// </summary>
        public IDTracker()
        {
            _idMap = new List<OldNewGuidMapping>();
        }

        /// <summary>
        /// This method parses the provided XML data to create an <see cref="IDTracker"/> object.
        /// </summary>
        /// <param name="idMapXML">This parameter provides the XML data to parse.</param>
        /// <param name="isActiveMapping">This parameter tells whether we are parsing an active
        /// mapping or an older mapping.</param>
        /// <returns>Returns an <see cref="IDTracker"/> object constructed from the provided
        /// XML data.</returns>
        /// <exception cref="XmlException">Throws XmlException if there is a problem parsing the provided XML.</exception>
        internal static IDTracker FromXML(string idMapXML, bool isActiveMapping)
        {
            IDTracker mappings = null;

            if (string.IsNullOrWhiteSpace(idMapXML))
            {
                // Null, empty and whitespace-only input are all rejected before any parsing
                // starts.
                throw new XmlException("Empty XML string.");
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver, the load does not fetch external entities or DTDs.
            doc.XmlResolver = null;
            doc.LoadXml(idMapXML);

            // Parse this object

            // Parse the tag name
            string idTag = isActiveMapping ? XmlTags.XmlActiveIndicator : XmlTags.XmlObsoleteIndicator;
            // The root tag name depends on whether this is an active or obsolete mapping. A
            // mapping saved with one flag will not parse with the other.
            idTag += XmlTags.XmlIDMappingHeader;

            XmlElement currElem = doc.DocumentElement;
            if (currElem == null)
            {
                throw new XmlException(string.Format("Missing XML element tag ('{0}').", idTag));
            }
            else if (currElem.Name != idTag)
            {
                throw new XmlException(string.Format("Unexpected XML element tag ('{0}').  Expected tag '{1}'.", currElem.Name, idTag));
            }

            // Verify that we've got the correct XML element before we proceed with the parsing
            XmlAttribute countAttr = (XmlAttribute)currElem.Attributes.GetNamedItem(XmlTags.XmlIDMappingCount);
            if (countAttr == null)
            {
                throw new XmlException(string.Format("Missing XML attribute ('{0}') in element '{1}'.", XmlTags.XmlIDMappingCount, idTag));
            }

            // If the count value is not numeric, Convert throws FormatException, not XmlException.
            int expectedCount = Convert.ToInt32(countAttr.Value);

            // Create an ID tracker to hold on to all of the parsed items
            mappings = new IDTracker();

            // Parse the OldNewGuidMapping children
            foreach (XmlElement childElem in currElem.ChildNodes)
            {
                // Create a new OldNewGuidMapping, passing the child element as an XML string
                OldNewGuidMapping oldNew = OldNewGuidMapping.FromXML(childElem.OuterXml);
                // AddLinkedID throws if a child has an empty OldID.
                mappings.AddLinkedID(oldNew.OldID, oldNew.NewID);
            }

            // The count attribute must match the number of parsed children exactly, so extra or
            // missing entries are rejected.
            if (mappings.Count != expectedCount)
            {
                throw new XmlException("Number of ID Mappings defined in the collection does not match the collection's Count value.");
            }

            return mappings;
        }

        /// <summary>
        /// This method takes the provided <see cref="IDTracker"/> object and
        /// converts it into an XML string.
        /// </summary>
        /// <param name="idTracker">This parameter tells the <see cref="IDTracker"/> 
        /// object that needs to be converted.</param>
        /// <param name="isActiveMapping">This parameter tells whether we are preparing
        /// an active mapping or an older mapping.</param>
        /// <returns>Returns a string of XML data that represents the given
        /// <see cref="IDTracker"/> object.</returns>
        internal static string ToXML(IDTracker idTracker, bool isActiveMapping)
        {
            if (idTracker == null)
            {
                // Null input gives an empty string, which FromXML then rejects as empty.
                return string.Empty;
            }

            bool success = true;

            XmlDocument doc = new XmlDocument();
            try
            {
                // Create the top level element with attribute telling how many mappings we expect should follow
                string idTag = isActiveMapping ? XmlTags.XmlActiveIndicator : XmlTags.XmlObsoleteIndicator;
                idTag += XmlTags.XmlIDMappingHeader;

                XmlElement collectionElem = doc.CreateElement(idTag);
                // The count is written first, and FromXML checks it against the number of
                // children.
                collectionElem.SetAttribute(XmlTags.XmlIDMappingCount, idTracker.Count.ToString());

                // Now create the child elements which represent the ID mapping information;
                // This object does the rest of the leg work.  We don't want to know about any
                // other tags or objects than these in here.
                for (int ii = 0; ii < idTracker.Count; ii++)
                {
                    string idMapString = null;

                    Guid oldID;
                    Guid newID;
                    if (idTracker.TryGetLinkedID(ii, out oldID, out newID))
                    {
                        OldNewGuidMapping mapping = new OldNewGuidMapping(oldID, newID);
                        idMapString = OldNewGuidMapping.ToXML(mapping);
                    }

                    // If any single mapping fails, the whole result becomes an empty string and no
                    // partial XML is returned.
                    if (string.IsNullOrWhiteSpace(idMapString))
                    {
                        success = false;

                        // Remove any partial XML that was created in this object
                        while (collectionElem.HasChildNodes)
                        {
                            collectionElem.RemoveChild(collectionElem.LastChild);
                        }
                        break;
                    }
                    else
                    {
                        XmlDocumentFragment fragment = doc.CreateDocumentFragment();
                        fragment.InnerXml = idMapString;
                        collectionElem.AppendChild(fragment);
                    }
                }

                doc.AppendChild(collectionElem);
            }
            catch(XmlException)
            {
                success = false;
            }

            if (!success)
            {
                return string.Empty;
            }
            // The output is just the root element, with no XML declaration.
            return doc.OuterXml;
        }

        #endregion // Serialization Methods

        #region Copy Operations

        /// <summary>
        /// This method makes a copy of the current <see cref="IDTracker"/> object.
        /// </summary>
        /// <returns>Returns a copy of <see cref="IDTracker"/> object.</returns>
        public IDTracker Copy()
        {
            IDTracker copy = new IDTracker();

            foreach (var pair in _idMap)
            {
                // New mapping objects are built for the copy, and their order is preserved.
                copy.AddLinkedID(pair.OldID, pair.NewID);
            }

            return copy;
        }

        #endregion // Copy Operations

        #region ID Tracker Operations

        /// <summary>
        /// This method clears all of the ID mappings in the <see cref="IDTracker"/>.
        /// </summary>
        public void Clear()
        {
            _idMap.Clear();
        }

        /// <summary>
        /// This method determines if the ID that is passed in has a mapping in the collection.
        /// </summary>
        /// <param name="idToSearchFor">The ID to search the collection for.</param>
        /// <returns>True is the given ID is in the collection, false otherwise.</returns>
        public bool Contains(Guid idToSearchFor)
        {
            // Guid.Empty is never stored as an OldID, because AddLinkedID rejects it.
            if (idToSearchFor == Guid.Empty)
            {
                return false;
            }

            // Only the old side of each mapping is searched; new IDs are not matched.
            return _idMap.FirstOrDefault(item => item.OldID == idToSearchFor) != null;
        }

        /// <summary>
        /// This method takes an original ID and follows the path until it reaches the end
        /// of its 'link' chain.
        /// </summary>
        /// <param name="startingID">The original ID to start with.</param>
        /// <returns>Return the ID of the entity that the original ID will "link" to.
        /// If original ID does not have a mapping, return the original ID.</returns>
        public Guid FollowLinksUntilEnd(Guid startingID)
        {
            int foundIndex = -1;

            // Find the mapping to start with
            for (int ii = 0; ii < _idMap.Count; ii++)
            {
                // The first match with a non-empty NewID wins. If every match has an empty NewID,
                // the last such match is used.
                if (_idMap[ii].OldID.Equals(startingID))
                {
                    foundIndex = ii;
                    if (!_idMap[ii].NewID.Equals(Guid.Empty))
                    {
                        break;
                    }
                }

            }

            if (foundIndex == -1)
            {
                return startingID;
            }

            // This can return Guid.Empty when the chosen mapping's NewID is empty.
            Guid finalID = _idMap[foundIndex].NewID;

            // Now follow the "chain"
            for (int ii = foundIndex + 1; ii < _idMap.Count; ii++)
            {
                // Only entries after the current one are followed, so the chain depends on
                // insertion order. Example: A→B, B→C gives C, but B→C, A→B gives B.
                if (_idMap[ii].OldID.Equals(finalID))
                {
                    finalID = _idMap[ii].NewID;
                }
            }

            return finalID;
        }

        /// <summary>
        /// This method allows the caller of the method to add a source ID and its
        /// corresponding target ID into the collection.
        /// </summary>
        /// <param name="sourceID">The source ID.</param>
        /// <param name="targetID">The related target ID.</param>
        /// <exception cref="ArgumentNullException">This exception is raised when one
        /// of the arguments provided by the caller are null.</exception>
        public void AddLinkedID(Guid sourceID, Guid targetID)
        {
            if (sourceID == Guid.Empty)
            {
                // Only the source ID is checked. An empty target ID is allowed and is stored
                // as-is.
                throw new ArgumentNullException("The sourceID to add to the map cannot be empty.");
            }

            OldNewGuidMapping map = new OldNewGuidMapping(sourceID, targetID);
            _idMap.Add(map);
        }

        /// <summary>
        /// This method allows the caller of the method to get a source/target ID mapping by its
        /// index within the collection.
        /// </summary>
        /// <param name="index">The index for the mapping that should be returned to the caller.</param>
        /// <param name="sourceID">An output argument returned to the caller that holds onto the ID in the source
        /// ID/target ID mapping when the method returns.</param>
        /// <param name="targetID">An output argument returned to the caller that holds onto the ID in the source
        /// ID/target ID mapping when the method returns.  This ID is related to the source ID in some form.</param>
        /// <returns>This method returns true if source and target IDs are returned to the caller; else returns
        /// false.</returns>
        internal bool TryGetLinkedID(int index, out Guid sourceID, out Guid targetID)
        {
            sourceID = Guid.Empty;
            targetID = Guid.Empty;

            if (index < 0 || index >= _idMap.Count)
            {
                // An out-of-range index returns false with both IDs set to Guid.Empty, instead of
                // throwing.
                return false;
            }

            sourceID = _idMap[index].OldID;
            targetID = _idMap[index].NewID;

            return true;
        }

        #endregion // ID Tracker Operations

        #region Inner Class OldNewGuidMapping

        /// <summary>
        /// The OldNewGuidMapping holds on to the "source" id and its corresponding "target"
        /// id.
        /// </summary>
        private class OldNewGuidMapping
        {
            #region Private Members

            private Guid _oldID = Guid.Empty;
            private Guid _newID = Guid.Empty;

            #endregion

            #region Public Properties

            public Guid OldID
            {
                get { return _oldID; }
                private set { _oldID = value; }
            }

            public Guid NewID
            {
                get { return _newID; }
                private set { _newID = value; }
            }

            #endregion

            #region Public Members

            /// <summary>
            /// This constructor just creates a bare-boned instance of an
            /// OldNewGuidMapping object, one that has no initialized state.
            /// </summary>
            public OldNewGuidMapping()
            {
            }

            /// <summary>
            /// This constructor creates a new instance of OldNewGuidMapping using
            /// the pair of related identifiers that are given to it.
            /// </summary>
            /// <param name="oldID">The OldID to link to the new ID.</param>
            /// <param name="newID">The NewID that is related to the old id.</param>
            public OldNewGuidMapping(Guid oldID, Guid newID)
            {
                // The IDs are rebuilt from their bytes; the value stays the same.
                _oldID = new Guid(oldID.ToByteArray());
                _newID = new Guid(newID.ToByteArray());
            }

            #endregion

            #region Public Static Methods

            /// <summary>
            /// This method takes the provided XML data and tries to create an <cref name="OldNewGuidMapping"/>
            /// object from it.
            /// </summary>
            /// <param name="idMapXML">This parameter gives the XML data to parse.</param>
            /// <returns>Return an <see cref="OldNewGuidMapping"/> object constructed from
            /// the provided XML.</returns>
            /// <exception cref="XmlException">Thrown when there's a problem parsing the provided
            /// XML data.</exception>
            internal static OldNewGuidMapping FromXML(string idMapXML)
            {
                if (string.IsNullOrWhiteSpace(idMapXML))
                {
                    throw new XmlException("Empty XML string.");
                }

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(idMapXML);

                XmlElement currElem = doc.DocumentElement;
                // The following ExtractXmlElementText will throw if element does not exist.
                XmlConversionHelper.ExtractXmlElementText(
                    currElem, XmlTags.XmlIDMapHeader);

                OldNewGuidMapping mapping = new OldNewGuidMapping();

                // The children are read by position: the OldID element first, then NewID. Changing
                // that order fails the parse.
                currElem = (XmlElement)currElem.FirstChild;
                // If the text is not a valid Guid, this throws FormatException.
                mapping.OldID = new Guid(
                    XmlConversionHelper.ExtractXmlElementText(
                    currElem, XmlTags.XmlIDMapOldID));

                currElem = (XmlElement)currElem.NextSibling;
                mapping.NewID = new Guid(
                    XmlConversionHelper.ExtractXmlElementText(
                    currElem, XmlTags.XmlIDMapNewID));

                // We should be at the end
                if((currElem = (XmlElement)currElem.NextSibling) != null)
                {
                    // Anything after NewID is rejected, so each mapping holds exactly two
                    // children.
                    throw new XmlException(string.Format("Unexpected additional XML element ('{0}').", currElem.Name));
                }

                return mapping;
            }

            /// <summary>
            /// This method takes the provided <see cref="OldNewGuidMapping"/> object
            /// argument and converts it into an XML string.
            /// </summary>
            /// <param name="mapping">This parameter tells the <see cref="OldNewGuidMapping"/> 
            /// object that needs to be converted.</param>
            /// <returns>Returns a string of XML data that represents the provided
            /// <see cref="OldNewGuidMapping"/> object.</returns>
            internal static string ToXML(OldNewGuidMapping mapping)
            {
                if (mapping == null)
                {
                    return string.Empty;
                }

                bool success = true;

                XmlDocument doc = new XmlDocument();
                try
                {
                    // The child elements are written in the same order that FromXML reads them:
                    // OldID, then NewID.
                    XmlElement idElem = doc.CreateElement(XmlTags.XmlIDMapHeader);

                    if (success)
                    {
						XmlElement oldIdElement = doc.CreateElement(XmlTags.XmlIDMapOldID);
						XmlText oldIdText = doc.CreateTextNode(mapping.OldID.ToString());
						oldIdElement.AppendChild(oldIdText);
						idElem.AppendChild(oldIdElement);
					}

                    if (success)
                    {
                        XmlElement newIdElement = doc.CreateElement(XmlTags.XmlIDMapNewID);

                        XmlText newIDAttribText = doc.CreateTextNode(mapping.NewID.ToString());
                        newIdElement.AppendChild(newIDAttribText);
                        idElem.AppendChild(newIdElement);
                    }

                    doc.AppendChild(idElem);
                }
                catch(XmlException)
                {
                    success = false;
                }

                if (!success)
                {
                    return string.Empty;
                }

                return doc.OuterXml;
            }
            #endregion
        }
        #endregion
    }
}
