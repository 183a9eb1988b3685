using System;
using System.Globalization;
using System.Text;
using System.Xml;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.Helper.Settings.FrameImage
{
    /// <summary>
    /// Describes a location for a dimension of the hanger visual, that aligns with a member of a frame dimension.
    /// </summary>
    public class HangerDimensionPosition : BaseObservable, ICloneable
    {
        /// <summary>
        /// The expected name of the root element for serialised hanger dimension positions.
        /// </summary>
        internal const string RootElementName = "HangerDimensionPosition";

        #region Fields

        /// <summary>
        /// The location of the hanger relative to the member that represents the dimension.
        /// </summary>
        public enum HangerLocation
        {
            /// <summary>
            /// The hanger is positioned above the member region.
            /// </summary>
            Top,
            /// <summary>
            /// The hanger is positioned below the member region.
            /// </summary>
            Bottom,
            /// <summary>
            /// The hanger is positioned centrally within the member region.
            /// </summary>
            Internal,
            /// <summary>
            /// The hanger is positioned left of the member region.
            /// </summary>
            Left,
            /// <summary>
            /// The hanger is positioned right of the member region.
            /// </summary>
            Right
        }

        private const string _dimensionNameElementName = "DimensionName";
        private const string _locationElementName = "Location";
        private const string _priorityElementName = "Priority";
        private const string _offsetElementName = "Offset";

        private readonly string _dimensionName; //! required
        private HangerLocation? _location;
        private int? _priority;
        private string _offset = default(string);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initialises a new instance of the <see cref="HangerDimensionPosition"/> class.
        /// </summary>
        /// <param name="dimensionName">The name of the hanger dimension for which to aggregate positions.</param>
        public HangerDimensionPosition(string dimensionName)
        {
            _dimensionName = dimensionName;
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="HangerDimensionPosition"/> class.
        /// </summary>
        /// <param name="node">The XML node that is the root element for describing the hanger dimension position.</param>
        public HangerDimensionPosition(XmlNode node)
        {
            // Unknown child elements are ignored, and a missing DimensionName element leaves the
            // name null.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case _dimensionNameElementName:
                        _dimensionName = childNode.InnerText;
                        break;

                    case _locationElementName:
                        XmlHelper.DeserialiseNullable(childNode, _locationElementName, Enum.TryParse, out _location);
                        break;

                    case _priorityElementName:
                        XmlHelper.DeserialiseNullable(childNode, _priorityElementName, int.TryParse, out _priority);
                        break;

                    case _offsetElementName:
                        XmlHelper.Deserialise(childNode, _offsetElementName, XmlHelper.TryParseString, out _offset);
                        break;
                }
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the name of the dimension for which to assign the hanger.
        /// </summary>
        public string DimensionName { get { return _dimensionName; } }

        /// <summary>
        /// Gets or sets the location of the hanger relative to the member representing the dimension.
        /// </summary>
        public HangerLocation? Location
        {
            get { return _location; }
            set { UpdateProperty(_locationElementName, ref _location, value); }
        }

        /// <summary>
        /// Gets or sets the priority of the dimension.
        /// </summary>
        public int? Priority
        {
            get { return _priority; }
            set { UpdateProperty(_priorityElementName, ref _priority, value); }
        }

        /// <summary>
        /// Gets or sets the offset from the dimension member's centre-line.
        /// </summary>
        public string Offset
        {
            get { return _offset; }
            set { UpdateProperty(_offsetElementName, ref _offset, value); }
        }

        #endregion Properties

        #region Methods

        #region Public Methods

        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>A deep copy of the instance.</returns>
        public object Clone()
        {
            // The copy is made through an XML round trip, so it is independent of the source.
            return LoadXml(ToXml());
        }

        /// <summary>
        /// Initialises a new instance from Xml data.
        /// </summary>
        /// <param name="hangerDimensionPositionXml">An Xml representation of the data for a <see cref="HangerDimensionPosition"/>.</param>
        /// <returns>A populated <see cref="HangerDimensionPosition"/></returns>
        public static HangerDimensionPosition LoadXml(string hangerDimensionPositionXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(hangerDimensionPositionXml);
            return new HangerDimensionPosition(doc.DocumentElement);
        }

        /// <summary>
        /// Checks whether positions are populated.
        /// </summary>
        /// <returns> Whether positions are populated </returns>
        public bool IsPopulated()
        {
            // An empty offset counts as unset, the same as a null one; the dimension name alone
            // does not make a position populated.
            return !string.IsNullOrEmpty(_offset) ||
                _location.HasValue ||
                _priority.HasValue;
        }

        /// <summary>
        /// Gets the data for the instance as XML.
        /// </summary>
        /// <returns>An XML string that represents the instance.</returns>
        public string ToXml()
        {
            StringBuilder data = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(data))
            {
                this.ToXml(writer);
            }

            return data.ToString();
        }

        /// <summary>
        /// Gets the data for the instance as XML, using the passed document.
        /// </summary>
        /// <param name="writer">The XML writer to use when serialising the data.</param>
        public void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement(RootElementName);

            writer.WriteElementString(_dimensionNameElementName, _dimensionName);
            XmlHelper.Serialise(writer, _locationElementName, _location);
            XmlHelper.Serialise(writer, _priorityElementName, _priority);
            XmlHelper.Serialise(writer, _offsetElementName, _offset);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Merges the passed hanger position's data into the configuration.
        /// </summary>
        /// <param name="hangerPosition">The dimension hanger position to be merged into the configuration.</param>
        public void MergePositions(HangerDimensionPosition hangerPosition)
        {
            // Only values set on the incoming position overwrite this one's, so unset fields never
            // erase existing data.
            if (hangerPosition != null && hangerPosition.IsPopulated())
            {
                if (!string.IsNullOrEmpty(hangerPosition.Offset))
                {
                    // These assignments write the fields directly, so unlike the property setters
                    // they raise no change notification.
                    _offset = hangerPosition.Offset;
                }
                if (hangerPosition.Location != null)
                {
                    _location = hangerPosition.Location;
                }
                if (hangerPosition.Priority != null)
                {
                    _priority = hangerPosition.Priority;
                }
            }
        }

        /// <summary>
        /// Attempts to get the double value of a size property.
        /// </summary>
        /// <param name="propertyName">The name of the size property for which to get the value.</param>
        /// <param name="propertyValue">Receives the value of the property.</param>
        /// <returns>True if the passed property name is a valid size property with a value; otherwise, false.</returns>
        public bool TryGetSizeProperty(string propertyName, out double propertyValue)
        {
            string propertyText = null;
            // Offset is the only size property; any other name returns false with a value of 0.
            if (propertyName == _offsetElementName)
            {
                propertyText = _offset;
            }

            propertyValue = 0.0;
            string remainder;
            // The text is parsed with the invariant culture, so it must use a full stop as the
            // decimal separator whatever the user's locale is.
            return !string.IsNullOrEmpty(propertyText) && SizeHelper.TryParseSize(CultureInfo.InvariantCulture, propertyText, out propertyValue, out remainder);
        }

        /// <summary>
        /// Attempts to get the int value of an integral property.
        /// </summary>
        /// <param name="propertyName">The name of the integral property for which to get the value.</param>
        /// <param name="propertyValue">Receives the value of the property</param>
        /// <returns>True if the passed property name is a valid integral property with a value; otherwise, false.</returns>
        public bool TryGetIntProperty(string propertyName, out int propertyValue)
        {
            if (propertyName == _priorityElementName)
            {
                // When no priority is set, the out value is 0 and the method returns false.
                propertyValue = _priority ?? default(int);
                return _priority.HasValue;
            }

            propertyValue = 0;
            return false;
        }

        #endregion Public Methods

        #endregion Methods
    }
}
