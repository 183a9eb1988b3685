/*
 * A saved filter entity with a name, an optional owning user, the target business object metadata,
 * a content string, a public flag, a filter type and a collection of calculated values. The
 * metadata link is held both as a reference and as an id, and the two setters keep them
 * consistent. The metadata reference, the alternate content and the calculated values are marked
 * NonSerialized. Only the metadata id, not the reference, is carried by serialization. Clone
 * builds on ManualClone and then gives the copy its own calculated-value list.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Query Entity
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public class Query : CacheableEntity, IHasIsPublic
    {
        /// <summary>
        /// The default constructor.
        /// </summary>
        public Query()
        {
        }

        /// <summary>
        /// The id based constructor.
        /// </summary>
        public Query(Guid id): this()
        {
            // _id is the base entity's field, assigned directly after the empty default
            // constructor runs.
            _id = id;
        }

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public Query(Guid id, string name, Guid? userId, Guid businessObjectMetadataId, string content, bool isPublic, SqlBinary timeStamp, FilterType filterType):this(id)
        {
            _name = name;
            _userId = userId;
            _businessObjectMetadataId = businessObjectMetadataId;
            _content = content;
            _isPublic = isPublic;
            // TimeStamp belongs to the base entity and is set through its property, not through a
            // field of this class.
            TimeStamp = timeStamp;
            _filterType = filterType;
        }

        /// <summary>
        /// Constructor for a new entity.
        /// </summary>
        protected Query(Guid userId, FilterType filterType, Guid businessObjectId)
        {
            // No id is assigned here, unlike the other constructors. The businessObjectId argument
            // becomes the metadata id, and no metadata reference is loaded.
            _userId = userId;
            _filterType = filterType;
            _businessObjectMetadataId = businessObjectId;
        }

        /// <summary>
        /// Only the id below is serialized. This reference is tied to _businessObjectMetadataId
        /// through the Associate attribute and is left null until it is assigned.
        /// </summary>
        [NonSerialized]
        [Associate("_businessObjectMetadataId")]
        private BusinessObjectMetadata _businessObjectMetadata;

        private Guid _businessObjectMetadataId;
        private string _content;

        /// <summary>
        /// The alternate content is not serialized, so it does not travel with the rest of the
        /// query.
        /// </summary>
        [NonSerialized]
        private string _alternateContent;
        private FilterType _filterType;
        private bool _isPublic;
        private string _name;
        private Guid? _userId;

        /// <summary>
        /// Gets or sets the BusinessObjectMetadata.
        /// </summary>
        /// <value>The BusinessObjectMetadataId.</value>
        [Parent]
        public BusinessObjectMetadata BusinessObjectMetadata
        {
            get
            {
                return _businessObjectMetadata;
            }
            set
            {
                // Equality is checked by reference, so assigning a different object with the same
                // Id still counts as a change.
                if (!ReferenceEquals(_businessObjectMetadata, value))
                {
                    _businessObjectMetadata = value;
                    // The reference must be stored before the id is set. For example, with a value
                    // whose Id is X, the id setter then finds the reference's Id equal to X and
                    // keeps it. A null value sets the id to Guid.Empty.
                    BusinessObjectMetadataId = value != null ? value.Id : Guid.Empty;
                    OnPropertyChanged(() => BusinessObjectMetadata);
                }
            }
        }

        public Guid BusinessObjectMetadataId
        {
            get
            {
                return _businessObjectMetadataId;
            }
            set
            {
                if (_businessObjectMetadataId != value)
                {
                    _businessObjectMetadataId = value;
                    // A loaded reference that no longer matches the id is dropped so it cannot
                    // point at another record. For example, setting Guid.Empty while metadata is
                    // loaded clears the reference.
                    if (_businessObjectMetadata != null && value != _businessObjectMetadata.Id)
                    {
                        _businessObjectMetadata = null;
                        OnPropertyChanged(() => BusinessObjectMetadata);
                    }
                    OnPropertyChanged(() => BusinessObjectMetadataId);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Content.
        /// </summary>
        /// <value>The Content.</value>
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                this.Set(ref _content, value, "Content");
            }
        }

        /// <summary>
        /// Gets or sets the content used when the data source changes
        /// </summary>
        public string AlternateContent
        {
            get
            {
                return _alternateContent;
            }
            set
            {
                this.Set(ref _alternateContent, value, "AlternateContent");
            }
        }

        /// <summary>
        /// The general type of the filter.
        /// </summary>
        public FilterType FilterType
        {
            get
            {
                return _filterType;
            }
            set
            {
                this.Set(ref _filterType, value, "FilterType");
            }
        }

        /// <summary>
        /// Is the filter public.
        /// </summary>
        public virtual bool IsPublic
        {
            get
            {
                return _isPublic;
            }

            set
            {
                this.Set(ref _isPublic, value, "IsPublic");
            }
        }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        /// <value>The Name.</value>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                this.Set(ref _name, value, "Name");
            }
        }

        /// <summary>
        /// Gets or sets the UserId.
        /// </summary>
        /// <value>The UserId.</value>
        public Guid? UserId
        {
            get
            {
                return _userId;
            }

            set
            {
                this.Set(ref _userId, value, "UserId");
            }
        }

        /// <summary>
        /// The collection starts empty for new instances. Being NonSerialized, it is not carried by
        /// serialization.
        /// </summary>
        [NonSerialized]
        private EntityCollection<CalculatedValue> _calculatedValues = new EntityCollection<CalculatedValue>();
        /// <summary>
        /// Gets or sets the CalculatedValue.
        /// </summary>
        /// <value>The CalculatedValue.</value>
        public EntityCollection<CalculatedValue> CalculatedValues
        {
            get
            {
                return _calculatedValues;
            }
            set
            {
                this.Set(ref _calculatedValues, value, "CalculatedValues");
            }
        }

        /// <summary>
        /// Returns the name field as is, so the result is null when no name has been set.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }

        public override object Clone()
        {
            Query item = (Query)base.ManualClone();
            // The clone's collection is replaced with the list from CloningHelper.DeepCloneList.
            // This means the clone does not keep whatever collection ManualClone copied.
            item._calculatedValues = CloningHelper.DeepCloneList(_calculatedValues);

            return item;
        }
    }
}
