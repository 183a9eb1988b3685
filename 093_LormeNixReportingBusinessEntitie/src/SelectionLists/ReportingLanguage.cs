using System;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.SelectionLists
{
    /// <summary>
    /// Represents a selectable Reporting Language entity.
    /// </summary>
    [Serializable]
    public class ReportingLanguage : BaseLormeNixOwnedListEntity
    {
        #region Member Variables

        private string _locale;

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingLanguage"/> class.
        /// Default state: IsUserDefined = True, IsActive = True 
        /// </summary>
        public ReportingLanguage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingLanguage"/> class.
        /// </summary>
        /// <param name="id">Entity Id.</param>
        /// <param name="displayNameKey">Resource key for Entity Display Name.</param>
        /// <param name="description">Entity Description.</param>
        /// <param name="locale">Defines the locale. For example: "en-US" or "fr-CA" or "de".</param>
        /// <param name="timestamp">Entity time stamp.</param>
        /// <param name="isUserDefined">Entity User Defined Flag.</param>
        /// <param name="isActive">Entity Active Flag.</param>
        public ReportingLanguage(Guid id, string displayNameKey, string description, string locale, SqlBinary timestamp, bool isUserDefined, bool isActive)
            : base(id, displayNameKey, description, timestamp, isUserDefined, isActive)
        {
            // The description argument reaches the base class as a description resource key.
            _locale = locale;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets Locale. This value is used to store locale for language. 
        /// </summary>
        /// <value>Locale.</value>
        public string Locale
        {
            get { return _locale; }

            set
            {
                if (_locale != value)
                {
                    _locale = value;
                    OnPropertyChanged(nameof(Locale));
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to save Language to XML.
        /// </summary>
        /// <param name="writer">XML Writer to which Language will be saved.</param>
        public override void SaveToXml(XmlWriter writer)
        {
            // Element names come from nameof and must match the case labels in LoadXml. Renaming a
            // property changes the XML format, and previously written files no longer load that
            // field.
            writer.WriteStartElement(nameof(ReportingLanguage));
            writer.WriteElementString(nameof(this.Id), this.Id.ToString());
            writer.WriteElementString(nameof(DisplayNameKey), this.DisplayNameKey);
            writer.WriteElementString(nameof(DescriptionKey), this.DescriptionKey);
            writer.WriteElementString(nameof(Locale), _locale);
            // bool.ToString writes "True" or "False", which bool.TryParse accepts when loading.
            writer.WriteElementString(nameof(IsUserDefined), this.IsUserDefined.ToString());
            writer.WriteElementString(nameof(IsActive), this.IsActive.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Asks this instance to retrieve its unique identifier from the given XML node.
        /// </summary>
        /// <param name="node">The XML node to load from.</param>
        /// <returns>True if the origin id, as read from the required properties, is found.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1739", Justification = "Demand of iRising Interface")]
        public override bool LoadXml(XmlNode node)
        {            
            // Every load starts from defaults, so fields missing from the XML do not keep values
            // from an earlier load. Id is not reset here.
            this.Initialise();
            if (node != null)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.LocalName == nameof(ReportingLanguage))
                {
                    Guid entityId = Guid.Empty;

                    for (XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
                    {
                        XmlElement childElement = child as XmlElement;
                        // Only the short empty form, such as <Locale/>, has IsEmpty set. Such
                        // elements are skipped and keep their defaults. Unknown element names are
                        // ignored, and if a name repeats, the last one wins.
                        if (childElement != null && !childElement.IsEmpty)
                        {
                            switch (childElement.LocalName)
                            {
                                case nameof(this.Id):
                                    // On failure TryParse leaves entityId as Guid.Empty, and the
                                    // method then returns false.
                                    Guid.TryParse(childElement.InnerText, out entityId);
                                    break;
                                case nameof(DisplayNameKey):
                                    DisplayNameKey = childElement.InnerText;
                                    break;
                                case nameof(DescriptionKey):
                                    DescriptionKey = childElement.InnerText;
                                    break;
                                case nameof(Locale):
                                    // Assigned to the field, so loading raises no PropertyChanged
                                    // for Locale, unlike the other fields.
                                    _locale = childElement.InnerText;
                                    break;
                                case nameof(IsUserDefined):
                                    // Text that is not a valid boolean leaves the default of true.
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

        /// <summary>
        /// Initialise state.
        /// </summary>
        private void Initialise()
        {
            // Initialise the instance variables.
            DisplayNameKey = string.Empty;
            DescriptionKey = string.Empty;
            // These go through the property setters, so resetting raises PropertyChanged for every
            // value that actually changes.
            Locale = string.Empty;
            IsUserDefined = true;
            IsActive = true;
        }
        #endregion

    }
}
