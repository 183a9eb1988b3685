/*
 * Represents one part code at one of two levels, with a nullable facility id where null means
 * system-wide. The levels are a material-level entry with no stock length (PartCodeMaterialModel)
 * and a stock-length item (PartCodeItemModel). The static Create methods choose the level: a
 * non-zero stock length gives an item, and zero gives a material-level entry. The base class keeps
 * the id, material key, facility id and a lazily built entity. Subclasses supply validity, stock
 * length, entity conversion and part-code updates. A PartCodeMaterialModel either receives its
 * handle or finds it on first use by id and facility, then copies the handle's part-code value
 * into PartCode.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;

namespace LormeNix.MaterialManagement.BusinessModel
{
    // -- FacilityPartCodeModel (base) -----------------------------------------

    public abstract class FacilityPartCodeModel
    {
        private readonly Guid _id;
        private readonly MaterialKey _materialKey;
        private readonly Guid? _idFacility;
        private readonly DataModel _parent;
        private FacilityPartCode _entity;
        private FacilityPartCodeValue _partCode;

        public Guid Id { get { return _id; } }
        public MaterialKey MaterialKey { get { return _materialKey; } }
        public Guid? FacilityID { get { return _idFacility; } }
        public abstract bool IsValid { get; }
        internal DataModel Parent { get { return _parent; } }

        /// <summary>
        /// Built once through ToEntity and then reused. While the model is invalid this returns
        /// null, and it tries again on the next read; Clear discards the built entity.
        /// </summary>
        public IFacilityPartCode Entity {
            get {
                if (_entity == null) {
                    if (!IsValid) { return null; }
                    _entity = ToEntity();
                }
                return _entity;
            }
        }

        public FacilityPartCodeValue PartCode {
            get { return _partCode; }
            protected set { _partCode = value; }
        }

        public abstract StockLength StockLength { get; }

        // -- Construction (no entity) -----------------------------------------

        internal FacilityPartCodeModel(Guid id, MaterialKey materialKey, Guid? idFacility, DataModel parent)
        {
            _id = id;
            _materialKey = materialKey;
            _idFacility = idFacility;
            _parent = parent;
            _entity = null;
            _partCode = new FacilityPartCodeValue();
        }

        internal static FacilityPartCodeModel Create(Guid matCatKey, FacilityPartCode entity, DataModel parent)
        {
            FacilityPartCodeModel model;
            // For example, a StockLength of 0.0 gives a material handle whose facility is
            // FacilityId, or Guid.Empty for system part codes. A StockLength of 6.0 gives an item
            // handle carrying that length and the entity's usage.
            if (entity.MaterialBlock != null && entity.MaterialBlock.StockLength != 0.0f) {
                var stockLength = new StockLength(entity.MaterialBlock.StockLength, (LormeNix.Materials.Common.StockLengthUsageTypes)entity.MaterialBlock.StockLengthUsage);
                var item = new PartCodeItemHandle(entity.Id, stockLength, new PartCodeValueHandle(entity.PartCode.Text, entity.PartCode.InventoryUnitId, entity.PartCode.IsSpecialOrder));
                model = new PartCodeItemModel(matCatKey, entity, item, parent);
            } else {
                var material = new PartCodeMaterialHandle(entity.Id, entity.MaterialBlock.MaterialId, entity.FacilityId ?? Guid.Empty,
                    new PartCodeValueHandle(entity.PartCode.Text, entity.PartCode.InventoryUnitId, entity.PartCode.IsSpecialOrder));
                model = new PartCodeMaterialModel(matCatKey, entity, material, parent);
            }
            return model;
        }

        /// <summary>
        /// Always assigns a new Guid. Only a length of exactly 0.0f yields a material-level model;
        /// any other length, however small, yields an item.
        /// </summary>
        internal static FacilityPartCodeModel Create(MaterialKey materialKey, PartCodeValueHandle partCodeValue, float length, StockLengthUsageTypes usage, Guid? facilityId, DataModel parent)
        {
            Guid newGuid = Guid.NewGuid();
            FacilityPartCodeModel model;
            if (length != 0.0f) {
                StockLength stockLength = new StockLength(length, usage);
                model = new PartCodeItemModel(new PartCodeItemHandle(newGuid, stockLength, partCodeValue), materialKey, facilityId, parent);
            } else {
                model = new PartCodeMaterialModel(materialKey.MaterialCategoryKey,
                    new PartCodeMaterialHandle(newGuid, materialKey.EntityID, facilityId ?? Guid.Empty, partCodeValue), facilityId, parent);
            }
            return model;
        }

        // -- Construction (with entity) ---------------------------------------

        internal FacilityPartCodeModel(Guid matCatKey, FacilityPartCode entity, DataModel parent)
        {
            _id = entity.Id;
            _materialKey = new MaterialKey(matCatKey, entity.MaterialBlock.MaterialId);
            _idFacility = entity.FacilityId;
            _parent = parent;
            _entity = entity;
        }

        // -- Methods ----------------------------------------------------------

        public void Clear()
        {
            // Resets the cached entity and part code; ClearCache lets the subclass drop its handle
            // so the next access reloads it.
            _entity = null;
            _partCode = new FacilityPartCodeValue();
            ClearCache();
        }

        protected abstract void ClearCache();
        protected abstract FacilityPartCode ToEntity();
        public abstract void SetPartCode(FacilityPartCodeValue partCode);
    }

    // -- PartCodeMaterialModel ------------------------------------------------

    public class PartCodeMaterialModel : FacilityPartCodeModel
    {
        /// <summary>
        /// True means the next Handle read must look the handle up again.
        /// </summary>
        private bool _refreshHandle;
        /// <summary>
        /// Static, so every PartCodeMaterialModel shares one zero-length StockLength with usage
        /// None, created on the first read.
        /// </summary>
        private static StockLength _stockLength;
        private PartCodeMaterialHandle _handle;

        public override bool IsValid { get { return Handle != null; } }

        public override StockLength StockLength {
            get {
                if (_stockLength == null) { _stockLength = new StockLength(0.0f, StockLengthUsageTypes.None); }
                return _stockLength;
            }
        }

        public PartCodeMaterialHandle Handle {
            get {
                // The flag is cleared before the search, so a failed search is not retried until
                // ClearCache sets the flag again. Until then, IsValid stays false.
                if (_refreshHandle) {
                    _refreshHandle = false;
                    Guid fId = FacilityID ?? Guid.Empty;
                    // System part codes are looked up with Guid.Empty as the facility id.
                    _handle = Parent.DataHandle.FindPartCodeMaterial(Id, fId);
                    if (_handle != null) {
                        PartCode = new FacilityPartCodeValue(_handle.PartCodeValue.Text, _handle.PartCodeValue.InventoryUnitId, _handle.PartCodeValue.IsSpecialOrder);
                    }
                }
                return _handle;
            }
        }

        // -- Construction -----------------------------------------------------

        internal PartCodeMaterialModel(Guid id, MaterialKey materialKey, Guid? idFacility, DataModel parent)
          : base(id, materialKey, idFacility, parent)
        {
            _handle = null;
            _refreshHandle = true;
        }

        internal PartCodeMaterialModel(Guid matCatKey, FacilityPartCode entity, PartCodeMaterialHandle handle, DataModel parent)
          : base(matCatKey, entity, parent)
        {
            _handle = handle;
            _refreshHandle = false;
            // Reads the handle without a null check, so callers must pass a non-null handle.
            PartCode = new FacilityPartCodeValue(_handle.PartCodeValue.Text, _handle.PartCodeValue.InventoryUnitId, _handle.PartCodeValue.IsSpecialOrder);
        }

        internal PartCodeMaterialModel(Guid matCatKey, PartCodeMaterialHandle handle, Guid? idFacility, DataModel parent)
          : base(handle.Id, new MaterialKey(matCatKey, handle.MaterialID), idFacility, parent)
        {
            _handle = handle;
            _refreshHandle = false;
            PartCode = new FacilityPartCodeValue(_handle.PartCodeValue.Text, _handle.PartCodeValue.InventoryUnitId, _handle.PartCodeValue.IsSpecialOrder);
        }

        // -- Methods ----------------------------------------------------------

        protected override void ClearCache()
        {
            _handle = null;
            _refreshHandle = true;
        }

        protected override FacilityPartCode ToEntity()
        {
            // The shared zero-length StockLength is passed, so CreateFacilityPartCode searches the
            // item collection for a zero-length entry.
            return CreateFacilityPartCode(_handle, FacilityID, StockLength);
        }

        /// <summary>
        /// A valid model writes the new value into its handle before updating PartCode; an invalid
        /// one only updates PartCode.
        /// </summary>
        public override void SetPartCode(FacilityPartCodeValue partCode)
        {
            if (IsValid) {
                Handle.PartCodeValue.Text = partCode.Text;
                Handle.PartCodeValue.InventoryUnitId = partCode.InventoryUnitId;
                Handle.PartCodeValue.IsSpecialOrder = partCode.IsSpecialOrder;
            }
            PartCode = partCode;
        }

        // -- Static -----------------------------------------------------------

        public static FacilityPartCode CreateFacilityPartCode(PartCodeMaterialHandle v5, Guid? idFacility, StockLength stockLength)
        {
            if (v5 == null) { return null; }
            Guid inventoryUnitId = v5.PartCodeValue.InventoryUnitId;
            if (stockLength == null) {
                return new FacilityPartCode(v5.Id, v5.MaterialID, new FacilityPartCodeValue(v5.PartCodeValue.Text, inventoryUnitId, v5.PartCodeValue.IsSpecialOrder), 0.0f, Usage.None, idFacility, (SqlBinary)Timestamp.Empty);
            }
            PartCodeItemHandle item = v5.PartCodeItemCollection.Find(stockLength, ConstantTable.CostLengthTolerance);
            if (item == null) {
                return new FacilityPartCode(v5.Id, v5.MaterialID, new FacilityPartCodeValue(v5.PartCodeValue.Text, inventoryUnitId, v5.PartCodeValue.IsSpecialOrder), stockLength.Length, stockLength.Usage, idFacility, (SqlBinary)Timestamp.Empty);
            }
            return new FacilityPartCode(item.Id, v5.MaterialID, new FacilityPartCodeValue(item.PartCodeValue.Text, item.PartCodeValue.InventoryUnitId, item.PartCodeValue.IsSpecialOrder), item.StockLength.Length, item.StockLength.Usage, idFacility, (SqlBinary)Timestamp.Empty);
        }
    }

}
