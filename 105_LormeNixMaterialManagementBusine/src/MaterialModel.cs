/*
 * Presents one material from a category's material collection and caches its name, alias,
 * description and flags so they stay readable without the handle. The handle is found lazily
 * through the owning MaterialCategoryModel. While the model holds the handle, it listens to the
 * handle's PropertyChanged event and recopies those fields. Clear restores the invalid defaults
 * and schedules a fresh lookup. Entity builds a business Material from the handle once, then lets
 * the shared manufacturer cache attach a licensed manufacturer and copies the category name from
 * the category cache.
 */
using System;
using System.ComponentModel;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public sealed class MaterialModel : IMaterialModel
    {
        private bool _refreshHandle;
        private readonly MaterialKey _key;
        private readonly MaterialCategoryModel _matCatModel;

        private LormeNix.MaterialManagement.BusinessEntities.Material _entity;
        private MaterialHandle _handle;

        private string _description;
        private string _originalName;
        private string _alias;

        private bool _isObsolete;
        private bool _isComposite;

        public MaterialKey Key { get { return _key; } }

        //--------------------------------------------------
        //  Interface implementation
        public MaterialKey          MaterialKey         { get { return _key; } }
        public Guid                 Id                  { get { return _key.EntityID; } }
        public Guid                 MaterialCategoryId  { get { return _key.MaterialCategoryKey; } }

        /// <summary>
        /// Reading this can trigger the handle lookup, so every getter that checks IsValid may
        /// resolve the handle and subscribe to it.
        /// </summary>
        public bool                 IsValid             { get { return MaterialHandle != null; } }
        public MaterialCategoryModel MaterialCategory   { get { return _matCatModel; } }

        public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial Entity
        {
            get
            {
                if (_entity == null)
                {
                    if (!IsValid)
                    {
                        return null;
                    }

                    // Realize needs the created entity, so it runs after creation. The category
                    // name is set only when the category cache holds the entity's
                    // MaterialCategoriesId; otherwise it is not assigned here.
                    _entity = MaterialExchange.CreateMaterial(MaterialHandle);
                    DataModel.Instance.ManufacturerCache.Realize(_entity);

                    MaterialCategoryModel matCatModel ;
                    if (DataModel.Instance.MaterialCategoryCache.TryGetValue(_entity.MaterialCategoriesId, out matCatModel))
                    {
                        _entity.MaterialCategoriesName = matCatModel.Entity.Name;
                    }
                }
                return _entity;
            }
        }

        public IMaterialProduct Handle          { get { return MaterialHandle; } }

        public MaterialHandle   MaterialHandle
        {
            get
            {
                if (_refreshHandle)
                {
                    // Cleared before the category check, so if the category is invalid this
                    // returns null now, and later reads return the still-null handle without
                    // retrying until Clear runs.
                    _refreshHandle = false;
                    if (!_matCatModel.IsValid)
                    {
                        return null;
                    }
                    // Matches by Id only within this category's collection; no match leaves the
                    // handle null and makes no subscription.
                    _handle = _matCatModel.Handle.MaterialCollection.FirstOrDefault(m => m.Id == Id);
                    if (_handle != null)
                    {
                        UpdateFieldsFromHandle();
                        // Subscribes once per resolved handle; Clear unsubscribes before dropping
                        // the reference.
                        _handle.PropertyChanged += OnHandlePropertyChanged;
                    }
                }
                return _handle;
            }
        }

        //--------------------------------------------------
        //  Public Properties
        public string Name
        {
            get
            {
                if (!IsValid)
                {
                    return string.Empty;
                }
                // Alias wins when it has any non-whitespace text; for example, an alias of two
                // spaces falls back to the original name.
                if (!string.IsNullOrWhiteSpace(_alias))
                {
                    return _alias;
                }
                return _originalName;
            }
        }

        public string Description
        {
            get
            {
                if (!IsValid)
                {
                    return string.Empty;
                }
                return _description;
            }
        }

        public string OriginalName
        {
            get
            {
                if (!IsValid)
                {
                    return string.Empty;
                }
                return _originalName;
            }
        }

        public string Alias
        {
            get
            {
                if (!IsValid)
                {
                    return string.Empty;
                }
                return _alias;
            }
        }

        public bool IsObsolete
        {
            get
            {
                if (!IsValid)
                {
                    // An unresolved material is reported obsolete, matching the default that Clear
                    // sets.
                    return true;
                }
                return _isObsolete;
            }
        }

        /// <summary>
        /// Unlike the other getters, this skips IsValid, so it never triggers a lookup and returns
        /// the cached flag, which is false after Clear.
        /// </summary>
        public bool IsComposite         { get { return _isComposite; } }

        internal MaterialModel(MaterialKey key, MaterialCategoryModel matCatModel)
        {
            _key = key;
            _matCatModel = matCatModel;

            // Clear doubles as initialisation here: the handle is unresolved, a refresh is pending
            // and the fields hold the invalid defaults.
            Clear();
        }

        internal MaterialModel(LormeNix.MaterialManagement.BusinessEntities.Material entity, MaterialHandle handle, MaterialCategoryModel matCatModel)
        {
            _key        = handle.Key;
            _matCatModel = matCatModel;

            _entity     = entity;
            _handle     = handle;
            _refreshHandle = false;

            UpdateFieldsFromHandle();
            // The handle is already known, so the fields are copied now and the subscription is
            // made once, just as MaterialHandle does after a lookup.
            _handle.PropertyChanged += OnHandlePropertyChanged;
        }

        internal MaterialModel(MaterialHandle handle, MaterialCategoryModel matCatModel)
        {
            _key        = handle.Key;
            _matCatModel = matCatModel;

            _entity     = null;
            _handle     = handle;
            _refreshHandle = false;

            UpdateFieldsFromHandle();
            _handle.PropertyChanged += OnHandlePropertyChanged;
        }

        public MaterialModel(LormeNix.MaterialManagement.BusinessInterfaces.IMaterial entity)
        {
            _key = entity.Key;
            _matCatModel = DataModel.Instance.MaterialCategoryCache[_key.MaterialCategoryKey];

            // The cast throws InvalidCastException if entity is not a business Material.
            _entity = (LormeNix.MaterialManagement.BusinessEntities.Material)entity;
            _handle = null;
            // With no handle and no refresh pending, IsValid stays false, so the string getters
            // return empty and IsObsolete returns true, while Entity and IsComposite return the
            // copied values.
            _refreshHandle = false;

            _originalName   = _entity.OriginalName;
            _alias          = _entity.Alias;
            _description    = _entity.Description;
            _isObsolete     = _entity.IsObsolete;
            _isComposite    = _entity.IsComposite;
        }

        internal void Clear()
        {
            _entity = null;
            if (_handle != null)
            {
                _handle.PropertyChanged -= OnHandlePropertyChanged;
            }
            _handle = null;
            _refreshHandle = true;

            _originalName   = string.Empty;
            _alias          = string.Empty;
            _description    = string.Empty;
            _isObsolete     = true;
            _isComposite    = false;
        }

        private void UpdateFieldsFromHandle()
        {
            _originalName = _handle.OriginalName;
            _alias        = _handle.Alias;
            _description  = _handle.Description;
            _isObsolete   = _handle.IsObsolete;
            // Composite-ness comes from the handle's runtime type, not from a property.
            _isComposite  = _handle is CompositeMaterialHandle;
        }

        private void OnHandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every change recopies all cached fields, whichever property the event names.
            UpdateFieldsFromHandle();
        }
    }
}
