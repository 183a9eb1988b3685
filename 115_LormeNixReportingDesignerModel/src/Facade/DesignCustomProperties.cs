/*
 * Keeps a list of designer custom property wrappers aligned with the engine's list of custom
 * properties: index i of one list always pairs with index i of the other. Creating, deleting and
 * inserting therefore change both lists at the same position. Lookups are by exact match on the
 * name expression text. FindProperty creates a property when the name is missing, and
 * UpdateFromXml relies on it to merge properties from XML into the existing set. The collection
 * also serves search, design-time evaluation into a dictionary, XML output, and the named-child
 * operations that document paths use.
 */
using System.Collections.Generic;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using MC = LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    public class DesignCustomProperties : ObservableItem, IDocumentNamedCollection
    {
        #region Member Variables

        /// <summary>
        /// Engine list, shared with the owner; it is modified in place.
        /// </summary>
        private List<MC.CustomProperty> _rdlCustomProperties;
        /// <summary>
        /// Parallel wrapper list, kept in the same order as the engine list.
        /// </summary>
        private List<DesignCustomProperty> _designCustomProperties;

        #endregion // Memeber Variables

        internal DesignCustomProperties(BaseDesignItem parent, List<MC.CustomProperty> rdlCustomProperties)
           : base(parent)
        {
            _rdlCustomProperties = rdlCustomProperties;
            _designCustomProperties = new List<DesignCustomProperty>();
            foreach (MC.CustomProperty rdlCustomProp in _rdlCustomProperties)
            {
                // A property counts as a CRI property exactly when the parent is a
                // DesignCustomReportItem. Each wrapper is parented to this collection's
                // DesignParent rather than to the collection itself.
                DesignCustomProperty designProp = new DesignCustomProperty(this.DesignParent, rdlCustomProp, parent is DesignCustomReportItem);
                _designCustomProperties.Add(designProp);
            }
        }

        [Attributes.Expandable(Attributes.ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // True as soon as one property is populated; an empty collection is not populated.
                foreach (DesignCustomProperty prop in _designCustomProperties)
                {
                    if (prop.IsPopulated)
                        return true;
                }

                return false;
            }
        }

        #region Public APIs

        public DesignCustomProperty CreateProperty(string name)
        {
            // The name starts as a string expression, and the value starts as an empty Variant
            // expression.
            MC.CustomProperty customProperty = new MC.CustomProperty(this.CreateRDLExpression(MC.ExpressionType.String, name),
                                   this.CreateRDLExpression(MC.ExpressionType.Variant));
            // Appending to both lists keeps the index pairing intact.
            _rdlCustomProperties.Add(customProperty);
            DesignCustomProperty designCustomProperty = new DesignCustomProperty(this.DesignParent, customProperty, this.DesignParent is DesignCustomReportItem);
            _designCustomProperties.Add(designCustomProperty);

            return designCustomProperty;
        }

        public bool TryFindProperty(string name, out DesignCustomProperty customProp)
        {
            foreach (DesignCustomProperty designCustomProperty in _designCustomProperties)
            {
                // The name text is compared with ordinal, case-sensitive equality, and the first
                // match wins.
                if (designCustomProperty.Name.Expression == name)
                {
                    customProp = designCustomProperty;
                    return true;
                }
            }

            customProp = null;
            return false;
        }

        public bool TryFindPropertyByExpression(DesignExpression valueExpr, out DesignCustomProperty customProp)
        {
            foreach (DesignCustomProperty designCustomProperty in _designCustomProperties)
            {
                // Matches the Value expression using DesignExpression's == operator.
                if (designCustomProperty.Value == valueExpr)
                {
                    customProp = designCustomProperty;
                    return true;
                }
            }

            customProp = null;
            return false;
        }

        public DesignCustomProperty FindProperty(string name)
        {
            DesignCustomProperty designCustomProperty = null;
            foreach (DesignCustomProperty dexpr in _designCustomProperties)
            {
                if (dexpr.Name.Expression == name)
                {
                    designCustomProperty = dexpr;
                    break;
                }
            }

            // A miss appends a new property, so this lookup can grow both lists.
            if (designCustomProperty == null)
                designCustomProperty = CreateProperty(name);

            return designCustomProperty;
        }

        /// <summary>
        /// Read-only counterpart of FindProperty: a miss returns null and creates nothing.
        /// </summary>
        public DesignCustomProperty GetProperty(string name)
        {
            foreach (DesignCustomProperty dexpr in _designCustomProperties)
            {
                if (dexpr.Name.Expression == name)
                {
                    return dexpr;
                }
            }

            return null;
        }

        public bool ContainsCriProperty(string propertyName)
        {
            foreach (DesignCustomProperty designCustomProperty in _designCustomProperties)
            {
                if (designCustomProperty.IsCriProperty
                    && designCustomProperty.Name.Expression == propertyName)
                {
                    return true;
                }
            }
            return false;
        }

        public bool DeleteProperty(string name)
        {
            bool fDeleted = false;
            // Removes every property with the name, not just the first. After a removal, i is not
            // advanced, because the next item shifts into slot i. For example, with [A, B, B, C]
            // and name B: i=1 removes to [A, B, C], i=1 removes again to [A, C], and C at i=1 is
            // kept, so the call returns true.
            for (int i = 0; i < _designCustomProperties.Count; )
            {
                if (_designCustomProperties[i].Name.Expression == name)
                {
                    _designCustomProperties.RemoveAt(i);
                    // The same index is removed from the engine list so the two lists stay paired.
                    _rdlCustomProperties.RemoveAt(i);
                    fDeleted = true;
                    continue;
                }

                i++;
            }

            return fDeleted;
        }

        public bool DeleteProperty(DesignCustomProperty prop)
        {
            int i = _designCustomProperties.IndexOf(prop);
            if (i >= 0)
            {
                _designCustomProperties.RemoveAt(i);
                _rdlCustomProperties.RemoveAt(i);
                return true;
            }

            return false;
        }

        public void UpdateFromXml(System.Xml.XmlNode xmlCustomPropertiesNode)
        {
            // Merges into the existing set instead of replacing it, so properties that the XML
            // lacks are kept. Non-element nodes and elements other than CustomProperty are
            // skipped.
            for (XmlNode xmlCPChildNode = xmlCustomPropertiesNode.FirstChild;
                    xmlCPChildNode != null;
                    xmlCPChildNode = xmlCPChildNode.NextSibling)
            {
                if (xmlCPChildNode.NodeType == XmlNodeType.Element && xmlCPChildNode.LocalName == "CustomProperty")
                {
                    // First pass through the CustomProperty node and pluck out the name and value from it
                    string propName = string.Empty;
                    string propValue = string.Empty;
                    for (XmlNode xmlChildOfChildNode = xmlCPChildNode.FirstChild;
                            xmlChildOfChildNode != null;
                            xmlChildOfChildNode = xmlChildOfChildNode.NextSibling)
                    {
                        if (xmlChildOfChildNode.NodeType == XmlNodeType.Element)
                        {
                            if (xmlChildOfChildNode.LocalName == "Name")
                                propName = xmlChildOfChildNode.InnerText;
                            else if (xmlChildOfChildNode.LocalName == "Value")
                                propValue = xmlChildOfChildNode.InnerText;
                        }
                    }

                    // Entries with no Name, or an empty one, are ignored. A missing Value sets the
                    // value to an empty string. If a name repeats, FindProperty returns the same
                    // property, so the last value wins.
                    if (!string.IsNullOrEmpty(propName))
                    {
                        this.FindProperty(propName).Value.Expression = propValue;
                    }
                }
            }
        }

        public IDictionary<string, object> CreatePropertiesDictionary()
        {
            Dictionary<string, object> propDict = new Dictionary<string, object>(_designCustomProperties.Count);
            foreach (DesignCustomProperty designProp in _designCustomProperties)
            {
                // Both name and value are evaluated at design time.
                var name = (string)designProp.Name.DesignTimeEvaluate(true);
                object val = designProp.Value.DesignTimeEvaluate(true);
                // Entries with an empty name or a null value are dropped, and for duplicate names
                // the first entry wins.
                if (!string.IsNullOrEmpty(name) && val != null && !propDict.ContainsKey(name))
                    propDict.Add(name, val);
            }

            return propDict;
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Serializes the custom properties to xml
        /// </summary>
        /// <param name="writer"></param>
        internal override void ToXml(System.Xml.XmlWriter writer)
        {
            // With no properties, nothing is written, not even an empty CustomProperties element.
            // Each property then writes itself only if it is populated.
            if (_designCustomProperties.Count > 0)
            {
                writer.WriteStartElement("CustomProperties");

                foreach (DesignCustomProperty dcp in _designCustomProperties)
                {
                    dcp.ToXml(writer);
                }
                writer.WriteEndElement();
            }
        }

        #endregion // Serialization
        public void PerformSearch(VisualDesignItem parent, BaseSearcher searcher)
        {
            foreach (DesignCustomProperty cp in this._designCustomProperties)
            {
                // Only CRI properties are searched, and each property's name is used as the label
                // for its value.
                if (cp.IsCriProperty)
                    searcher.Search(parent, cp.Name.Expression, cp.Value);
            }
        }

        private bool TryGetIndexOfProperty(string name, out int index)
        {
            // A null, empty or whitespace name gives index -1 and false without scanning the list.
            if (!string.IsNullOrWhiteSpace(name))
            {
                int count = 0;
                if (this._designCustomProperties != null)
                    count = this._designCustomProperties.Count;

                for (index = 0; index < count; index++)
                {
                    var current = this._designCustomProperties[index];
                    if (current.Name.Expression == name)
                    {
                        return true;
                    }
                }
            }

            index = -1;
            return false;
        }

        #region IDocumentNamedCollection Members

        public bool TryGetChildName(IDocumentPathNode child, out string name)
        {
            DesignCustomProperty dcp = child as DesignCustomProperty;
            if (dcp == null)
            {
                // Any child other than a DesignCustomProperty has no name here.
                name = string.Empty;
                return false;
            }

            name = dcp.Name.Expression;
            return true;
        }

        public void RemoveNamed(string idToRemove)
        {
            // Removes all properties with that name, as DeleteProperty does.
            this.DeleteProperty(idToRemove);
        }

        public void InsertNamed(string idToInsertAfter, IDocumentPathNode nodeToInsert)
        {
            // The node must be a DesignCustomProperty, or this cast throws. For example, inserting
            // X after B into [A, B, C] finds index 1, places X at 2 to give [A, B, X, C], and then
            // inserts its engine property at index 2 as well.
            DesignCustomProperty dcp = (DesignCustomProperty)nodeToInsert;
            int index;
            // The stored list receives the node's stored property at the same index, so the two
            // lists stay aligned. An unknown predecessor name puts the node at the front.
            if (TryGetIndexOfProperty(idToInsertAfter, out index))
                this._designCustomProperties.Insert(index + 1, dcp);
            else
                this._designCustomProperties.Insert(0, dcp);
            this._rdlCustomProperties.Insert(this._designCustomProperties.IndexOf(dcp), dcp.RdlCustomProperty);
        }

        #endregion
    }
}
