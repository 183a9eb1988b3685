using System;
using System.Data.SqlTypes;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;


namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    /// <summary>
    /// Represents a report block that can be reused multiple times within the scope of multiple report patterns.
    /// </summary>
    [Serializable]
    public class ReportBlock : BaseLormeNixOwnedEntity, ILocalizableEntity, IOrderable
    {
        private const string _rootXmlTag = "ReportBlock";
        private const string _idXmlTag = "Id";
        private const string _nameXmlTag = "Name";
        private const string _descriptionXmlTag = "Description";
        private const string _imageIdXmlTag = "SharedImageId";
        private const string _blocktypeXmlTag = "BlockType";
        private const string _targetRegionXmlTag = "TargetRegion";
        private const string _requiredContextXmlTag = "RequiredDataContext";
        private const string _isUserXmlTag = "IsUserDefined";
        private const string _isActiveXmlTag = "IsActive";
        private const string _templateXmlTag = "Template";

        // ---- described by the underlying database object ----
        private string _name;
        private string _description;
        private string _template;
        private TargetRegion _targetRegion;
        private BlockLayoutType _blockType;
        private DataContextType _requiredDataContext;

        [ClientOnly]
        private int _itemOrder;

        private Guid? _sharedImageId;

        [Associate("_sharedImageId", true)]
        private SharedImage _sharedImage;


        //---------- private members ----------

        // Runtime only properties
        [NonSerialized]
        private string _uiName;
        [NonSerialized]
        private string _uiDescription;


        // ---------- constructors ----------

        /// <summary>
        /// Construct a new entity with default values.
        /// </summary>
        public ReportBlock()
        {
            _requiredDataContext = DataContextType.None;
        }
        /// <summary>
        /// Construct a new entity with a given layout
        /// </summary>
        /// <param name="id">Database identifier</param>
        /// <param name="name">User supplied name</param>
        /// <param name="description">User supplied description</param>
        /// <param name="template">The xml serialised template</param>
        /// <param name="sharedImageId">The Icon/Image to use for the block</param>
        /// <param name="targetRegion">What region can this block be used in?  I.E. Header / Footer / Anywhere</param>
        /// <param name="blockType">Description of the block</param>
        /// <param name="requiredDataContext">Identifies the data context that this block must be placed in.</param>
        /// <param name="isUserDefined">Whether the entity is user defined (not LormeNix supplied). </param>
        /// <param name="isActive">Whether this entity is active.</param>
        /// <param name="timestamp">Rowversion to help identify if table has been changed elsewhere between load and save</param>
        public ReportBlock(Guid id, string name, string description, 
                            string template, Guid? sharedImageId, TargetRegion targetRegion, BlockLayoutType blockType, 
                            DataContextType requiredDataContext, bool isUserDefined, bool isActive, SqlBinary timestamp)
            : base(id, isUserDefined, isActive)
        {
            _name = name; 
            _description = description;            
            _template = template;
            _sharedImageId = sharedImageId;
            _targetRegion = targetRegion;
            _blockType = blockType;
            _requiredDataContext = requiredDataContext;

            if (_requiredDataContext == DataContextType.Unknown)
            {
                _requiredDataContext = DataContextType.None;
            }

            this.TimeStamp = timestamp;
        }


        //---------- public properties ----------

        /// <summary>
        /// Gets or sets the name of the report block.
        /// </summary>
        /// <value>The name of the report block.</value>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(_nameXmlTag);
                }
            }
        }

        /// <summary>
        /// Gets or sets the detailed description of the element.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged(_descriptionXmlTag);
                }
            }
        }

        /// <summary>
        /// Gets or sets the template of the report block as a string - this must be deserialised before use
        /// </summary>
        public string Template
        {
            get { return _template; }
            set
            {
                if (_template != value)
                {
                    _template = value;
                    OnPropertyChanged(_templateXmlTag);
                }
            }
        }

        /// <summary>
        /// Gets or sets what region of the report this block will belong in.
        /// </summary>
        public TargetRegion TargetRegion
        {
            get { return _targetRegion; }
            set
            {
                if (_targetRegion != value)
                {
                    _targetRegion = value;
                    OnPropertyChanged(_targetRegionXmlTag);
                }
            }
        }
        /// <summary>
        /// Gets or sets the type of block layout - whether it is a spanning or non spanning block.
        /// </summary>
        public BlockLayoutType BlockType
        {
            get { return _blockType; }
            set
            {
                if (_blockType != value)
                {
                    _blockType = value;
                    OnPropertyChanged(_blocktypeXmlTag);
                }
            }
        }

        /// <summary>
        /// Gets or sets the data context that is required for this block.
        /// </summary>
        public DataContextType RequiredDataContext
        {
            get { return _requiredDataContext; }
            set
            {
                if (_requiredDataContext != value)
                {
                    _requiredDataContext = value;
                    OnPropertyChanged(_requiredContextXmlTag);
                }
            }
        }

        /// <summary>
        /// Gets or sets the shared image id.
        /// </summary>
        public Guid? SharedImageId
        {
            get { return _sharedImageId; }

            set
            {
                if (_sharedImageId != value)
                {
                    _sharedImageId = value;
                    OnPropertyChanged(_imageIdXmlTag);
                }
            }
        }

        /// <summary>
        /// Gets or sets the shared image.
        /// </summary>
        public SharedImage SharedImage
        {
            get 
            { 
                return _sharedImage; 
            }
            
            set
            {
                if (_sharedImage != value)
                {
                    _sharedImage = value;

                    if (value != null)
                    {
                        _sharedImageId = value.Id;
                    }
                    else
                    {
                        _sharedImageId = null;
                    }

                    OnPropertyChanged("SharedImage");
                }
            }
        }
        #region -------- ILocalizableEntity Implementation --------

        public Guid LocalizationId
        {
            get { return Id; }
        }

        public string UiName
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiName, _name); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiName), ref _uiName, value); }
        }

        public string UiDescription
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiDescription, _description); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiDescription), ref _uiDescription, value); }
        }

        #endregion //ILocalizableEntity Implementation


        #region -------- BaseEntity Members --------

        /// <summary>
        /// Implements a virtual property that maps to the Name property.
        /// </summary>
        public override string EntityDisplayName
        {
            get
            {
                return Name;
            }
            set
            {
                this.Name = value;
            }
        }

        /// <summary>
        /// Serialises this report block to the given xml writer.
        /// </summary>
        /// <param name="writer"></param>
        public override void SaveToXml(XmlWriter writer)
        {
            if (writer != null)
            {
                writer.WriteStartElement(_rootXmlTag);

                writer.WriteElementString(_idXmlTag, Id.ToString());
                writer.WriteElementString(_nameXmlTag, Name);
                writer.WriteElementString(_descriptionXmlTag, Description);

                XmlHelper.WriteNullableGuidElement(writer, _imageIdXmlTag, SharedImageId);

                writer.WriteElementString(_blocktypeXmlTag, BlockType.ToString());
                writer.WriteElementString(_targetRegionXmlTag, TargetRegion.ToString());
                writer.WriteElementString(_requiredContextXmlTag, RequiredDataContext.ToString());

                writer.WriteElementString(_isUserXmlTag, IsUserDefined.ToString());
                writer.WriteElementString(_isActiveXmlTag, IsActive.ToString());
                writer.WriteElementString(_templateXmlTag, Template);

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Deserialises this report block from the given xml node.
        /// </summary>
        /// <param name="node"></param>
        public override bool LoadXml(XmlNode node)
        {
            Initialise();

            if (node != null)
            {
                System.Xml.XmlElement xmlElement = node as System.Xml.XmlElement;

                if (xmlElement != null && xmlElement.LocalName == _rootXmlTag)
                {
                    Guid id = Guid.Empty;

                    for (XmlNode childNode = xmlElement.FirstChild; childNode != null; childNode = childNode.NextSibling)
                    {
                        System.Xml.XmlElement childElement = childNode as System.Xml.XmlElement;

                        if (childElement != null && !childElement.IsEmpty)
                        {
                            switch(childElement.LocalName)
                            {
                            case _idXmlTag:
                                Guid.TryParse(childElement.InnerText, out id);
                                break;

                            case _nameXmlTag:
                                _name = childElement.InnerText;
                                break;

                            case _descriptionXmlTag:
                                _description = childElement.InnerText;
                                break;
                        
                            case _imageIdXmlTag:
                                SharedImageId = new Guid(childElement.InnerText);
                                break;

                            case _templateXmlTag:
                                _template = childElement.InnerText;
                                break;

                            case _targetRegionXmlTag:
                                Enum.TryParse(childElement.InnerText, out _targetRegion);
                                break;

                            case _blocktypeXmlTag:
                                Enum.TryParse(childElement.InnerText, out _blockType);
                                break;

                            case _requiredContextXmlTag:
                                Enum.TryParse(childElement.InnerText, out _requiredDataContext);
                                break;

                            case _isUserXmlTag:
                                bool isUserDefined;
                                if (bool.TryParse(childElement.InnerText, out isUserDefined))
                                    IsUserDefined = isUserDefined;
                                break;

                            case _isActiveXmlTag:
                                bool isActive;
                                if (bool.TryParse(childElement.InnerText, out isActive))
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
            }

            return false;
        }

        #endregion //BaseEntity Members


        #region -------- private functions --------

        /// <summary>
        /// Initialises the member variables to default values
        /// </summary>
        private void Initialise()
        {
            // Initialise the underlying columns described by the ReportMgmt DB
            _name = string.Empty;
            _description = string.Empty;
            _template = string.Empty; 
            _requiredDataContext = DataContextType.None;
            
            _sharedImageId = null;
            _sharedImage = null;

            // Initialise the helper classes
            _targetRegion = TargetRegion.AnyRegion;
            _blockType = BlockLayoutType.Spanning; 
         
            IsUserDefined = true;
            IsActive = true;
        }
       
        #endregion //Private functions


        #region -------- IOrderable Implementation --------

        /// <summary>
        /// Gets or sets the index of the item in the list that this item is "endorsed by"
        /// </summary>
        public int ItemOrder
        {
            get { return _itemOrder; }
            set 
            { 
                if (_itemOrder != value)
                {
                    _itemOrder = value;
                    OnPropertyChanged("ItemOrder"); 
                }
            }
        }
        #endregion //IOrderable Implementation


    }

}
