/*
 * Wraps one manufacturer handle and builds a business Manufacturer entity from it on demand. A
 * model made from a handle is resolved at once. A model made from only an id, or reset by Clear,
 * looks up its handle by Id in the data handle's manufacturer collection on the next read of
 * Handle, IsValid, Entity or Name, and refreshes its licence flag at that point.
 */
using System;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class ManufacturerModel
    {
        private readonly Guid _key;
        private bool _refreshHandle;
        private readonly DataModel _parent;
        private LormeNix.MaterialManagement.BusinessEntities.Manufacturer _entity;
        private ManufacturerHandle _handle;
        private bool _isLicensed;
        public Guid Key { get { return _key; } }
        public Guid Id { get { return _key; } }

        public bool IsValid { get { return Handle != null; } }

        internal DataModel Parent { get { return _parent; } }
        public LormeNix.MaterialManagement.BusinessEntities.Manufacturer Entity
        {
            get
            {
                // Cached after the first successful build; while the handle is missing this
                // returns null.
                if (_entity == null)
                {
                    if (!IsValid)
                    {
                        return null;
                    }
                    _entity = ManufacturerModel.CreateManufacturer(Handle);
                }
                return _entity;
            }
        }

        internal ManufacturerHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    // Reset before the lookup, so each refresh searches only once; a missing
                    // manufacturer leaves Handle null and IsLicensed false until Clear schedules
                    // another search.
                    _refreshHandle = false;
                    _handle = _parent.DataHandle.ManufacturerCollection.Find(Id);
                    _isLicensed = _handle != null && _handle.IsLicensed;
                }
                return _handle;
            }
        }

        /// <summary>
        /// Reading this does not trigger the lookup: for an id-only model it stays false until
        /// Handle has been read.
        /// </summary>
        public bool IsLicensed { get { return _isLicensed; } }

        public string Name { get { return Handle.Name; } }

        internal ManufacturerModel(Guid key, DataModel parent)
        {
            _key = key;
            _parent = parent;
            _entity = null;
            _handle = null;
            _isLicensed = false;
            _refreshHandle = true;
        }

        internal ManufacturerModel(ManufacturerHandle handle, DataModel parent)
        {
            _key = handle.Id;
            _parent = parent;
            _entity = null;
            _handle = handle;
            _isLicensed = handle.IsLicensed;
            _refreshHandle = false;
        }

        internal void Clear()
        {
            _entity = null;
            _handle = null;
            _isLicensed = false;
            _refreshHandle = true;
        }

        public static LormeNix.MaterialManagement.BusinessEntities.Manufacturer CreateManufacturer(ManufacturerHandle manufacturerHandle)
        {
            if (manufacturerHandle == null)
            {
                return null;
            }
            // Only Id and Name come from the handle; the third argument is an empty string and the
            // timestamp is Timestamp.Empty.
            return new LormeNix.MaterialManagement.BusinessEntities.Manufacturer(manufacturerHandle.Id, manufacturerHandle.Name, string.Empty, LormeNix.Materials.Model.Timestamp.Empty);
        }
    }
}
