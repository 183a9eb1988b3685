/*
 * Holds a named, ordered category of report definitions as an entity that raises change
 * notifications, with an optional shared image, an optional block id and a localizable UI name and
 * description. Its links to report definitions live in one EntityCollection. The read-only view,
 * the selectable filter, the sort methods and LoadRelations all work on that same collection.
 * SaveToXml writes the scalar fields as child elements, and LoadXml reads them back after
 * resetting the object through Initialise. Relations are not written to XML: GetSortedRelationIds
 * and LoadRelations pass them as report definition ids and objects instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    [Serializable]
    public partial class ReportDefinitionCategory : BaseLormeNixOwnedEntity, ILocalizableEntity
    {
        private string _name;
        private string _description;
        private Guid? _sharedImageId;
        /// <summary>
        /// Binds this object field to _sharedImageId through AssociateAttribute; the SharedImage
        /// setter keeps the two in step.
        /// </summary>
        [LormeNix.Infrastructure.Entity.AssociateAttribute("_sharedImageId", true)]
        private SharedImage _sharedImage;
        private int _sequence;
        private EntityCollection<ReportDefinitionCategoryRelation> _reportDefinitionCategoryRelations;
        /// <summary>
        /// A cached read-only wrapper, built on the first read of
        /// ReportDefinitionCategoryRelations; it is not serialized with the entity.
        /// </summary>
        [NonSerialized, ClientOnlyAttribute]
        private ReadOnlyCollection<ReportDefinitionCategoryRelation> _readOnlyReportCategoryRelations;
        private Guid? _blockId;
        /// <summary>
        /// The localized UI texts live only in memory and are not serialized with the entity.
        /// </summary>
        [NonSerialized]
        private string _uiName;
        [NonSerialized]
        private string _uiDescription;

        #region properties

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

        public Guid? SharedImageId
        {
            get { return _sharedImageId; }

            // Setting the id alone leaves any assigned SharedImage object as it is, so that object
            // can then carry a different id.
            set
            {
                if (_sharedImageId != value)
                {
                    _sharedImageId = value;
                    OnPropertyChanged("SharedImageId");
                }
            }
        }

        public SharedImage SharedImage
        {
            get
            {
                return _sharedImage;
            }

            // Assigning an image copies its Id into _sharedImageId, and assigning null clears the
            // id; only the SharedImage change is raised, not SharedImageId.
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

        public int Sequence
        {
            get
            {
                return _sequence;
            }

            set
            {
                if (_sequence != value)
                {
                    _sequence = value;
                    OnPropertyChanged("Sequence");
                }
            }
        }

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
        /// Exposes the relations through a read-only view that CollectionHelper creates once and
        /// caches in _readOnlyReportCategoryRelations; edits go through
        /// GetEditableReportDefinitionCategoryRelations.
        /// </summary>
        public IReadOnlyList<ReportDefinitionCategoryRelation> ReportDefinitionCategoryRelations
        {
            get { return CollectionHelper.LazyCreateReadOnlyCollection(_reportDefinitionCategoryRelations, ref _readOnlyReportCategoryRelations); }
        }

        /// <summary>
        /// Returns active relation, where the related ReportDefinition is allowed and active.
        /// </summary>
        public IReadOnlyList<ReportDefinitionCategoryRelation> SelectableReportCategoryRelations
        {
            // Builds a new filtered snapshot on every read, in the current order of the relations,
            // so a list already returned does not follow later changes. Each relation must have
            // its ReportDefinition object set, because it is dereferenced here.
            get
            {
                var availableRelations = new EntityCollection<ReportDefinitionCategoryRelation>();

                foreach (ReportDefinitionCategoryRelation relation in _reportDefinitionCategoryRelations)
                {
                    if (relation.ReportDefinition.IsAllowed && relation.ReportDefinition.IsActive)
                    {
                        availableRelations.Add(relation);
                    }
                }

                return new ReadOnlyObservableCollection<ReportDefinitionCategoryRelation>(availableRelations);
            }
        }

        public Guid LocalizationId
        {
            // Localization entries are keyed by the entity's own Id.
            get { return Id; }
        }

        public string UiName
        {
            // Both UI texts pass the in-memory localization together with the stored name or
            // description to LocalizableEntityHelper, which picks the value shown.
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiName, _name); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiName), ref _uiName, value); }
        }

        public string UiDescription
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiDescription, _description); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiDescription), ref _uiDescription, value); }
        }

        #endregion

        #region construction

        public ReportDefinitionCategory()
        {
            // Both constructors create the relation collection, and most members use it without a
            // null check.
            _reportDefinitionCategoryRelations = new EntityCollection<ReportDefinitionCategoryRelation>();
        }

        /// <summary>
        /// Rebuilds a stored category. Fields are set directly, so no change notifications are
        /// raised, and the relations start empty.
        /// </summary>
        public ReportDefinitionCategory(Guid id, string name, string description, Guid? sharedImageId, int sequence, Guid? blockId, SqlBinary timestamp, bool isUserDefined, bool isActive) : base(id, isUserDefined, isActive)
        {
            _reportDefinitionCategoryRelations = new EntityCollection<ReportDefinitionCategoryRelation>();
            _name = name;
            _description = description;
            _sharedImageId = sharedImageId;
            _sequence = sequence;
            _blockId = blockId;
            TimeStamp = timestamp;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns the live collection itself, so changes made through it are what the sorting,
        /// filtering and relation methods see.
        /// </summary>
        public EntityCollection<ReportDefinitionCategoryRelation> GetEditableReportDefinitionCategoryRelations()
        {
            return _reportDefinitionCategoryRelations;
        }

        #endregion

        /// <summary>
        /// The display name is Name itself, so setting it goes through the Name setter and raises
        /// that property's change notification.
        /// </summary>
        public override string EntityDisplayName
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

        #region public methods

        /// <summary>
        /// Writes exactly the fields LoadXml reads, under the same element names. A null
        /// SharedImageId or BlockId turns into empty text and so an empty element, which LoadXml
        /// skips, leaving that id null.
        /// </summary>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("ReportDefinitionCategory");
            writer.WriteElementString("Id", Id.ToString());
            writer.WriteElementString("Name", Name);
            writer.WriteElementString("Description", Description);
            writer.WriteElementString("SharedImageId", SharedImageId.ToString());
            writer.WriteElementString("BlockId", BlockId.ToString());
            writer.WriteElementString("Sequence", Sequence.ToString());
            writer.WriteElementString("IsUserDefined", IsUserDefined.ToString());
            writer.WriteElementString("IsActive", IsActive.ToString());
            writer.WriteEndElement();
        }

        public override bool LoadXml(XmlNode node)
        {
            // Resets the scalar fields first so that absent elements don't keep earlier values;
            // this also runs when the node is rejected, though _id is left unchanged.
            Initialise();

            if (node != null)
            {
                XmlElement rootElement = node as XmlElement;

                if (rootElement != null && rootElement.LocalName == "ReportDefinitionCategory")
                {
                    Guid id = Guid.Empty;

                    XmlNode childNode = rootElement.FirstChild;
                    while (childNode != null)
                    {
                        XmlElement element = childNode as XmlElement;
                        if (element != null)
                        {
                            // Empty elements are skipped, so the field keeps its Initialise
                            // default.
                            if (!element.IsEmpty)
                            {
                                switch (element.LocalName)
                                {
                                    case "Id":
                                        // A malformed Id leaves id as Guid.Empty, which makes the
                                        // load fail below.
                                        Guid.TryParse(element.InnerText, out id);
                                        break;
                                    case "Name":
                                        _name = element.InnerText;
                                        break;
                                    case "Description":
                                        _description = element.InnerText;
                                        break;
                                    case "SharedImageId":
                                        // Unlike Id, this uses the Guid constructor, so text that
                                        // isn't a GUID throws a FormatException out of LoadXml
                                        // instead of being ignored.
                                        _sharedImageId = new Guid(element.InnerText);
                                        break;
                                    case "BlockId":
                                        _blockId = new Guid(element.InnerText);
                                        break;
                                    case "Sequence":
                                        int v;
                                        // Text that can't be parsed as a number or flag is
                                        // ignored, and the Initialise default stays.
                                        if (int.TryParse(element.InnerText, out v))
                                        {
                                            _sequence = v;
                                        }
                                        break;
                                    case "IsUserDefined":
                                        bool t;
                                        if (bool.TryParse(element.InnerText, out t))
                                        {
                                            IsUserDefined = t;
                                        }
                                        break;
                                       case "IsActive":
                                        bool a;
                                        if (bool.TryParse(element.InnerText, out a))
                                        {
                                            IsActive = a;
                                        }
                                        break;
                                }
                            }
                        }

                        childNode = childNode.NextSibling;
                    }

                    // Success needs a non-empty Id, and only then is _id replaced; the other
                    // fields have been set by this point either way.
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
        /// Sorts the live relation collection in place by Sequence, then returns the report
        /// definition ids in that order. With no relations it returns an empty list, not null.
        /// Example: relations with sequences 3, 1, 2 for definitions C, A, B give [A, B, C].
        /// </summary>
        public override IList<Guid> GetSortedRelationIds()
        {
            List<Guid> relationIds = new List<Guid>();
            if (_reportDefinitionCategoryRelations != null && _reportDefinitionCategoryRelations.Count > 0)
            {
                _reportDefinitionCategoryRelations.Sort(ReportDefinitionCategoryRelation.CompareBySequence);
                foreach (var relation in _reportDefinitionCategoryRelations)
                {
                    relationIds.Add(relation.ReportDefinitionId);
                }
            }

            return relationIds;
        }

        public override void LoadRelations(IList<IDataMoverIntegration> relations)
        {
            // Existing relations are dropped before rebuilding, even when relations is null.
            _reportDefinitionCategoryRelations.Clear();

            if (relations != null)
            {
                // Load the relationships with no SQL relation guid and fake an equal increment of the sequence from their position in the list
                int sequence = 0;
                foreach (IDataMoverIntegration integration in relations)
                {
                    // Items that are not a ReportDefinition are skipped and don't use a sequence
                    // number: for [A, style, B] the relations get A=0 and B=1.
                    ReportDefinition reportDefinition = integration as ReportDefinition;
                    if (reportDefinition != null)
                    {
                        // Each relation gets a new id, no block id and no timestamp, and holds the
                        // definition object so that SelectableReportCategoryRelations can read it.
                        var reportDefinitionCategoryRelation = new ReportDefinitionCategoryRelation(Guid.NewGuid(), reportDefinition.Id, sequence, null, null);
                        reportDefinitionCategoryRelation.ReportDefinition = reportDefinition;
                        _reportDefinitionCategoryRelations.Add(reportDefinitionCategoryRelation);
                        ++sequence;
                    }
                }
            }
        }

        public void SortRelations()
        {
            // Sorting is skipped when there are fewer than two relations.
            if (_reportDefinitionCategoryRelations != null && _reportDefinitionCategoryRelations.Count > 1)
            {
                _reportDefinitionCategoryRelations.Sort(ReportDefinitionCategoryRelation.CompareBySequence);
            }
        }

        #endregion

        /// <summary>
        /// Sets the defaults LoadXml starts from: a loaded category is user-defined and active
        /// unless the XML says otherwise. Relations and the id are not touched.
        /// </summary>
        private void Initialise()
        {
            _name = string.Empty;
            _description = string.Empty;
            _sequence = 0;
            _sharedImageId = null;
            _sharedImage = null;
            _blockId = null;
            IsUserDefined = true;
            IsActive = true;
        }
    }
}
