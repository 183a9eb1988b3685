#region

using System;
using System.Globalization;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.SyncService;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Data.SqlTypes;

#endregion

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Base for user-defined materials. All values are kept as string property values keyed by
    /// property id, and typed accessors convert them both ways.
    /// </summary>
    [Serializable]
    public class UserDefinedMaterial : Material, IUserdefinedMaterial
    {
        /// <summary>
        /// used to determine if changes were made.
        /// </summary>
        private bool _dummyFlag;         
        
        /// <summary>
        /// CopyEntityCollection marks the collection for copying together with the entity.
        /// </summary>
        [CopyEntityCollection]
        private readonly EntityCollection<IMaterialPropertyValue> _materialPropertyValues = new EntityCollection<IMaterialPropertyValue>();

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedMaterial"/> class.
        /// </summary>
        public UserDefinedMaterial()
        {        
            _isComposite = false;
            _isUserDefined = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedMaterial"/> class.
        /// </summary>
        /// <param name="id">The Material id.</param>
        /// <param name="name">The name.</param>
        /// <param name="materialCategoriesId">The materialCategoriesId.</param>
        /// <param name="materialPropertyIds">The materialPropertyIds.</param>
        public UserDefinedMaterial(Guid id, string name, Guid materialCategoriesId, System.Collections.Generic.IEnumerable<Guid> materialPropertyIds)
            : this()
        {            
            this._id = id;
            this._name = name;
            this._materialCategoriesId = materialCategoriesId;
            if (materialPropertyIds != null)
                this._materialPropertyValues.AddRange(materialPropertyIds.Select(guid => new MaterialPropertyValue(guid, string.Empty)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedMaterial"/> class.
        /// </summary>
        /// <param name="materialsId">The materials id.</param>
        /// <param name="name">The name.</param>
        /// <param name="isObsolete">if set to <c>true</c> [is obsolete].</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="materialCategoriesId">The materialCategoriesId.</param>
        public UserDefinedMaterial(Guid materialsId, string name, string description, Guid? imagesID, object image, Guid materialCategoriesId, bool isObsolete, SqlBinary timestamp) : 
            base(materialsId, materialCategoriesId, name, description, string.Empty, string.Empty, imagesID, image, false, true, isObsolete, timestamp)
        {
            this._name = name;
        }

        /// <summary>
        /// Gets the type of the material.
        /// </summary>
        /// <value>The type of the material.</value>
        public override MaterialClassType MaterialClassType { get { return MaterialClassType.UserDefinedMaterial; } }

        /// <summary>
        /// Gets the material property values associated with the user defined material.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IMaterialPropertyValue> MaterialPropertyValues { get { return _materialPropertyValues; } }

        /// <summary>
        /// Gets the <see cref="IMaterialPropertyValue"/> whose material property has the specified name.
        /// </summary>
        public IMaterialPropertyValue this[string name]
        {
            get
            {
                // Entries whose MaterialProperty is not loaded never match by name; look them up
                // by id instead.
                return _materialPropertyValues.FirstOrDefault(item => item.MaterialProperty != null && item.MaterialProperty.Name == name);
            }
        }

        internal EntityCollection<IMaterialPropertyValue> MaterialPropertyValueCollection { get { return _materialPropertyValues; } }

        /// <summary>
        /// Copies the values of matching material property values from the specified material.
        /// </summary>
        /// <param name="material">The material.</param>
        public virtual bool CopyPropertiesFrom(IMaterial material)
        {
            // Copies only between materials of exactly the same class type; otherwise it returns
            // false and changes nothing.
            if (material.MaterialClassType == this.MaterialClassType)
            {
                IUserdefinedMaterial userdefMaterial = material as IUserdefinedMaterial;
                if (userdefMaterial != null)
                {
                    // A cast to the concrete MaterialPropertyValue throws if the source holds any
                    // other IMaterialPropertyValue type.
                    foreach (MaterialPropertyValue mpv in userdefMaterial.MaterialPropertyValues)
                    {
                        IMaterialPropertyValue propertyValue = GetPropertyValue(mpv.PropertyId);
                        if (propertyValue == null)
                        {
                            propertyValue = new MaterialPropertyValue
                                                {
                                MaterialProperty = mpv.MaterialProperty,
                                PropertyId = mpv.PropertyId,
                                IsConsumerModifiable = mpv.IsConsumerModifiable
                            };
                            // Properties missing here are added with the source's metadata, so a
                            // copy can gain extra non-standard properties.
                            AddPropertyValue(propertyValue);                            
                        }
                        propertyValue.Value = mpv.Value;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a material property value if no value with the same property id exists yet.
        /// </summary>
        /// <param name="mpv">The material property value.</param>
        public virtual bool AddPropertyValue(IMaterialPropertyValue mpv)
        {
            if (mpv == null)
                throw new ArgumentException("mpv");

            // Property ids stay unique: a duplicate is refused with false and the existing value
            // is kept.
            if (GetPropertyValue(mpv.PropertyId) == null)
            {
                _materialPropertyValues.Add(mpv);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the IMaterialPropertyValue with the specified property id
        /// </summary>
        /// <param name="id">The property id.</param>
        public IMaterialPropertyValue GetPropertyValue(Guid id)
        {
            return _materialPropertyValues.FirstOrDefault(item => item.PropertyId == id);
        }

        /// <summary>
        /// Removes a material property value if it already exist and it is not standard.
        /// </summary>
        /// <param name="id">The id.</param>
        public bool RemovePropertyValue(Guid id)
        {
            IMaterialPropertyValue mpv = GetPropertyValue(id);
            // Standard properties are never removed this way; only RemoveStandardProperty drops
            // them.
            if (mpv != null && !mpv.IsStandard)
            {
                _materialPropertyValues.Remove(mpv);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="propId">The prop id.</param>
        protected T GetPropertyValue<T>(Guid propId)
        {
            IMaterialPropertyValue mpv = GetPropertyValue(propId);
            var value = mpv != null ? mpv.Value : string.Empty;
            var type = typeof(T);

            // An empty string becomes the default value, except when T is string. A missing entry
            // is treated the same as an empty one.
            if (!string.IsNullOrEmpty(value) || type == typeof(string))
            {
                if (type.IsEnum)
                    return (T)Enum.Parse(type, value, true);
                // Parsed with the invariant culture to match how values are written; a malformed
                // string throws here.
                return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }

            return default(T);
        }

        /// <summary>
        /// Adds the standard property.
        /// </summary>
        /// <param name="propertyId">The propertyId.</param>
        protected void AddStandardProperty(Guid propertyId)
        {
            MaterialPropertyValue mpv1 = GetPropertyValue(propertyId) as MaterialPropertyValue;

            if (mpv1 == null)
            {
                mpv1 = new MaterialPropertyValue(propertyId, string.Empty);
                _materialPropertyValues.Add(mpv1);
            }
            // An existing value is kept and only marked as standard, so a value loaded earlier
            // survives the constructor.
            mpv1.IsStandard = true;
        }

        /// <summary>
        /// Adds the standard property.
        /// </summary>
        /// <param name="propId">The property id.</param>
        /// <param name="propVal">The propVal.</param>
        protected void AddStandardProperty<T>(Guid propId, T propVal)
        {
            MaterialPropertyValue mpv = GetPropertyValue(propId) as MaterialPropertyValue;

            if (mpv == null)
            {
                mpv = new MaterialPropertyValue {PropertyId = propId};
                _materialPropertyValues.Add(mpv);
            }
            // Unlike the overload without a value, this one always overwrites any existing value.
            mpv.Value = Convert.ToString(propVal, CultureInfo.InvariantCulture);            
            mpv.IsStandard = true;
        }

        /// <summary>
        /// Removes the standard property.
        /// </summary>
        /// <param name="propertyId">The property id.</param>
        protected void RemoveStandardProperty(Guid propertyId)
        {
            IMaterialPropertyValue mpv = GetPropertyValue(propertyId) as IMaterialPropertyValue;
            if (mpv != null)
            {
                _materialPropertyValues.Remove(mpv);
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="propId">The prop id.</param>
        /// <param name="propName">The prop name.</param>
        /// <param name="value">The value.</param>
        protected bool SetPropertyValue<T>(Guid propId, string propName, T value)
        {
            IMaterialPropertyValue propVal = GetPropertyValue(propId);
            if (propVal != null)
            {
                propVal.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
                 // The change event fires even when the value has not changed.
                 OnPropertyChanged(propName);
                return true;
            }
            // Returns false with no change when the property was never added to this material.
            return false;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Clone of this Material.</returns>
        public override object Clone()
        {
            return DeepCopy();
        }

        /// <summary>
        /// Checks whether the entity has changed compared to the supplied target.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="target"></param>
        /// <returns>
        /// True if there are changes in the entity.
        /// </returns>
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            bool? baseResult = base.CheckIfHasChanges(context, target);
            if (baseResult == true)
            {
                return true;
            }

            UserDefinedMaterial tgt = target as UserDefinedMaterial;
            if (tgt == null)
            {
                return true;
            }

            // The flag is copied across before comparing, so it only differs when a standard
            // property differs below.
            tgt._dummyFlag = _dummyFlag;
            if (_description == tgt._description &&
                _id == tgt._id &&
                ImagesID == tgt.ImagesID &&
                _isComposite == tgt._isComposite &&
                _isUserDefined == tgt._isUserDefined &&
                _materialCategoriesId == tgt._materialCategoriesId &&
                _name == tgt._name &&
                _xmlExtension == tgt._xmlExtension &&
                IsObsolete == tgt.IsObsolete)
            {
                // check are our properties the same as the target ones.
                foreach (MaterialPropertyValue standardPropertyValue in _materialPropertyValues.Where(mpv => mpv.IsStandard))
                {
                    IMaterialPropertyValue targetPropertyValue = tgt.GetPropertyValue(standardPropertyValue.PropertyId);
                    if (targetPropertyValue != null)
                    {
                        if (standardPropertyValue.Value != targetPropertyValue.Value)
                        {
                            tgt._dummyFlag = !_dummyFlag;
                            baseResult = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                baseResult = true;
            }
            return baseResult == true;          
        }
    }
}
