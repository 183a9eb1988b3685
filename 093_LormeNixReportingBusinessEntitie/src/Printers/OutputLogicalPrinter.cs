#region Namespace Imports
using System;
using System.Data.SqlTypes;
using System.Xml;

using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.SystemHelper;
#endregion

namespace LormeNix.Reporting.BusinessEntities.Printers
{
    #region Class OutputLogicalPrinter

    /// <summary>
    /// Represents a printer, but where there is no physical printer installed on this machine at the moment.
    /// Users will get used to seeing a printer name such as "Site Label Printer", and the settings
    /// related to that name don't change if you browse to a machine where that printer is installed, so
    /// saving settings to instead be per machine doesn't seem like a user-friendly solution.
    /// Allows these logical printers to exist in the database without a corresponding physical printer.
    /// </summary>
    [Serializable]
    public class OutputLogicalPrinter : CacheableDataMoverEntity, ILocalizableEntity
    {
        #region Constants
        /// <summary>
        /// Element name for a LogicalPrinter in XML
        /// </summary>
        public const string LogicalPrinterTagName = "LogicalPrinter";
        #endregion

        #region Name

        /// <summary>
        /// The name of the printer.
        /// </summary>
        private string _name;

        /// <summary>
        /// The name of the printer.
        /// </summary>
        public string Name
        {
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
            get { return _name; }
        }

        #endregion

        #region Description

        /// <summary>
        /// The description of the printer.
        /// </summary>
        private string _description;

        /// <summary>
        /// The description of the printer.
        /// </summary>
        public string Description
        {
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
            get { return _description; }
        }

        #endregion

        #region BlockId

        /// <summary>
        /// Field for BlockId property
        /// </summary>
        private Guid? _blockId;

        /// <summary>
        /// Gets or sets the ID of related Block.
        /// </summary>
        public Guid? BlockId
        {
            set
            {
                // Unlike the other setters, this always raises BlockId, even when the value is
                // unchanged.
                _blockId = value;
                OnPropertyChanged("BlockId");
            }
            get { return _blockId; }
        }
        #endregion
        #region LocalizationId
        /// <summary>
        /// Gets the ID of the entity for use with localization.
        /// [I've used the entity ID for the localization ID rather than the block GUID in case the block is deleted (to clarify for later if shared blocks are re-added)
        /// and another instance used].
        /// </summary>
        public Guid LocalizationId { get { return Id; } }
        #endregion

        #region UiName
        /// <summary>
        /// The previously loaded localized Name (or null if not loaded).
        /// </summary>
        [NonSerialized]
        private string _uiName;

        /// <summary>
        /// Gets the localized ME name of the entity.
        /// </summary>
        public string UiName { get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiName, _name); } set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiName), ref _uiName, value); } }
        #endregion

        #region UiDescription
        /// <summary>
        /// The previously loaded localized Description (or null if not loaded).
        /// </summary>
        [NonSerialized]
        private string _uiDescription;

        /// <summary>
        /// Gets the localized ME message of the entity.
        /// </summary>
        public string UiDescription { get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiDescription, _description); } set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiDescription), ref _uiDescription, value); } }
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor creates a default printer.
        /// </summary>
        public OutputLogicalPrinter()
        {
            // Starts with empty strings rather than null, so exports never write null names.
            Initialise();
        }

        /// <summary>
        /// Used by ORM to create data bound objects.
        /// </summary>
        /// <param name="id">the GUID id of the printer.</param>
        /// <param name="name">the text name of the printer.</param>
        /// <param name="description">the description of the printer</param>
        /// <param name="blockId">The block assigned to the output printer.</param>
        /// <param name="timestamp">The value used for optimistic concurrency</param>
        public OutputLogicalPrinter(Guid id, string name, string description, Guid? blockId, SqlBinary timestamp)
            : base(id)
        {
            // Direct field assignment keeps ORM construction free of change notifications.
            _name = name;
            _description = description;
            _blockId = blockId;
            TimeStamp = timestamp;
        }

        #endregion

        /// <summary>
        /// Gets or sets the human-readable display name of the entity.  This is only used for export to XML.
        /// We append this value to the XML element as a reference and to preserve the XML ordering/hierarchy should it change.
        /// </summary>
        public override string EntityDisplayName { get { return Name; } set { Name = value; } }

        #region Serialisation

        /// <summary>
        /// Saves the printer to an xml element
        /// </summary>
        /// <param name="writer">Xml writer to save to</param>
        public override void SaveToXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(LogicalPrinterTagName);
            // Written as plain Guid text and read back with Guid.TryParse.
            writer.WriteElementString("Id", Id.ToString());
            writer.WriteElementString("Name", Name);
            writer.WriteElementString("Description", Description);
            // A null BlockId writes an empty element, which the loader skips.
            writer.WriteElementString("BlockId", BlockId.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Loads the printer from an xml element
        /// </summary>
        /// <param name="node">Node containing the printer to be loaded</param>
        /// <returns>True if an id was loaded</returns>
        public override bool LoadXml(System.Xml.XmlNode node)
        {
            // Clears the previous values first, so elements absent from the XML fall back to
            // defaults.
            Initialise();
            if (node != null)
            {
                System.Xml.XmlElement element = node as System.Xml.XmlElement;
                if ((element != null) && (element.LocalName == LogicalPrinterTagName))
                {
                    var pi = Guid.Empty;
                    for (System.Xml.XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
                    {
                        System.Xml.XmlElement childElement = child as System.Xml.XmlElement;
                        if ((childElement != null) && (!childElement.IsEmpty))
                        {
                            switch (childElement.LocalName)
                            {
                                case "Id":
                                    Guid.TryParse(childElement.InnerText, out pi);
                                    break;
                                case "Name":
                                    _name = childElement.InnerText;
                                    break;
                                case "Description":
                                    _description = childElement.InnerText;
                                    break;
                                case "BlockId":
                                    Guid blockId;
                                    // A malformed BlockId is ignored rather than throwing, unlike
                                    // the image classes.
                                    if (Guid.TryParse(childElement.InnerText, out blockId))
                                        _blockId = blockId;
                                    break;
                            }
                        }
                    }
                    // Only a parsed, non-empty Id makes the load count as successful.
                    if (pi != Guid.Empty)
                    {
                        _id = pi;
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Initialises a printer instance
        /// </summary>
        private void Initialise()
        {
            // Only these fields reset here; the base state is kept.
            _name = string.Empty;
            _description = string.Empty;
            _blockId = null;
        }
    }
    #endregion
}
