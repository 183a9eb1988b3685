/*
 * Holds a cached reference-list entry made of a system name, a CategoryType, and the id of an
 * ApplicationSelectionListItem that supplies its display name, with a field for that item object
 * alongside the id. Each setter writes only when the new value differs and then raises
 * OnPropertyChanged with the property's name. The data constructor fills fields from stored
 * values, including the row TimeStamp, without raising any notifications.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    [Serializable]
    public class ReferenceItem : CacheableEntity
    {
        #region Private variables
        private string _systemName;
        private CategoryType _categoryType;
        private Guid _nameId;

        /// <summary>
        /// The attribute names _nameId as the key field for this object. The Name setter below does
        /// not update NameId, so code that assigns Name must also assign NameId if the two are to
        /// match.
        /// </summary>
        [Associate("_nameId")]
        private ApplicationSelectionListItem _name;
        #endregion Private variables

        public string SystemName
        {
            get { return _systemName; }
            set
            {
                if (_systemName != value)
                {
                    _systemName = value;
                    OnPropertyChanged("SystemName");
                }
            }
        }

        public CategoryType CategoryType
        {
            get { return _categoryType; }
            set
            {
                if (_categoryType != value)
                {
                    _categoryType = value;
                    OnPropertyChanged("CategoryType");
                }
            }
        }

        public Guid NameId
        {
            get { return _nameId; }
            set
            {
                if (_nameId != value)
                {
                    _nameId = value;
                    OnPropertyChanged("NameId");
                }
            }
        }

        public ApplicationSelectionListItem Name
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
        ///   Constructor
        /// </summary>
        public ReferenceItem()
        {
        }

        /// <summary>
        /// Builds an instance from stored column values by writing fields directly, so no change
        /// notifications fire, and Name stays null until something assigns it.
        /// </summary>
        public ReferenceItem(Guid referenceItemsId, string systemName, CategoryType categoryType, Guid nameId, SqlBinary timeStamp)
        {
            TimeStamp = timeStamp;
            _id = referenceItemsId;
            _systemName = systemName;
            _categoryType = categoryType;
            _nameId = nameId;
        }
    }
}
