/*
 * Represents one named value of an item, with a modifiable flag and an optional formula, as a
 * change-tracked entity whose ParentId is the owning item's guid. One constructor builds a new
 * property with a formula; another rebuilds a stored row with ids and a timestamp but no formula.
 * When the entity is copied, ResolveDependencies deep-copies the formula and points the copy at
 * the remapped item.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [Serializable]
    public class CompositeItemProperty :
        BaseEntity,
        IParentId
    {
        #region Members

        private Guid _itemsId;
        private long _itemsDbId;

        #endregion

        #region Properties

        public Guid ItemsId
        {
            get { return _itemsId; }
            set { Set(ref _itemsId, value); }
        }

        /// <summary>
        /// ItemsDbId is assigned directly rather than through Set, unlike the other settable
        /// properties here, so a change to it skips whatever Set does.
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

        private string _propertyName;
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
            set
            {
                Set(ref _propertyName, value);
            }
        }

        private bool _isModifiable;
        public bool IsModifiable
        {
            get
            {
                return _isModifiable;
            }
            set
            {
                Set(ref _isModifiable, value);
            }
        }

        private AssociatedFormula _associatedFormula;
        public AssociatedFormula AssociatedFormula
        {
            get
            {
                return _associatedFormula;
            }
            set
            {
                Set(ref _associatedFormula, value);
            }
        }

        private string _value;
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                Set(ref _value, value);
            }
        }
        #endregion

        #region Construction

        public CompositeItemProperty()
            : base() { }

        /// <summary>
        /// Id and DatabaseId are left to the implicit base constructor, and ItemsDbId stays 0 until
        /// it is set.
        /// </summary>
        public CompositeItemProperty(Guid itemsId, string propertyName, bool isModifiable, string value, AssociatedFormula associatedFormula)
        {
            _itemsId = itemsId;
            _propertyName = propertyName;
            _isModifiable = isModifiable;
            _value = value;
            _associatedFormula = associatedFormula;
        }

        /// <summary>
        /// AssociatedFormula is not a parameter, so a property rebuilt this way has a null formula
        /// until one is assigned.
        /// </summary>
        public CompositeItemProperty(Guid id, Guid itemsId, long itemsDbId, string propertyName, bool isModifiable, string value, long databaseId, SqlBinary timestamp)
            : base(id, databaseId)
        {
            _itemsId = itemsId;
            _itemsDbId = itemsDbId;
            _propertyName = propertyName;
            _isModifiable = isModifiable;
            _value = value;
            TimeStamp = timestamp;
        }
        #endregion Construction

        public  Guid ParentId 
        { 
            get
            {
                return _itemsId;
            }        
        }

        protected override void ResolveDependencies(
            BaseEntity copy,
            IDictionary<Guid, Guid> idDictionary)
        {
            // The base step runs first; the lines below then adjust the fields that reference
            // other entities.
            base.ResolveDependencies(copy, idDictionary);

            CompositeItemProperty copiedProperty = (CompositeItemProperty)copy;
            // Copied with the same idDictionary so the formula's own references are remapped in
            // step with this one; a null formula stays null.
            copiedProperty.AssociatedFormula = _associatedFormula == null ? null : (AssociatedFormula)_associatedFormula.GetCopy(idDictionary);
            // The dictionary indexer throws KeyNotFoundException if the owning item's guid has no
            // entry, so the item must already be registered in idDictionary.
            copiedProperty._itemsId = idDictionary[_itemsId];
            // Zeroed so the copy no longer points at the source item's database row.
            copiedProperty.ItemsDbId = 0;

        }
    }
}
