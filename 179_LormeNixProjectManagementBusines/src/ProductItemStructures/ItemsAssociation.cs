/*
 * Links a supporting item to an ancillary item inside a structure, with a quantity, and reports
 * the structure guid as ParentId. The guids are fixed by the constructor and change only when
 * ResolveDependencies remaps them on a copy. The database ids can be set directly. Quantity is the
 * only field that goes through Set.
 */
using System;
using System.Data.SqlTypes;
using System.Diagnostics;
using LormeNix.Infrastructure.Entity;
using System.Collections.Generic;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// The debugger view shows the two item guids, which identify the link better than its own Id.
    /// </summary>
    [Serializable, DebuggerDisplay("SupportingItemsId - {_supportingItemsId} AncillaryItemsId - {_ancillaryItemsId}")]
    public class ItemsAssociation:
        BaseEntity,
        IParentId
    {
        #region Construction

        /// <summary>
        /// Leaves every guid empty and Quantity at its field default of 1.
        /// </summary>
        public ItemsAssociation()
        {
        }

        public ItemsAssociation(Guid supportingItemsId, Guid ancillaryItemsId, Guid structureId, int quantity)
        {
            _supportingItemsId = supportingItemsId;
            _ancillaryItemsId = ancillaryItemsId;
            _structureId = structureId;
            _quantity = quantity;
        }

        /// <summary>
        /// Chains to the four-argument constructor for the link itself, then restores the stored
        /// identity, timestamp and both item database ids.
        /// </summary>
        public ItemsAssociation(Guid supportingItemsId, Guid ancillaryItemsId, 
            long supportingItemsDbId, long ancillaryItemsDbId, 
            Guid structureId, int quantity, Guid id, long databaseId, SqlBinary timeStamp)
            : this(supportingItemsId, ancillaryItemsId, structureId, quantity)
        {
            Id = id;
            _databaseId = databaseId;
            TimeStamp = timeStamp;
            _ancillaryItemsDbId = ancillaryItemsDbId;
            _supportingItemsDbId = supportingItemsDbId;
        }     

        #endregion

        #region Properties

        public Guid SupportingItemsId
        {
            get
            {
               return _supportingItemsId;
            }
        }

        public Guid AncillaryItemsId
        {
            get
            {
               return _ancillaryItemsId;
            }
        }

        public long SupportingItemsDbId
        {
            get { return _supportingItemsDbId; }
            set
            {
                _supportingItemsDbId = value;
            }
        }
        
        public long AncillaryItemsDbId
        {
            get { return _ancillaryItemsDbId; }
            set
            {
                   _ancillaryItemsDbId = value;
            }
        }

        public int Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                Set(ref _quantity, value);
            }
        }

        public Guid ParentId
        {
            get
            {
              return _structureId;
            }
        }

        #endregion

        #region Methods


        protected override void ResolveDependencies(
            BaseEntity copy,
            IDictionary<Guid, Guid> idDictionary)
        {
            // The base step runs first; the lines below then remap the link's references.
            base.ResolveDependencies(copy, idDictionary);

            ItemsAssociation ident = (ItemsAssociation)copy;
            // Each of the three guids must be a key in idDictionary, or the indexer throws
            // KeyNotFoundException.
            ident._supportingItemsId = idDictionary[_supportingItemsId];
            ident._ancillaryItemsId = idDictionary[_ancillaryItemsId];
            ident._structureId = idDictionary[_structureId];
            // Both database ids are zeroed so the copied link is not tied to the source items'
            // rows.
            ident.AncillaryItemsDbId = 0;
            ident.SupportingItemsDbId = 0;
        }

        #endregion

        #region Private members

       private Guid _supportingItemsId;
       private Guid _ancillaryItemsId;

       private long _supportingItemsDbId;
       private long _ancillaryItemsDbId;

        private Guid _structureId;
        /// <summary>
        /// The parameterless constructor keeps this default of 1; the other constructors overwrite
        /// it with their quantity argument.
        /// </summary>
        private int _quantity = 1;
        #endregion

    }
}
