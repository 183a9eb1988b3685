/*
 * Holds a selection-list category and value tied to an item's database id. The category and value
 * are fixed by the constructor, and only ItemsDbId can change afterwards. Clone and GetCopy both
 * return a shallow member-wise copy.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [Serializable]
    public class CompositeItemConfiguration :
        ICloneable,
        ICopyable
    {
        private long _itemsDbId;
        /// <summary>
        /// Assigned directly; the class has no change notification, so nothing is told when the id
        /// changes.
        /// </summary>
        public long ItemsDbId
        {
            get { return _itemsDbId; }
            set
            {
                if (_itemsDbId != value)
                {
                    _itemsDbId = value;
                }
            }
        }

        #region Properties

        private string _applicationSelectionListCategory;
        public string ApplicationSelectionListCategory
        {
            get
            {
                return _applicationSelectionListCategory;
            }
        }

        private string _applicationSelectionListValue;
        public string ApplicationSelectionListValue
        {
            get
            {
                return _applicationSelectionListValue;
            }
        }

        #endregion

        #region Construction

        public CompositeItemConfiguration(long itemsDbId, string applicationSelectionListCategory, string applicationSelectionListValue)
        {
            _itemsDbId = itemsDbId;
            _applicationSelectionListCategory = applicationSelectionListCategory;
            _applicationSelectionListValue = applicationSelectionListValue;
        }

        #endregion

        #region ICloneable methods

        public object Clone()
        {
            // Shallow copy: the copy shares the same string instances, which cannot be altered
            // because strings are immutable, so the two objects stay independent.
            return MemberwiseClone();
        }

        #endregion

        #region ICopyable methods

        /// <summary>
        /// The idDictionary is not consulted, so ItemsDbId is copied unchanged rather than
        /// remapped, and the copy refers to the same item row as the source.
        /// </summary>
        public object GetCopy(
            IDictionary<Guid, Guid> idDictionary)
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
