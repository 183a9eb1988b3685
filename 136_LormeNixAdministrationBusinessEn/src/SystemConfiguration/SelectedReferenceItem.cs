/*
 * Represents one chosen entry from a reference list: its position (ItemOrder), a free-text
 * ItemValue, and a link to a ReferenceItem kept both as an id and as an object. Setters write only
 * on change and raise OnPropertyChanged. Assigning ReferenceItem also rewrites the id, while
 * assigning ReferenceItemsId leaves the object alone. DisplayName is filled lazily from the linked
 * item's Name on first read.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    [Serializable]
    public class SelectedReferenceItem : BaseEntity
    {
        #region Private Variables
        private int _itemOrder;
        private string _itemValue;
        private Guid _referenceItemId;

        [Associate("_referenceItemId")]
        private ReferenceItem _referenceItem;

        private string _displayName;
        #endregion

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

        public string ItemValue
        {
            get { return _itemValue; }
            set
            {
                if (_itemValue != value)
                {
                    _itemValue = value;
                    OnPropertyChanged("ItemValue");
                }
            }
        }

        public Guid ReferenceItemsId
        {
            get { return _referenceItemId; }
            set
            {
                if (_referenceItemId != value)
                {
                    _referenceItemId = value;
                    // Only the id changes here; _referenceItem keeps whatever object it held, so
                    // the id and the object can point at different items until ReferenceItem is
                    // set again.
                    OnPropertyChanged("ReferenceItemsId");
                }
            }
        }

        public ReferenceItem ReferenceItem
        {
            get { return _referenceItem; }
            set
            {
                if (_referenceItem != value)
                {
                    _referenceItem = value;
                    // Keeps the id in step with the object, and a null item clears the id to
                    // Guid.Empty. Only the ReferenceItem change is raised, even though
                    // ReferenceItemsId changes too.
                    if (_referenceItem != null)
                    {
                        _referenceItemId = _referenceItem.Id;
                    }
                    else
                    {
                        _referenceItemId = Guid.Empty;
                    }
                    OnPropertyChanged("ReferenceItem");
                }
            }
        }

        public string DisplayName
        {
            get
            {
                // Lazy fill: the first read with no cached name copies ReferenceItem.Name.Value,
                // which needs Name to be non-null at that point. Later changes to ReferenceItem do
                // not refresh the cached text, but setting DisplayName to null makes the next read
                // copy it again.
                if (_displayName == null && this.ReferenceItem != null)
                {
                    _displayName = this.ReferenceItem.Name.Value;
                }
                return _displayName;
            }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        public SelectedReferenceItem()
        {
        }

        /// <summary>
        ///   Only used for searching. This will create a basic item. Do not save this version!!!!!
        /// </summary>
        /// <param name="selectedReferenceItemId"></param>
        /// <param name="referenceItemId"></param>
        public SelectedReferenceItem(Guid selectedReferenceItemId, Guid referenceItemId) : base(selectedReferenceItemId)
        {
            _referenceItemId = referenceItemId;
        }

        /// <summary>
        /// Fields are written directly, so no notifications fire; DisplayName stays unset and is
        /// derived on first read once ReferenceItem is assigned.
        /// </summary>
        public SelectedReferenceItem(Guid selectedReferenceItemId, int itemOrder, string itemValue, Guid referenceItemsId, SqlBinary timeStamp) : base(selectedReferenceItemId)
        {
            TimeStamp = timeStamp;
            _itemValue = itemValue;
            _itemOrder = itemOrder;
            _referenceItemId = referenceItemsId;
        }
    }
}
