using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    /// <summary>
    /// Defines an aggregating context for the report blocks themselves.
    /// </summary>
    [Serializable]
    public class ReportBlockCategory : BaseLormeNixOwnedEntity, ILocalizableEntity
    {
        private string _name;
        private string _description;
        private int _sequence;           // The sequence that the item is to be displayed in

        private Guid? _sharedImageId;

        [Associate("_sharedImageId", true)]
        private SharedImage _sharedImage;

        [AssociateChildren("ReportMgmt", "ReportBlockCategoryReportBlocks", "ReportBlockCategoriesId", "ReportBlocksId", OrderFieldName = "Sequence")]
        private EntityCollection<ReportBlock> _reportBlocks;

        // Runtime only properties
         [NonSerialized]
        private string _uiName;
        [NonSerialized]
        private string _uiDescription;

        private static readonly Guid _importedBlocksCategoryImageId = new Guid("{B4F0FCE9-9FA0-4744-9632-21BC5BC2EE23}");

        //---------- constructors ----------

        /// <summary>
        /// Create a new report block category with default values
        /// </summary>
        public ReportBlockCategory()
        {
            _reportBlocks = new EntityCollection<ReportBlock>();
        }

        /// <summary>
        /// Create a report block category with populated values.
        /// </summary>
        /// <param name="id">The database row id.</param>
        /// <param name="name">The descriptive name.</param>
        /// <param name="description">Descriptive text about the report block category.</param>
        /// <param name="sharedImageId">The database id of the Icon/Image that is to be used for this entity.</param>
        /// <param name="sequence">How position in sequence of categories.</param>
        /// <param name="isUserDefined">Whether the entity is user defined (not LormeNix supplied).</param>
        /// <param name="isActive">Whether this entity is active.</param>
        /// <param name="timestamp">Timestamp value - used for concurrency checking in the backend</param>
        public ReportBlockCategory(Guid id, string name, string description, Guid? sharedImageId,
                                   int sequence, bool isUserDefined, bool isActive, SqlBinary timestamp)
            : base(id, isUserDefined, isActive)
        {
			_reportBlocks = new EntityCollection<ReportBlock>();

            _name = name;
            _description = description;
            _sequence = sequence;
            _sharedImageId = sharedImageId;
         
            this.TimeStamp = timestamp;
        }



        #region -------- Properties --------

        /// <summary>
        /// Gets or sets the name of the report block category
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of the report block category
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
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
                    OnPropertyChanged("SharedImageId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the shared image.
        /// </summary>
        public SharedImage SharedImage
        {
            get { return _sharedImage; }

            set
            {
                if (_sharedImage != value)
                {
                    _sharedImage = value;

                    if (value != null && value.Id != _importedBlocksCategoryImageId)    // NOTE!  This is the default icon - we actually want to save such that the default icon is "NULL"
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

     
        /// <summary>
        /// Gets or sets the position of this category within the collection.  This in turn 
        /// designates its position in a report.
        /// </summary>
        public int Sequence
        {
            get { return _sequence; }
            set
            {
                if (_sequence != value)
                {
                    _sequence = value;
                    OnPropertyChanged("Sequence");
                }
            }
        }
 

        /// <summary>
        /// Gets the list of report blocks for the category
        /// </summary>
        public EntityCollection<ReportBlock> ReportBlocks
        {
            get { return _reportBlocks; }
        }

        #endregion //Properties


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
        /// Serialises this report block category to the given xml writer.
        /// </summary>
        /// <param name="writer"></param>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("ReportBlockCategory");

            writer.WriteElementString("Id", Id.ToString());
            writer.WriteElementString("Name", Name);
            writer.WriteElementString("Description", Description);
            
            XmlHelper.WriteNullableGuidElement(writer, "SharedImageId", SharedImageId);

            writer.WriteElementString("Sequence", Sequence.ToString());
            
            writer.WriteElementString("IsUserDefined", IsUserDefined.ToString());
            writer.WriteElementString("IsActive", IsActive.ToString());

            writer.WriteEndElement();
        }

        /// <summary>
        /// Deserialises this report block category from the given xml node.
        /// </summary>
        /// <param name="node"></param>
        public override bool LoadXml(XmlNode node)
        {
            Initialise();

            if (node != null)
            {
                System.Xml.XmlElement xmlElement = node as System.Xml.XmlElement;

                if (xmlElement != null && xmlElement.LocalName == "ReportBlockCategory")
                {
                    Guid id = Guid.Empty;

                    for (XmlNode childNode = xmlElement.FirstChild; childNode != null; childNode = childNode.NextSibling)
                    {
                        System.Xml.XmlElement childElement = childNode as System.Xml.XmlElement;
                        if (childElement != null && !childElement.IsEmpty)
                        {
                            switch (childElement.LocalName)
                            {
                                case "Id":
                                    Guid.TryParse(childElement.InnerText, out id);
                                    break;

                                case "Name":
                                    _name = childElement.InnerText;
                                    break;

                                case "Description":
                                    _description = childElement.InnerText;
                                    break;

                                case "SharedImageId":
                                    SharedImageId = new Guid(childElement.InnerText);
                                    break;

                                case "Sequence":
                                    int.TryParse(childElement.InnerText, out _sequence);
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

                    if (id != Guid.Empty)
                    {
                        _id = id;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns all of the ids of the report blocks within this collection.
        /// </summary>
        public override IList<Guid> GetSortedRelationIds()
        {
            List<Guid> relations = new List<Guid>();
            if (_reportBlocks != null && _reportBlocks.Count > 0)
            {
                foreach (ReportBlock reportBlock in _reportBlocks) 
				{
					relations.Add(reportBlock.Id);
				}
            }

            return relations;
        }

        /// <summary>
        /// Sets the target blocks that this entity is to maintain.
        /// </summary>
        public override void LoadRelations(IList<IDataMoverIntegration> relations)
        {
            _reportBlocks.Clear();

            if (relations != null)
            {
                foreach (IDataMoverIntegration child in relations)
                {
                    ReportBlock entity = child as ReportBlock;
                    if (entity != null)
                    {
                        _reportBlocks.Add(entity);
                    }
                }
            }
        }

		/// <summary>
		/// Get the changed entities for all the children (including grandchildren) of this specific BaseEntity instance.
		/// </summary>
		/// <param name="context">The changed entity context.</param>
		/// <param name="other">The serverside instance of the entity.</param>
		/// <returns>List of changed entities.</returns>

		protected override Foundation.Utilities.Collections.LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
		{
			var result = base.GetChangesFromChildren(context, other);

			// If nothing is returned and the parent is deleted then must consider this as deleted.
			if (context.ParentStatus == ChangedStatus.Removed && result == null)
			{
				return new Foundation.Utilities.Collections.LinkedCollection<ChangedEntity>();
			}

			return result;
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
            _sequence = 0;
            _sharedImageId = null;
            _sharedImage = null;

            IsUserDefined = true;
            IsActive = true;
        }
        #endregion //Private functions
    }
}
