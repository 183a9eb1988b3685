/*
 * Binds a composite property type id to its handle in the data handle's collection and builds a
 * text-typed MaterialProperty entity from that handle on demand.
 */
using System;

using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;


namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// One composite property type. Name is copied only when a handle is found or given. For a
    /// model created by id, or after Clear(), reading Name looks up Handle first.
    /// </summary>
    public class CompositePropertyModel
    {
        readonly Guid _key;

        /// <summary>
        /// When true, the next Handle read searches the data handle's collection for this id.
        /// </summary>
        bool _refreshHandle;

        readonly DataModel _parent;

        MaterialProperty _entity;

        CompositePropertyTypeHandle _handle;

        string _name;

        public Guid Key 
        { 
            get { return _key; } 
        }
        public Guid Id 
        {
            get { return _key; } 
        }
        public bool IsValid 
        { 
            get { return Handle != null; } 
        }
        internal DataModel Parent { 
            get { return _parent; } 
        }
        public MaterialProperty Entity
        {
            get 
            {
                if ((_entity == null) && IsValid)
                {
                    _entity = CreatePropertyType(Handle);
                }

                return _entity;
            }
        }

        public CompositePropertyTypeHandle Handle
        {
            get 
            {
                if (_refreshHandle)
                {
                    // Cleared before the search, so a missing id gives null on every later read
                    // until Clear.
                    _refreshHandle = false;

                    _handle = _parent.DataHandle.CompositePropertyTypeCollection.Find(this.Id);

                    if (_handle != null)
                    {
                        _name = _handle.Name;
                    }
                }
                return _handle;
            }
        }

        public string Name
        {
            // Reading Handle first makes sure _name is filled on a fresh lookup; an unbound model
            // reports null.
            get { return (Handle != null) ? _name : null; }
        }

        #region CTORS

        internal CompositePropertyModel(Guid key, DataModel parent)
        {
            _key = key;
            _parent = parent;

            _entity = null;
            _handle = null;
            _refreshHandle = true;
            _name = null;
        }

        internal CompositePropertyModel(MaterialProperty entity, CompositePropertyTypeHandle handle, DataModel parent)
        {
            _key = handle.Id;
            _parent = parent;

            _entity = entity;

            _handle = handle;
            _refreshHandle = false;

            // The name comes from the entity, not the handle, so it reflects whatever the caller
            // passed in.
            _name = entity.Name;
        }

        internal CompositePropertyModel(CompositePropertyTypeHandle handle, DataModel parent)
        {
            _key = handle.Id;
            _parent = parent;

            _entity = null;

            _handle = handle;
            _refreshHandle = false;

            _name = handle.Name;
        }
        #endregion

        internal void Clear()
        {
            _entity = null;

            _handle = null;
            _refreshHandle = true;
            _name = null;
        }

        /// <summary>
        /// Maps only id, name and description from the handle; the data type is always text, the
        /// remaining arguments are a null, an empty string and true, and the timestamp is empty.
        /// </summary>
        public static MaterialProperty CreatePropertyType(CompositePropertyTypeHandle v5)
        {
            return new MaterialProperty
            (
                v5.Id,
                v5.Name,
                v5.Description,
                DataType.Text,
                null,
                string.Empty,
                true,
                Timestamp.Empty
            );
        }

    }

}
