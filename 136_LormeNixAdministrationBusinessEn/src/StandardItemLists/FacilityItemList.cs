using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.StandardItemLists
{
    /// <summary>
    /// Represents a group of items with an associated facility.
    /// </summary>
    [Serializable,PersistentlySerializable]
    public class FacilityItemList : CacheableEntity, IParentId
    {
        private string							_name;
        private bool							_isActive;
        private Guid							_facilityId;
        private OrderedEntityCollection<FacilityItemListItem>	_items;
                
        /// <summary>
        /// Gets or sets the name of the facility item list.
        /// </summary>
        public string Name
		{
            get { return _name; }
            // Null becomes an empty string and surrounding whitespace is trimmed. For example, "
            // Roof " is stored as "Roof". The constructor stores the name untrimmed.
            set { Set(ref _name, value == null ? string.Empty : value.Trim(), "Name"); }
        }
        /// <summary>
        /// Gets or sets a value indicating if the factory production item list is active.
        /// </summary>
        public bool IsActive
		{
            get
            {
                return _isActive;
            }
            set
			{
                if (_isActive != value)
				{
                    _isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }
        /// <summary>
        /// Gets or sets the Id of the parent facility.
        /// </summary>
        public Guid FacilityId
		{
            get
            {
                return _facilityId;
            }
            set
			{
                if (_facilityId != value)
				{
                    _facilityId = value;
                    OnPropertyChanged("FacilityId");
                }
            }
        }
        /// <summary>
        /// Gets the list of the Items in this group.
        /// </summary>
        public IList<FacilityItemListItem> Items
		{ 
			// Callers get the ordered collection itself, not a copy, so edits through this list
			// change the entity directly.
			get { return _items; }
		}
        /// <summary>
        /// For internal use only: Facility Item List Items
        /// </summary>
        internal OrderedEntityCollection<FacilityItemListItem> ItemsCollection 
		{ 
			get { return _items; }
		}

        /// <summary>
        /// Creates a new facility item list.
        /// </summary>
        public FacilityItemList() 
		{ 
			_items = new OrderedEntityCollection<FacilityItemListItem>(); 
		}
        /// <summary>
        /// Creates a new Facility Item List.
        /// </summary>
        public FacilityItemList(Guid id, Guid facilityId, string name, bool isActive, SqlBinary timeStamp) : this()
        {
            // The id is written to the base field rather than passed to a base constructor,
            // because this chains to the parameterless constructor that creates the item
            // collection.
            _id = id;
            _facilityId = facilityId;
            _name = name;
            _isActive = isActive;
            TimeStamp = timeStamp;
        }

        #region IParentId Members

        /// <summary>
        /// Gets the id of the parent facility. Implementation of IParentId.
        /// </summary>
        public Guid ParentId { get { return _facilityId; } }

        #endregion
	}
}
