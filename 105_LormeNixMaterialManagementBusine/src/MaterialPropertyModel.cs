/*
 * Wraps one material property by id, holding its property type handle, its business entity and a
 * cached name and user-defined flag. A model made from an id alone looks its handle up in the data
 * handle on the first Handle read and copies the name and flag from it then; Clear returns the
 * model to that state. The entity is built from the handle on demand. Name and IsUserDefined do
 * not trigger the lookup, so they stay null and false until Handle or IsValid has been read.
 */
using LormeNix.Foundation.Units;
using LormeNix.Materials.ModelAccess;
using System;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class MaterialPropertyModel
    {
        #region Fields

        private readonly Guid _key;
        /// <summary>
        /// True while the handle still has to be fetched. The id constructor and Clear set it, and
        /// the first Handle read resets it, so the lookup runs at most once between clears.
        /// </summary>
        private bool _refreshHandle;
        private readonly DataModel _parent;
        private BusinessEntities.MaterialProperty _entity;
        private PropertyTypeHandle _handle;
        private string _name;
        private bool _isUserDefined;

        #endregion

        #region Properties

        public Guid Key
        {
            get { return _key; }
        }

        public Guid Id
        {
            get { return _key; }
        }

        /// <summary>
        /// Reading IsValid can trigger the one-time handle lookup.
        /// </summary>
        public bool IsValid
        {
            get { return Handle!=null; }
        }

        internal DataModel Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Returns null for an invalid model. Otherwise the entity is built from the handle once
        /// and kept until Clear.
        /// </summary>
        public BusinessEntities.MaterialProperty Entity
        {
            get
            {
                if (_entity==null)
                {
                    if (!IsValid)
                    {
                        return null;
                    }
                    _entity = CreatePropertyType(Handle);
                }

                return _entity;
            }
        }

        public PropertyTypeHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    _refreshHandle = false;

                    // A null result leaves the name and flag as they were. Because the refresh
                    // flag is already off, later reads keep returning null without searching
                    // again.
                    _handle = _parent.DataHandle.PropertyTypeCollection.Find(Id);

                    if (_handle!=null)
                    {
                        _name = _handle.Name;
                        _isUserDefined = _handle.IsUserDefined;
                    }
                }

                return _handle;
            }
        }

        public string Name
        {
            get { return _name; }
        }

        public bool IsUserDefined { get { return _isUserDefined; } }
        #endregion

        #region Constructor

        internal MaterialPropertyModel(Guid key, DataModel parent)
        {
            _key = key;
            _parent = parent;
            _entity = null;
            _handle = null;
            _refreshHandle = true;

            _name = null;
            _isUserDefined = false;
        }

        /// <summary>
        /// The key is taken from the handle, while the name and user-defined flag come from the
        /// entity.
        /// </summary>
        internal MaterialPropertyModel(BusinessEntities.MaterialProperty entity, PropertyTypeHandle handle, DataModel parent)
        {
            _key = handle.Id;
            _parent = parent;
            _entity = entity;
            _handle = handle;
            _refreshHandle = false;

            _name=entity.Name;
            _isUserDefined = entity.IsUserDefined;
        }

        internal MaterialPropertyModel(PropertyTypeHandle handle, DataModel parent)
        {
            _key = handle.Id;
            _parent = parent;
            _entity = null;
            _handle = handle;
            _refreshHandle = false;

            _name = handle.Name;
            _isUserDefined = _handle.IsUserDefined;
        }

        #endregion

        #region Methods
        internal void Clear()
        {
            _entity = null;
            _handle = null;
            _refreshHandle = true;

            _name = null;
            _isUserDefined = false;
        }

        /// <summary>
        /// Always wraps the handle's measurement type as a non-null value, so a handle value of 0
        /// becomes that enum's zero member rather than null. The entity is created with an empty
        /// timestamp.
        /// </summary>
        public static BusinessEntities.MaterialProperty CreatePropertyType(PropertyTypeHandle v5)
        {
            var measurementType = new MeasurementType?((MeasurementType)v5.MeasurementType);
            var propertytype = new BusinessEntities.MaterialProperty(v5.Id, v5.Name, v5.Description, (LormeNix.MaterialManagement.BusinessEntities.DataType)v5.DataType, measurementType, v5.EnumType, v5.IsUserDefined, Materials.Model.Timestamp.Empty);
            return propertytype;
        }
        #endregion
    }
}
