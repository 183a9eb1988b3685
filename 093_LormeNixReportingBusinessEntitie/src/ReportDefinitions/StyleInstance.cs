namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Xml;
    using LormeNix.Reporting.SystemHelper;

    /// <summary>
    /// Style Instance
    /// </summary>
    public class StyleInstance : ICloneable, IComparable<StyleInstance>, IDataMoverIntegration
    {
        /// <summary>
        /// Style xml tag
        /// </summary>
        public const string StyleTag = "Style";
        /// <summary>
        /// Name attribute
        /// </summary>
        public const string NameAttribute = "Name";
        /// <summary>
        /// IsUserDefined attribute
        /// </summary>
        public const string IsUserDefinedAttribute = "IsUserDefined";
        private string _name;
        private int _sequence;
        private bool _isUserDefined;
        private string _innerStyleXml;

        /// <summary>
        /// Gets or sets the Name of the style
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets the sequence of the style
        /// </summary>
        public int Sequence
        {
            get
            {
                return _sequence;
            }

            set
            {
                _sequence = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the style is user defined
        /// </summary>
        public bool IsUserDefined
        {
            get
            {
                return _isUserDefined;
            }

            set
            {
                _isUserDefined = value;
            }
        }

        /// <summary>
        /// Gets or sets the XML of the style
        /// </summary>
        public string StyleXml
        {
            get
            {
                // Builds the full element from the fields, e.g. name "H1", sequence 2, inner
                // "<b/>" gives <Style Name="H1" Sequence="2"><b/></Style>.
                StringBuilder sb = new StringBuilder("<Style Name=\"");
                // The name is escaped so that a quote or ampersand in it keeps the result valid
                // XML.
                sb.Append(System.Security.SecurityElement.Escape(_name));
                sb.Append('"');
                // A negative sequence means unset and is left out; the XML constructors start at
                // -1 for that reason.
                if (_sequence >= 0)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, " Sequence=\"{0}\"", _sequence);
                }

                if (string.IsNullOrWhiteSpace(_innerStyleXml))
                {
                    sb.Append("/>");
                }
                else
                {
                    sb.Append(">");
                    sb.Append(_innerStyleXml);
                    sb.Append("</Style>");
                }

                return sb.ToString();
            }

            set
            {
                // A blank value clears only the inner XML; name and sequence are kept.
                if (string.IsNullOrWhiteSpace(value))
                {
                    _innerStyleXml = string.Empty;
                return;
                }

                UpdateFromXml(value);
            }
        }

        /// <summary>
        /// Gets or sets the inner XML of the style
        /// </summary>
        public string InnerStyleXml
        {
            get
            {
                return _innerStyleXml;
            }

            set
            {
                _innerStyleXml = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleInstance"/> class.
        /// </summary>
        /// <param name="name">The name of the style</param>
        /// <param name="sequence">The sequence of the style</param>
        /// <param name="isUserDefined">Whether the style is user defined</param>
        /// <param name="innerStyleXml">The inner xml of the style</param>
        public StyleInstance(string name, int sequence, bool isUserDefined, string innerStyleXml)
        {
            _name = name;
            _sequence = sequence;
            _isUserDefined = isUserDefined;
            _innerStyleXml = innerStyleXml;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleInstance"/> class.
        /// </summary>
        /// <param name="isUserDefined">Whether the style is user defined</param>
        /// <param name="styleXml">The xml of the style</param>
        public StyleInstance(bool isUserDefined, string styleXml)
        {
            _isUserDefined = isUserDefined;
            // Sequence and name are preset because UpdateFromXml changes them only when the XML
            // carries usable values.
            _sequence = -1;
            _name = string.Empty;
            UpdateFromXml(styleXml);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleInstance"/> class.
        /// </summary>
        /// <param name="isUserDefined">Whether the style is user defined</param>
        /// <param name="style">The <see cref="XmlElement"/> of the style</param>
        public StyleInstance(bool isUserDefined, XmlElement style)
        {
            _isUserDefined = isUserDefined;
            _sequence = -1;
            _name = string.Empty;
            UpdateFromXml(style);
        }

        private void UpdateFromXml(string styleXml)
        {
            var document = new XmlDocument();
            // XmlDocument.LoadXml throws XmlException on malformed input, so these constructors
            // and the StyleXml setter throw too.
            document.LoadXml(styleXml);
            UpdateFromXml(document.DocumentElement);
        }

        private void UpdateFromXml(XmlElement styleElement)
        {
            _innerStyleXml = styleElement.InnerXml;

            string name = styleElement.GetAttribute(StyleInstance.NameAttribute);
            // A blank Name attribute keeps the current name instead of clearing it.
            if (!string.IsNullOrWhiteSpace(name))
            {
                _name = name;
            }

            int sequenceValue;
            // A missing or non-numeric Sequence attribute keeps the current value; invariant
            // culture matches how StyleXml writes it.
            if (int.TryParse(styleElement.GetAttribute("Sequence"), NumberStyles.Integer, CultureInfo.InvariantCulture, out sequenceValue))
            {
                _sequence = sequenceValue;
            }
        }

        private void Initialise()
        {
            _name = string.Empty;
            _sequence = -1;
            _isUserDefined = true;
            _innerStyleXml = string.Empty;
        }

        /// <summary>
        /// Overrides the objects equals operator
        /// </summary>
        /// <param name="obj">The operand to compare with</param>
        /// <returns>Whether the objects are equal</returns>
        public override bool Equals(object obj)
        {
            StyleInstance styleInstance = obj as StyleInstance;
            if (styleInstance == null)
            {
                return false;
            }

            return (_name == styleInstance._name &&
                _sequence == styleInstance._sequence &&
                _isUserDefined == styleInstance._isUserDefined &&
                _innerStyleXml == styleInstance._innerStyleXml);
        }

        /// <summary>
        /// Overrides the object GetHashCode
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            // Throws if the name or inner XML is null, which the four-argument constructor allows.
            return (_name.GetHashCode() ^
                _innerStyleXml.GetHashCode() ^
                _sequence) +
                (_isUserDefined ? 1 : 0);
        }

        /// <summary>
        /// Overrides the object ToString
        /// </summary>
        /// <returns>The string of the object</returns>
        public override string ToString()
        {
            return string.Format("{0} ({1})", _name, _isUserDefined ? "User" : "LormeNix");
        }

        /// <summary>
        /// Implements the ICloneable interface
        /// </summary>
        /// <returns>The cloned object</returns>
        public object Clone()
        {
            return new StyleInstance(_name, _sequence, _isUserDefined, _innerStyleXml);
        }

        /// <summary>
        /// Implements the IComparable interface
        /// </summary>
        /// <param name="rhs">The comparer</param>
        /// <returns>Whether they are equal or not</returns>
        public int CompareTo(StyleInstance rhs)
        {
            // Orders by sequence only, so styles with equal sequences but different names compare
            // as 0, unlike Equals.
            if (_sequence == rhs._sequence)
            {
                return 0;
            }

            if (_sequence >= rhs._sequence)
            {
                return 1;
            }

        return -1;
        }

        /// <summary>
        /// Gets or sets the display name of the style
        /// </summary>
        public string EntityDisplayName
        {
            get
            {
                return Name;
            }

            set
            {
                Name = value;
            }
        }

        /// <summary>
        /// Gets the unique identifier of the style
        /// </summary>
        public Guid EntityId
        {
            get
            {
                // Styles have no identity of their own in the data mover, so every instance
                // reports Guid.Empty.
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the timestamp of the style
        /// </summary>
        public System.Data.SqlTypes.SqlBinary EntityTimeStamp
        {
            get
            {
                // This class does not have a timestamp:
                return null;
            }

            set
            {
                // Do nothing - timestamps are not used in DataMover.
            }
        }

        /// <summary>
        /// Write the StyleInstance to the XmlWriter
        /// </summary>
        /// <param name="writer">The XmlWriter to write to</param>
        public void SaveToXml(XmlWriter writer)
        {
            if (writer != null)
            {
                writer.WriteStartElement(StyleInstance.StyleTag);
                writer.WriteAttributeString(StyleInstance.NameAttribute, Name);
                writer.WriteAttributeString(StyleInstance.IsUserDefinedAttribute, IsUserDefined.ToString());
                // The whole StyleXml is written as escaped text, not as child elements; LoadXml
                // reads it back through InnerText.
                writer.WriteString(StyleXml);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Create the StyleInstance from the node
        /// </summary>
        /// <param name="node">The XmlNode representation</param>
        /// <returns>Whether initialisation was successful</returns>
        public bool LoadXml(XmlNode node)
        {
            Initialise();

            if (node != null)
            {
                XmlElement rootElement = node as XmlElement;

                if (rootElement != null && rootElement.LocalName == StyleInstance.StyleTag)
                {
                    // A Style element without a Name attribute is rejected, though the name
                    // actually used comes from the embedded XML.
                    if (!string.IsNullOrEmpty(rootElement.GetAttribute(StyleInstance.NameAttribute)))
                    {
                        bool userDefined;
                        if (bool.TryParse(rootElement.GetAttribute(StyleInstance.IsUserDefinedAttribute), out userDefined))
                        {
                            _isUserDefined = userDefined;
                        }

          // InnerText un-escapes the text written by SaveToXml, then it is parsed again as the
          // full Style element.
          UpdateFromXml(rootElement.InnerText);
                return true;
            }
                }
            }

            return false;
        }

        /// <summary>
        /// Get the sorted list of this objects relation ids
        /// </summary>
        /// <returns>List of relationship ids</returns>
        public IList<Guid> GetSortedRelationIds()
        {
            // StyleInstance doesn't have any relations
            return null;
        }

        /// <summary>
        /// Load the relationships from a list
        /// </summary>
        /// <param name="relations">The list of relations</param>
        public void LoadRelations(IList<IDataMoverIntegration> relations)
        {
            // StyleInstance doesn't have any relations
        }
    }
}
