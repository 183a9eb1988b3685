using LormeNix.Materials.Model;
using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessModel.Cache;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Provides business model side of Data BusinessModel
    /// </summary>
    public class PartCodeItemModel : FacilityPartCodeModel
    {
        /// <summary>
        /// Stays true after a lookup, so every read of Handle queries the data handle again and
        /// rebuilds PartCode.
        /// </summary>
        private bool _refreshHandle;
        private readonly StockLength _stockLength;
        private PartCodeItemHandle _handle;
        #region Properties

        /// <summary>
        /// Gets if current item is valid within the cache (may have been deleted by the client).
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // Reading Handle here can trigger a lookup through the data handle, so validity
                // reflects the current store rather than a cached flag.
                return Handle != null;
            }
        }

        /// <summary>
        /// Gets the stock length if part code has overriden it otherwise returns material stock length
        /// </summary>
        /// <value>
        /// The stock length.
        /// </value>
        public override StockLength StockLength
        {
            get { return _stockLength; }
        }

        /// <summary>
        /// Gets the handle.
        /// </summary>
        /// <value>
        /// The handle.
        /// </value>
        public PartCodeItemHandle Handle
        {
            get
            {
                // The part code is found by id, material key and facility together. A missing
                // facility is searched as Guid.Empty.
                if (_refreshHandle)
                {
                    var idFacility = FacilityID ?? Guid.Empty;
                    // The material comes from the material cache so that its key matches the one
                    // the data handle stores.
                    var material = Parent.MaterialCache[MaterialKey];
                    _handle = Parent.DataHandle.FindPartCodeItem(Id, material.Key, idFacility);
                    // PartCode is replaced only when a handle is found. Otherwise the last value
                    // set on this model is kept.
                    if (_handle != null)
                    {
                        PartCode = new FacilityPartCodeValue(_handle.PartCodeValue.Text,
                                                     _handle.PartCodeValue.InventoryUnitId,
                                                     _handle.PartCodeValue.IsSpecialOrder);
                    }
                }
                return _handle;
            }
        }

        #endregion Properties 

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PartCodeItemModel"/> class.
        /// </summary>
        /// <param name="id">The part code item identifier.</param>
        /// <param name="materialKey">The material key.</param>
        /// <param name="idFacility">The facility identifier.</param>
        /// <param name="stockLength">The stock length.</param>
        /// <param name="parent">The parent.</param>
        internal PartCodeItemModel(Guid id, MaterialKey materialKey, Guid? idFacility, StockLength stockLength, DataModel parent)
            : base(id, materialKey, idFacility, parent)
        {
            // Starts with no handle, so the first read of Handle loads it from the data handle.
            _handle = null;
            _refreshHandle = true;
            // The stock length is fixed at construction and is not reloaded when the handle is
            // refreshed.
            _stockLength = stockLength;
        }

        /// <summary>
        /// Builds the model from an entity and its already-loaded handle. The handle must not be
        /// null, because its part code value is read at once.
        /// </summary>
        internal PartCodeItemModel(Guid matCatKey, FacilityPartCode entity, PartCodeItemHandle handle, DataModel parent)
            : base(matCatKey, entity, parent)
        {
            _stockLength = new StockLength(entity.MaterialBlock.StockLength, (LormeNix.Materials.Common.StockLengthUsageTypes)entity.MaterialBlock.StockLengthUsage);
            _handle = handle;
            _refreshHandle = false;
            PartCode = new FacilityPartCodeValue(_handle.PartCodeValue.Text, _handle.PartCodeValue.InventoryUnitId, _handle.PartCodeValue.IsSpecialOrder);
            // The handle's stock length replaces the one taken from the entity's material block,
            // so the handle wins when both are given.
            _stockLength = handle.StockLength;
        }

        /// <summary>
        /// Builds the model from a handle alone, taking the id from the handle. The handle must not
        /// be null.
        /// </summary>
        internal PartCodeItemModel(PartCodeItemHandle handle, MaterialKey materialKey, Guid? idFacility, DataModel parent)
            : base(handle.Id, materialKey, idFacility, parent)
        {
            _handle = handle;
            _refreshHandle = false;
            PartCode = new FacilityPartCodeValue(_handle.PartCodeValue.Text, _handle.PartCodeValue.InventoryUnitId, _handle.PartCodeValue.IsSpecialOrder);
            _stockLength = handle.StockLength;
        }

        #endregion Constructors

        #region Methods public 

        /// <summary>
        /// Clears the cache.
        /// </summary>
        protected override void ClearCache()
        {
            // Drops the handle so the next Handle read goes back to the data handle.
            _handle = null;
            _refreshHandle = true;
        }

        protected override FacilityPartCode ToEntity()
        {
            // Reads the field, not Handle, so no lookup happens here. This returns null when no
            // handle is loaded.
            return CreateFacilityPartCode(_handle, MaterialKey.EntityID, FacilityID);
        }

        /// <summary>
        /// Sets the part code.
        /// </summary>
        /// <param name="partCode">The part code.</param>
        public override void SetPartCode(FacilityPartCodeValue partCode)
        {
            // The handle is updated only when one exists. The model's PartCode is set either way,
            // so a value set on an invalid item lives only in the model.
            if (IsValid)
            {
                Handle.PartCodeValue.Text = partCode.Text;
                Handle.PartCodeValue.InventoryUnitId = partCode.InventoryUnitId;
                Handle.PartCodeValue.IsSpecialOrder = partCode.IsSpecialOrder;
            }
            PartCode = partCode;
        }
        #endregion Methods

        #region Utility methods

        /// <summary>
        /// Returns null for a null handle, so callers get null rather than an exception. The entity
        /// has an empty timestamp.
        /// </summary>
        private static FacilityPartCode CreateFacilityPartCode(PartCodeItemHandle v5, Guid materialId, Guid? idFacility)
        {
            if (v5 == null)
                return null;

            return new FacilityPartCode
                (v5.Id,
                 materialId,
                 new FacilityPartCodeValue(v5.PartCodeValue.Text, v5.PartCodeValue.InventoryUnitId, v5.PartCodeValue.IsSpecialOrder),
                 v5.StockLength.Length,
                 v5.StockLength.Usage,
                 idFacility,
                 Timestamp.Empty
                );
        }

        #endregion

    }
}
