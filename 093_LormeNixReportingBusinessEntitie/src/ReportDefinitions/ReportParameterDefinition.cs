using System;
using System.Text;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities;
using System.IO;

namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    /// <summary>
    /// Represents a report parameter definition.
    /// </summary>
    [Serializable]
    public class ReportParameterDefinition : BaseLormeNixOwnedEntity
    {
        /// <summary>
        /// These tag names are shared by the parameter XML and the embedded definition XML.
        /// Changing them breaks reading of existing data.
        /// </summary>
        public const string ReportParameterDefinitionTagName = "Parameter";
        public const string ReportParameterTagName = "ReportParameter";
        public const string ReportParameterNameAttribute = "Name";

        private string _name;
        private string _definition;
        private Guid? _blockId;
        private bool _fixed;
        /// <summary>
        /// Cached result of IsSharedParameterDefinition. Null means it has not been worked out yet.
        /// </summary>
        [ClientOnly]
        private bool? _isParameterDefinition;

        /// <summary>
        /// Gets or sets the parameter name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    // The notification name comes from the constant, which equals "Name".
                    OnPropertyChanged(ReportParameterNameAttribute);
                }
            }
        }


        /// <summary>
        /// Gets or sets the parameter definition.
        /// </summary>
        public string Definition
        {
            get { return _definition; }
            set
            {
                if (_definition != value)
                {
                    _definition = value;

                    // The parameter has changed so we need to reassess whether it defines a standard parameter or not
                    _isParameterDefinition = null;

                    OnPropertyChanged("Definition");
                    OnPropertyChanged("IsParameterDefinition");
                }
            }
        }

        /// <summary>
        /// Gets or sets the block id.
        /// </summary>
        public Guid? BlockId
        {
            get { return _blockId; }
            set
            {
                if (_blockId != value)
                {
                    _blockId = value;
                    OnPropertyChanged("BlockId");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the parameter is fixed.        
        /// </summary>
        public bool Fixed
        {
            get { return _fixed; }
            set
            {
                if (_fixed != value)
                {
                    _fixed = value;
                    OnPropertyChanged("Fixed");
                }
            }
        }

        /// <summary>
        /// Gets whether the parameter defines a standard parameter.
        /// </summary>
        public bool IsParameterDefinition
        {
            get
            {
                // Worked out lazily on first read and cached until Definition changes or the
                // entity is reloaded.
                if (!_isParameterDefinition.HasValue)
                    _isParameterDefinition = IsSharedParameterDefinition(_definition);
                return _isParameterDefinition.Value;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ReportParameterDefinition()
        {
        }

        /// <summary>
        /// Constructs the object supplying all values;
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="definition">The parameter's definition.</param>
        /// <param name="blockId">The block id.</param>
        /// <param name="fixedParameter">Whether the parameter is fixed.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="isUserDefined">Whether the object is user defined.</param>
        /// <param name="isActive">Whether the object is active.</param>
        public ReportParameterDefinition(Guid id, string name, string definition, Guid? blockId, bool fixedParameter, System.Data.SqlTypes.SqlBinary timestamp, bool isUserDefined, bool isActive)
            : base(id, isUserDefined, isActive)
        {
            _name = name;
            _definition = definition;
            _blockId = blockId;
            _fixed = fixedParameter;
            TimeStamp = timestamp;
        }

        /// <summary>
        /// True only when the first element of the definition is ReportParameter. For example
        /// "&lt;ReportParameter Name='x'/&gt;" gives true and
        /// "&lt;Other&gt;&lt;ReportParameter/&gt;&lt;/Other&gt;" gives false. Null, empty, or
        /// whitespace-only input gives false, and malformed XML before the first element throws.
        /// </summary>
        public static bool IsSharedParameterDefinition(string definition)
        {
            if (!string.IsNullOrWhiteSpace(definition))
            {
                using (StringReader stringReader = new StringReader(definition))
                {
                    using (XmlReader xmlReader = XmlReader.Create(stringReader))
                    {
                        while (xmlReader.Read())
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element)
                            {
                                return xmlReader.LocalName == ReportParameterTagName;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets or sets the entity display name.
        /// </summary>
        public override string EntityDisplayName
        {
            get { return Name; }
            set 
            {
                // The definition is updated only when the first ReportParameter's Name attribute
                // matches the current name, so a definition already using a different name is left
                // alone.
                if (!string.IsNullOrWhiteSpace(_definition))
                {
                    // Changing the name of a parameter changes the report for those defining instance properties.

                    XmlDocument xml = new XmlDocument();
                    // A definition that is not well-formed XML throws here, before Name is
                    // changed.
                    xml.LoadXml(_definition);

                    XmlNodeList paramNameNodeList = xml.GetElementsByTagName(ReportParameterTagName);
                    if (paramNameNodeList != null && paramNameNodeList.Count > 0)
                    {
                        XmlNode paramNameNode = paramNameNodeList[0].Attributes.GetNamedItem(ReportParameterNameAttribute);
                        if (paramNameNode != null && (paramNameNode.InnerText == _name))
                        {
                            paramNameNode.InnerText = value;
                            StringBuilder sb = new StringBuilder();
                            using (XmlWriter xw = XmlWriter.Create(sb))
                                xml.WriteTo(xw);
                            // The rewritten definition is assigned to the field directly, so it
                            // raises no "Definition" notification and leaves the
                            // _isParameterDefinition cache as it was. The root element does not
                            // change, so the cached value still holds.
                            _definition = sb.ToString();
                        }
                    }
                }

                Name = value;
            }
        }

        /// <summary>
        /// Writes out the settings to xml.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>        
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement(ReportParameterDefinitionTagName);
            writer.WriteElementString("Id", Id.ToString());
            writer.WriteElementString(ReportParameterNameAttribute, Name);
            // A null BlockId is written as an empty element, which LoadXml skips, so it reads back
            // as null.
            writer.WriteElementString("BlockId", BlockId.ToString());
            writer.WriteElementString("Fixed", Fixed.ToString());
            writer.WriteElementString("ParamDefinition", Definition);
            writer.WriteElementString("IsUserDefined", IsUserDefined.ToString());
            writer.WriteElementString("IsActive", IsActive.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads in an xml representation of an Entity
        /// </summary>
        /// <param name="node">The node containing the xml representation fo the entity.</param>
        /// <returns>Whether the Entity was restored successfully</returns>
        public override bool LoadXml(XmlNode node)
        {
            Initialise();

            if ((node != null) && (node is XmlElement) && (node.LocalName == ReportParameterDefinitionTagName))
            {
                Guid id = Guid.Empty;
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if ((childNode is XmlElement) && !((XmlElement)childNode).IsEmpty)
                    {
                        switch (childNode.LocalName)
                        {
                            case "Id":
                                // An unparsable Id leaves Guid.Empty, so the load returns false.
                                Guid.TryParse(childNode.InnerText, out id);
                                break;
                            case ReportParameterNameAttribute:
                                _name = childNode.InnerText;
                                break;
                            case "ParamDefinition":
                                _definition = childNode.InnerText;

                                // We don't know whether the definition defines a shared parameter or otherwise so
                                // invalidate this so it will be evaluated when needed
                                _isParameterDefinition = null;

                                break;
                            case "Fixed":
                                if (!bool.TryParse(childNode.InnerText, out bool fixedParameter))
                                    break;
                                _fixed = fixedParameter;
                                break;
                            case "BlockId":
                                // A malformed Guid throws a FormatException instead of being
                                // skipped.
                                _blockId = new Guid(childNode.InnerText);
                                break;
                            case "IsUserDefined":
                                if (!bool.TryParse(childNode.InnerText, out bool isUserDefined))
                                    break;
                                IsUserDefined = isUserDefined;
                                break;
                            case "IsActive":
                                if (!bool.TryParse(childNode.InnerText, out bool isActive))
                                    break;
                                IsActive = isActive;
                                break;
                        }
                    }
                }

                if (id != Guid.Empty)
                {
                    _id = id;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets all private fields to default values.
        /// </summary>
        private void Initialise()
        {
            _name = String.Empty;
            _definition = String.Empty;
            _fixed = false;
            // Clearing the cache ensures a reloaded definition is judged again.
            _isParameterDefinition = null;
            _blockId = null;
            IsUserDefined = true;
            IsActive = true;
        }
    }
}
