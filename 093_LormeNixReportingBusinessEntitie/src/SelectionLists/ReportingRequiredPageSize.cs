using System;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Printing;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Common.Localization;

namespace LormeNix.Reporting.BusinessEntities.SelectionLists
{
    /// <summary>
    /// Represents a Reporting Required Page Size entity.
    /// </summary>
    [Serializable]
    public class ReportingRequiredPageSize : BaseLormeNixOwnedListEntity, ILocalizableEntity
    {
        #region Member Variables

        private PageMediaSizeName? _mediaSize;
        private float? _width;
        private float? _height;

        /// <summary>
        /// The localized texts are not serialized, so after deserialization they are unset until
        /// assigned again.
        /// </summary>
        [NonSerialized]
        private string _uiName;
        [NonSerialized]
        private string _uiDescription;

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingRequiredPageSize"/> class.
        /// Default state: IsUserDefined = True, IsActive = True 
        /// </summary>
        public ReportingRequiredPageSize()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingRequiredPageSize"/> class.
        /// </summary>
        /// <param name="id">Entity Id.</param>
        /// <param name="displayNameKey">Resource key for Entity Display Name.</param>
        /// <param name="description">Entity Description.</param>
        /// <param name="mediaSize">Definition of Page Size.</param>
        /// <param name="width">Width of Page.</param>
        /// <param name="height">Height of Page.</param>
        /// <param name="timestamp">Entity time stamp.</param>
        /// <param name="isUserDefined">Entity User Defined Flag.</param>
        /// <param name="isActive">Entity Active Flag.</param>
        public ReportingRequiredPageSize(Guid id, string displayNameKey, string description, int? mediaSize, float? width, float? height, SqlBinary timestamp, bool isUserDefined, bool isActive)
            : base(id, displayNameKey, description, timestamp, isUserDefined, isActive)
        {
            // The integer is cast to the enum without a range check, so any value is accepted. A
            // null argument keeps MediaSize unset.
            this._mediaSize = mediaSize == null ? (PageMediaSizeName?)null : (PageMediaSizeName)mediaSize;
            this._width = width;
            this._height = height;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets Media size.
        /// </summary>
        /// <value>Media Size.</value>
        [SuppressMessage("Microsoft.Design", "CA1720", Justification = "Demand of iRising Interface")]
        public PageMediaSizeName? MediaSize
        {
            // There is no setter. MediaSize changes only through the constructor or LoadXml.
            get { return _mediaSize; }
        }

        /// <summary>
        /// Gets or sets Width of Page.
        /// </summary>
        /// <value>Width of Page.</value>
        public float? Width
        {
            get { return _width; }

            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged(nameof(Width));
                }
            }
        }

        /// <summary>
        /// Gets or sets Height of Page.
        /// </summary>
        /// <value>Height of Page.</value>
        public float? Height
        {
            get { return _height; }

            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged(nameof(Height));
                }
            }
        }

        /// <summary>
        /// Gets the localization id.
        /// </summary>
        public Guid LocalizationId
        {
            get { return Id; }
        }

        /// <summary>
        /// Gets the localized name.
        /// </summary>
        public string UiName
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiName, DisplayName); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiName), ref _uiName, value); }
        }

        /// <summary>
        /// Gets the localized description.
        /// </summary>
        public string UiDescription
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiDescription, Description); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiDescription), ref _uiDescription, value); }
        }

        #endregion

        #region Methods

        #region Methods for DataMoverIntegration

        /// <summary>
        /// Overridden method for saving a XML.
        /// </summary>
        /// <param name="writer">Xml writer.</param>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement(nameof(ReportingRequiredPageSize));
            writer.WriteElementString(nameof(this.Id), this.Id.ToString());
            writer.WriteElementString(nameof(DisplayNameKey), this.DisplayNameKey);
            writer.WriteElementString(nameof(DescriptionKey), this.DescriptionKey);
            // A null Height or Width is written as an empty string. Values use the invariant
            // culture.
            writer.WriteElementString(nameof(Height), this.Height?.ToString(CultureInfo.InvariantCulture) ?? string.Empty);

            // MediaSize is written by enum name, and only when it has a value. Without it, loading
            // leaves MediaSize null.
            if (this.MediaSize != null)
            {
                writer.WriteElementString(nameof(MediaSize), Enum.GetName(typeof(PageMediaSizeName), this.MediaSize.Value));
            }

            writer.WriteElementString(nameof(Width), this.Width?.ToString(CultureInfo.InvariantCulture) ?? string.Empty);
            writer.WriteElementString(nameof(IsUserDefined), this.IsUserDefined.ToString());
            writer.WriteElementString(nameof(IsActive), this.IsActive.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Asks this instance to retrieve its unique identifier from the given XML node.
        /// </summary>
        /// <param name="node">The XML node to read from.</param>
        /// <returns>True if the entity was read.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1739", Justification = "Demand of iRising Interface")]
        public override bool LoadXml(XmlNode node)
        {
            // Media size, width and height return to null before loading, so absent elements give
            // null, not earlier values.
            this.Initialise();

            if (node != null)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.LocalName == nameof(ReportingRequiredPageSize))
                {
                    Guid entityId = Guid.Empty;

                    // Children are matched by name, so the order in which SaveToXml writes them
                    // does not matter here.
                    for (XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
                    {
                        XmlElement childElement = child as XmlElement;
                        if (childElement != null && !childElement.IsEmpty)
                        {
                            switch (childElement.LocalName)
                            {
                                case nameof(this.Id):
                                    Guid.TryParse(childElement.InnerText, out entityId);
                                    break;
                                case nameof(DisplayNameKey):
                                    DisplayNameKey = childElement.InnerText;
                                    break;
                                case nameof(DescriptionKey):
                                    DescriptionKey = childElement.InnerText;
                                    break;
                                case nameof(MediaSize):
                                    // Enum.TryParse accepts the name written by SaveToXml as well
                                    // as a numeric string. Text that fails leaves MediaSize null.
                                    if (Enum.TryParse(childElement.InnerText, out PageMediaSizeName pageMediaSizeName))
                                    {
                                        _mediaSize = pageMediaSizeName;
                                    }

                                    break;
                                case nameof(Height):
                                    // Text that is not a valid float leaves the dimension null.
                                    if (float.TryParse(childElement.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out var height)
                                        || float.TryParse(childElement.InnerText, out height))
                                    {
                                        _height = height;
                                    }

                                    break;
                                case nameof(Width):
                                    if (float.TryParse(childElement.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out var width)
                                        || float.TryParse(childElement.InnerText, out width))
                                    {
                                        _width = width;
                                    }

                                    break;
                                case nameof(IsUserDefined):
                                    if (bool.TryParse(childElement.InnerText, out var isUserDefined))
                                    {
                                        IsUserDefined = isUserDefined;
                                    }

                                    break;
                                case nameof(IsActive):
                                    if (bool.TryParse(childElement.InnerText, out var isActive))
                                    {
                                        IsActive = isActive;
                                    }

                                    break;
                            }
                        }
                    }

                    // Without a valid Id the method returns false and _id stays unchanged. The
                    // other fields have still been reset and loaded by then.
                    if (entityId != Guid.Empty)
                    {
                        _id = entityId;
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region Methods for ParseFromResource

        /// <summary>
        /// Initialise state.
        /// </summary>
        private void Initialise()
        {
            // Initialise the instance variables.
            DisplayNameKey = string.Empty;
            DescriptionKey = string.Empty;

            _mediaSize = null;
            _width = null;
            _height = null;

            IsUserDefined = true;
            IsActive = true;
        }
        #endregion
        #endregion
    }
}
