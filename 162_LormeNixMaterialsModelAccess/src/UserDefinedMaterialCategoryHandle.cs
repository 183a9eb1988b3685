/*
 * Abstract base for material categories that users can manage, adding caching and lookups on top
 * of subclass hooks. BuildPropertyTypeCache builds three lists together from the hooks: display
 * types, edit types and property accessors. They stay cached until ClearPropertyTypeCache drops
 * them. For categories that are not predefined, property definitions missing from the edit list
 * are wrapped and appended to both type lists. The material collection, created on first access,
 * backs cloning and the value getters, while GetPropertyFilters gathers each display property's
 * distinct values across the given materials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.ModelAccess
{
    // base class for user defined (or "manageable by user") material categories
    public abstract class UserDefinedMaterialCategoryHandle : UserMaterialCategoryHandle
    {
        /// <summary>
        /// The three caches are filled together, and null means not yet built; any one of them
        /// being null triggers a full rebuild.
        /// </summary>
        private MaterialPropertyType[] _propertyTypesForDisplay;
        private PropertyAccessor[] _propertyAccessors;
        private MaterialPropertyType[] _propertyTypesForEdit;
        /// <summary>
        /// Copied into an array at construction, so later changes to the source list do not show
        /// here.
        /// </summary>
        private readonly Guid[] _idApplicationMaterialCategoryList;
        private UserDefinedMaterialCollection _materialCollection;

        public abstract UserDefinedMaterialHandle CreateMaterial(MaterialType materialType);

        // create a handle for an existing material
        public abstract UserDefinedMaterialHandle CreateHandle(IUserDefinedMaterialProvider materialProvider);

        protected abstract void ClearRealPropertyCache();
        protected abstract void BuildRealPropertyTypes(Dictionary<Guid, PropertyDefinitionHandle> lookup);
        protected abstract IEnumerable<MaterialPropertyType> GetPropertyTypesForDisplay();
        protected abstract IEnumerable<PropertyAccessor> GetPropertyAccessors();
        protected abstract IEnumerable<MaterialPropertyType> GetPropertyTypesForEdit();

        private IUserDefinedMaterialCategoryProvider Provider { get { return (IUserDefinedMaterialCategoryProvider)__provider; } }

        /// <summary>
        /// A category counts as new while no provider is attached; Provider then yields null as
        /// well.
        /// </summary>
        public bool IsNew { get { return __provider == null; } }
        public IEnumerable<Guid> ApplicationMaterialCategoryIDs { get { return _idApplicationMaterialCategoryList; } }

        protected override bool IsMaterialCollectionInstantiated { get { return _materialCollection != null; } }
        public override MaterialCollection MaterialCollection
        {
            get
            {
                // Created on first access; IsMaterialCollectionInstantiated reports whether that
                // has happened without forcing it.
                if (_materialCollection == null) _materialCollection = GetMaterialCollection();
                return _materialCollection;
            }
        }
        public override bool ShowAliasColumn { get { return false; } }

        internal UserDefinedMaterialCategoryHandle(IUserMaterialCategoryProvider materialCategoryProvider) : base(materialCategoryProvider)
        {
            _idApplicationMaterialCategoryList = __provider.ApplicationCategoryIds.ToArray();
        }

        // for new material categories
        public UserDefinedMaterialCategoryHandle(Guid id, IEnumerable<Guid> idApplicationMaterialCategoryList) : base(id, idApplicationMaterialCategoryList)
        {
            _idApplicationMaterialCategoryList = idApplicationMaterialCategoryList.ToArray();
        }

        public UserDefinedMaterialCategoryHandle(MaterialCategory matCat) : base(matCat)
        {
            _idApplicationMaterialCategoryList = matCat.ApplicationGroup.Applications.ToArray();
        }

        private UserDefinedMaterialCollection GetMaterialCollection()
        {
            return new UserDefinedMaterialCollection(Provider, this);
        }

        // clone a material handle (add the cloned material to the category material collection)
        public virtual UserDefinedMaterialHandle CreateFromClone(string name, MaterialDisplayHandle materialToClone)
        {
            // Throws when the material does not implement ICloneMaterial. The clone is made under
            // this category's Id and added through MaterialCollection, which creates the
            // collection if needed.
            var materialProvider = materialToClone.Material as ICloneMaterial;
            if (materialProvider == null) throw new ApplicationException("Program error: expecting a cloneable material.");
            var clonedMaterial = materialProvider.Clone(name, this.Id, false);
            this.MaterialCollection.Add(clonedMaterial);
            return clonedMaterial;
        }

        public override void ClearPropertyTypeCache()
        {
            // Clears the subclass's real property cache along with the three lists, so the next
            // call to any getter below rebuilds all of them from the current definitions.
            ClearRealPropertyCache();
            _propertyTypesForDisplay = null;
            _propertyAccessors = null;
            _propertyTypesForEdit = null;
        }

        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            // The propertyTypes argument is used only during a rebuild; once the lists are cached,
            // later calls return the same array even when given a different collection.
            if (_propertyTypesForDisplay == null) BuildPropertyTypeCache(propertyTypes);
            return _propertyTypesForDisplay;
        }

        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            if (_propertyAccessors == null) BuildPropertyTypeCache(propertyTypes);
            return _propertyAccessors;
        }
        public override IEnumerable<MaterialPropertyType> GetEditPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            if (_propertyTypesForEdit == null) BuildPropertyTypeCache(propertyTypes);
            return _propertyTypesForEdit;
        }

        /// <summary>
        /// Returns defaultValue when the lookup has no definition for the id, and otherwise a new T
        /// built with that definition's display unit type.
        /// </summary>
        protected T CreateRealProperty<T>(Dictionary<Guid, PropertyDefinitionHandle> lookup, Guid propertyId, T defaultValue)
            where T : RealPropertyType, new()
        {
            PropertyDefinitionHandle propDef;
            if (!lookup.TryGetValue(propertyId, out propDef)) return defaultValue;
            return RealPropertyType.Create<T>(propDef.DisplayUnitType);
        }

        internal void BuildPropertyTypeCache(PropertyTypeCollection propertyTypes)
        {
            // Definitions are keyed by property type id. BuildRealPropertyTypes runs before the
            // three list hooks, so whatever a subclass builds from the lookup exists when those
            // hooks run.
            var idLookup = PropertyDefinitionCollection.GetLookupByPropertyTypeID();
            BuildRealPropertyTypes(idLookup);
            var display = GetPropertyTypesForDisplay();
            var accessors = GetPropertyAccessors();
            var edit = GetPropertyTypesForEdit();

            // Predefined categories take the hook results as they are, with no user-declared types
            // appended.
            if (IsPredefined)
            {
                _propertyTypesForDisplay = display.ToArray();
                _propertyAccessors = accessors.ToArray();
                _propertyTypesForEdit = edit.ToArray();
                return;
            }
            // Ids come from the edit list only. Each definition whose id is missing there gets
            // wrapped: with edit ids A and B and definitions for A, B, C and D, wrappers for C and
            // D are appended in display name order.
            var predefIds = new HashSet<Guid>(edit.Select(p => p.PropertyTypeID));
            var unexpected = new List<UserDeclaredPropertyType>();
            foreach (var item in idLookup)
            {
                // skip it if it's predefined
                if (predefIds.Contains(item.Key)) continue;
                var propertyType = propertyTypes.Find(item.Key);
                unexpected.Add(new UserDeclaredPropertyType(propertyType, item.Value));
            }

            var displayResult = display.ToList();
            displayResult.AddRange(unexpected.OrderBy(t => t.DisplayName));
            _propertyTypesForDisplay = displayResult.ToArray();

            _propertyAccessors = accessors.ToArray();

            var editResult = edit.ToList();
            // As in the display list, user-declared types follow the predefined ones, sorted by
            // display name.
            editResult.AddRange(unexpected.OrderBy(t => t.DisplayName));
            _propertyTypesForEdit = editResult.ToArray();
        }

        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {

            // Keyed by property type id; when an id repeats, the first property type is kept. Each
            // entry pairs the type with the set of distinct presentations found.
            var lookup = new Dictionary<Guid, KeyValuePair<MaterialPropertyType, HashSet<PropertyPresentation>>>();
            foreach (var property in GetDisplayPropertyTypes(data.PropertyTypeCollection))
            {
                if(!lookup.ContainsKey(property.PropertyTypeID)) lookup.Add(property.PropertyTypeID, new KeyValuePair<MaterialPropertyType, HashSet<PropertyPresentation>>( property, new HashSet<PropertyPresentation>()));
            }

            // Every material must be a UserDefinedMaterialHandle, since the loop casts each one.
            // Missing values add nothing, and equal presentations collapse into one entry in the
            // set.
            foreach (UserDefinedMaterialHandle material in materials)
            {
                foreach (var pair in lookup)
                {
                    var propValue = material[pair.Value.Key];
                    if (propValue != null) pair.Value.Value.Add(propValue.PropertyPresentation);
                }
            }
            // The result is built lazily when enumerated. Each filter lists its values sorted by
            // Text, with labels from ConvertToText. Its predicate accepts a material that has no
            // value for the property under every filter value, and otherwise compares
            // presentations with Equals.
            return lookup.Select(pair => new PropertyFilter(
                        pair.Value.Key,
                        pair.Value.Value.OrderBy(v => v.Text).Select(v => new FilterValue(ConvertToText(data, v, pair.Value.Key), v)),
                        (m, v) => { var propValue = ((UserDefinedMaterialHandle)m)[pair.Value.Key]; return propValue == null ? true : propValue.PropertyPresentation.Equals(v); })
            );
        }

        private string ConvertToText(DataHandle data, PropertyPresentation presentation, MaterialPropertyType type)
        {

            // Float presentations are formatted by DataHandle.RealConverter together with the
            // property type.
            var fltPresentation = presentation as PropertyPresentation.FloatPresentation;
            if (fltPresentation != null) return DataHandle.RealConverter(fltPresentation.Value, type);

            var udPresentation = presentation as PropertyPresentation.UserDefinedPresentation;
            if (udPresentation != null)
            {
                // For enum types, the resource key is the type's pattern filled with the text, so
                // HangerGroupEnum_{0} with 3 gives HangerGroupEnum_3. ResourceManager.GetString
                // yields null when no such resource exists.
                if (type.Type == MaterialPropertyType.TypeEnum.Enum) return Resource.ResourceManager.GetString(string.Format(type.PropertyValueResString, presentation.Text));
                float single;
                // Other user-defined text that parses as a float is formatted as a real value;
                // anything else falls through to the raw text.
                if (float.TryParse(udPresentation.Text, out single)) return DataHandle.RealConverter(single, type);
            }
            return presentation.Text;
        }

        public override UnitBaseGroup GetUnitBaseGroup()
        {
            // Every category of this kind reports piece units.
            return UnitBaseGroup.Piece;
        }

        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Each value getter scans the material collection for the key, creating the collection
            // if needed. It then finds the property by the Guid's string form, and returns null
            // when either the material or the property is missing.
            var matHandle = MaterialCollection.OfType<UserDefinedMaterialHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (matHandle != null)
            {
                var property = matHandle.Properties.Find(propertyId.ToString());
                if (property != null) return property.ValueAsEnum;
            }
            return null;
        }

        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        { 
            var matHandle = MaterialCollection.OfType<UserDefinedMaterialHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (matHandle != null)
            {
                var property = matHandle.Properties.Find(propertyId.ToString());
                float floatValue;
                // The result is also null when the stored text does not parse as a float.
                if (property != null && float.TryParse(property.Value, out floatValue))
                    return floatValue;
            }
            return null;
        }

        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var matHandle = MaterialCollection.OfType<UserDefinedMaterialHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (matHandle != null)
            {
                var property = matHandle.Properties.Find(propertyId.ToString());
                if (property != null) return property.Value;
            }
            return null;
        }
    }
}
