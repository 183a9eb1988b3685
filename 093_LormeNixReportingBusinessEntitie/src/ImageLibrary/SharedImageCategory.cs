using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.ImageLibrary
{
    /// <summary>
    /// Stores data about a category in the Shared Image library.
    /// </summary>
    [Serializable]
    public class SharedImageCategory : BaseLormeNixOwnedEntity, ILocalizableEntity
    {
        #region Name
        /// <summary>
        /// Field for Name property
        /// </summary>
        private string _name;

        /// <summary>
        /// Gets or sets the name of the category.
        /// </summary>
        public string Name
        {
            set
            {
                // Reference and value equality on strings; raising only on change avoids false
                // dirty marks.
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
        /// Field for Description property
        /// </summary>
        private string _description;

        /// <summary>
        /// Gets or sets the description of the category.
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

        #region ParentId
        /// <summary>
        /// Field for ParentId property
        /// </summary>
        private Guid _parentId;

        /// <summary>
        /// Gets or sets the ID of its category
        /// </summary>
        public Guid ParentId
        {
            set
            {
                if (_parentId != value)
                {
                    _parentId = value;
                    OnPropertyChanged("ParentId");
                }
            }
            get { return _parentId; }
        }
        #endregion

        #region ParentCategory
        /// <summary>
        /// Field for ParentCategory property
        /// </summary>
        [Associate("_parentId", true)]
        private SharedImageCategory _parentCategory;

        /// <summary>
        /// Gets or sets the category
        /// </summary>
        [Parent]
        public SharedImageCategory ParentCategory
        {
            set
            {
                // The parent id follows the reference; clearing the parent resets the id to
                // Guid.Empty, making this a root category.
                if (_parentCategory != value)
                {
                    _parentCategory = value;
                    if (_parentCategory != null)
                        _parentId = value.Id;
                    else
                        _parentId = Guid.Empty;
                    OnPropertyChanged("ParentCategory");
                }
            }
            get { return _parentCategory; }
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
                if (_blockId != value)
                {
                    _blockId = value;
                    OnPropertyChanged("BlockId");
                }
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
        /// Default constructor creates a default category.
        /// </summary>
        public SharedImageCategory()
        {
            // Leaves the parent empty, so a default category is a root.
            Initialise();
        }

        /// <summary>
        /// Constructor taking the connector parent category.
        /// </summary>
        /// <param name="parentCategory">The parent connector category.</param>
        public SharedImageCategory(SharedImageCategory parentCategory)
        {
            if (parentCategory == null)
                throw new ArgumentNullException("parentCategory");

            // Initialise is not called here, so the base constructor's flags are kept as they are.
            _name = string.Empty;
            _description = string.Empty;
            _parentId = parentCategory.Id;
            _parentCategory = parentCategory;
        }

        /// <summary>
        /// Used by ORM to create data bound objects.
        /// </summary>
        /// <param name="id">the GUID id of the category.</param>
        /// <param name="name">the text name of the category.</param>
        /// <param name="description">the description of the category</param>
        /// <param name="parentId">the Parent Id of the category</param>
        /// <param name="blockId">The block assigned to the category.</param>
        /// <param name="timestamp">The value used for optimistic concurrency</param>
        /// <param name="isUserDefined">True if the entity is allocated by the client, false if the entity is defined by LormeNix</param>
        /// <param name="isActive">True if the entity can be used in the client, false if it is hidden from users</param>
        public SharedImageCategory(Guid id, string name, string description, Guid parentId, Guid? blockId,
            SqlBinary timestamp, bool isUserDefined, bool isActive) : base(id, isUserDefined, isActive)
        {
            _name = name;
            _description = description;
            _parentId = parentId;
            _blockId = blockId;
            // Sets the timestamp loaded from the database so later saves can check for concurrent
            // edits.
            TimeStamp = timestamp;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the human-readable display name of the entity.  This is only used for export to XML.
        /// We append this value to the XML element as a reference and to preserve the XML ordering/hierarchy should it change.
        /// </summary>
        public override string EntityDisplayName { get { return Name; } set { Name = value; } }
        #endregion

        #region Serialisation
        /// <summary>
        /// Saves the business entity to xml element
        /// </summary>
        /// <param name="writer">Xml element to save to</param>
        public override void SaveToXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("SharedImageCategory");
            XmlHelper.WriteGuidElement(writer, "Id", Id);
            writer.WriteElementString("Name", Name);
            writer.WriteElementString("Description", Description);
            // The Guid ToString form is what new Guid(...) parses on load.
            writer.WriteElementString("ParentId", ParentId.ToString());
            // A null BlockId writes an empty element, which the loader skips and leaves as null.
            writer.WriteElementString("BlockId", BlockId.ToString());
            writer.WriteElementString("IsUserDefined", IsUserDefined.ToString());
            writer.WriteElementString("IsActive", IsActive.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Loads the business entity from xml element
        /// </summary>
        /// <param name="node">Object containing the business entity to be loaded</param>
        public override bool LoadXml(System.Xml.XmlNode node)
        {
            // Uses the setters for the flags, so a reload can raise change notifications before
            // parsing.
            Initialise();
            if (node != null)
            {
                System.Xml.XmlElement element = node as System.Xml.XmlElement;
                if ((element != null) && (element.LocalName == "SharedImageCategory"))
                {
                    Guid gc = Guid.Empty;
                    for (System.Xml.XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
                    {
                        System.Xml.XmlElement childElement = child as System.Xml.XmlElement;
                        if ((childElement != null) && (!childElement.IsEmpty))
                        {
                            switch (childElement.LocalName)
                            {
                                case "Id":
                                    // A bad Id leaves Guid.Empty and the load returns false.
                                    Guid.TryParse(childElement.InnerText, out gc);
                                    break;
                                case "Name":
                                    _name = childElement.InnerText;
                                    break;
                                case "Description":
                                    _description = childElement.InnerText;
                                    break;
                                case "ParentId":
                                    // Throws on malformed text instead of keeping the default.
                                    _parentId = new Guid(childElement.InnerText);
                                    break;
                                case "BlockId":
                                    _blockId = new Guid(childElement.InnerText);
                                    break;
                                case "IsUserDefined":
                                    bool isUserDefined;
                                    if (bool.TryParse(childElement.InnerText, out isUserDefined))
                                        IsUserDefined = isUserDefined;
                                    break;
                                case "IsActive":
                                    bool isActive;
                                    if (bool.TryParse(childElement.InnerText, out isActive))
                                        IsActive = isActive;
                                    break;
                            }
                        }
                    }
                    if (gc != Guid.Empty)
                    {
                        // Assigns the id directly, bypassing any notification.
                        _id = gc;
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Initialises a category instance
        /// </summary>
        private void Initialise()
        {
            _name = string.Empty;
            _description = string.Empty;
            _parentId = Guid.Empty;
            _blockId = null;
            IsUserDefined = true;
            IsActive = true;
        }
    }
}
