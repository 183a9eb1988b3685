using System;
using System.Collections.Generic;

using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelProvider;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// This abstract class serves as the base for user-defined material handles, providing 
    /// common functionality for defining properties and managing their presentation and editing. 
    /// </summary>
    /// <typeparam name="T">
    /// The type of the user-defined material provider that this handle represents. 
    /// Must implement <see cref="IUserDefinedMaterialProvider"/>.
    /// </typeparam>
    public abstract class UserDefinedMaterialHandle<T> : UserDefinedMaterialHandle
        where T : class, IUserDefinedMaterialProvider
    {
        #region PropertyInfo

        /// <summary>
        /// Represents metadata about a material property's type, including how it's displayed and set.
        /// </summary>
        protected abstract class PropertyInfo
        {
            public MaterialPropertyType PropertyType
            {
                get { return _propertyType; }
            }

            /// <summary>
            /// Creates a presentation object for display purposes.
            /// </summary>
            /// <returns>
            /// A <see cref="PropertyPresentation"/> object, or null if no display is applicable.
            /// </returns>
            public abstract PropertyPresentation CreatePresentation();

            /// <summary>
            /// Creates a setter object for modifying the property value.
            /// </summary>
            /// <returns>
            /// A <see cref="PropertySetter"/> object, or null if the property is read-only.
            /// </returns>
            public abstract PropertySetter CreateSetter();

            /// <summary>
            /// Constructs an instance of the class with the specified material property type.
            /// </summary>
            /// <param name="propertyType">
            /// The material property type to associate with this instance.
            /// </param>
            public PropertyInfo(MaterialPropertyType propertyType)
            {
                _propertyType = propertyType;
            }

            private MaterialPropertyType _propertyType;
        }

        #endregion

        #region PropertyInfo<TType, TPresentation>

        /// <summary>
        /// Represents metadata for a material's read-only property of type <typeparamref name="TType"/>.
        /// Supports creating a presentation for display.
        /// </summary>
        /// <typeparam name="TType">
        /// The type of the material's property value.
        /// </typeparam>
        /// <typeparam name="TPresentation">
        /// The type of the presentation used to display the property value.
        /// Must implement <see cref="PropertyPresentation.IPropertyPresentation{TData}"/> and have a parameterless constructor.
        /// </typeparam>
        protected class PropertyInfo<TType, TPresentation> : PropertyInfo
            where TPresentation : PropertyPresentation, PropertyPresentation.IPropertyPresentation<TType>, new()
        {
            /// <summary>
            /// Initializes a new instance of the read-only property info.
            /// </summary>
            /// <param name="getter">
            /// A delegate that returns the property's value.
            /// </param>
            public PropertyInfo(MaterialPropertyType propertyType, Func<TType> getter)
                : base(propertyType)
            {
                // Both delegates are required, because CreatePresentation and CreateSetter call
                // them without a null check.
                if (getter == null)
                    throw new ArgumentNullException("getter");

                _getter = getter;
            }

            /// <summary>
            /// Creates and initializes a presentation object for the current property value.
            /// </summary>
            /// <returns>
            /// A <see cref="TPresentation"/> instance containing the formatted property value.
            /// </returns>
            public sealed override PropertyPresentation CreatePresentation()
            {
                // A fresh presentation is built on each call and filled with the value current at
                // that time, so it does not follow later changes.
                TPresentation presentation = new TPresentation();
                presentation.Initialize(_getter.Invoke());
                return presentation;
            }

            /// <summary>
            /// Gets the delegate used to retrieve the property's value.
            /// </summary>
            protected Func<TType> Getter
            {
                get { return _getter; }
            }

            /// <summary>
            /// Always returns <c>null</c> because the property is read-only.
            /// </summary>
            /// <returns>
            /// Always returns <c>null</c>.
            /// </returns>
            public override PropertySetter CreateSetter()
            {
                return null;
            }

            private Func<TType> _getter;
        }

        #endregion

        #region PropertyInfo<TType, TPresentation, TSetter>

        /// <summary>
        /// Represents metadata for a material's editable property of type <typeparamref name="TType"/>.
        /// Supports creating both a presentation for display and a setter for modifying the property value.
        /// </summary>
        /// <typeparam name="TType">
        /// The type of the material's property value.
        /// </typeparam>
        /// <typeparam name="TPresentation">
        /// The type of the presentation used to display the property.
        /// Must implement <see cref="PropertyPresentation.IPropertyPresentation{TData}"/>.
        /// </typeparam>
        /// <typeparam name="TSetter">
        /// The type of the setter used to modify the property value.
        /// Must implement <see cref="PropertySetter.IPropertySetter{TData}"/>.
        /// </typeparam>
        protected class PropertyInfo<TType, TPresentation, TSetter> :
            PropertyInfo<TType, TPresentation>
            where TPresentation : PropertyPresentation, PropertyPresentation.IPropertyPresentation<TType>, new()
            where TSetter : PropertySetter, PropertySetter.IPropertySetter<TType>, new()
        {
            /// <summary>
            /// Initializes a new instance of the read/write property info.
            /// </summary>
            /// <param name="getter">
            /// A delegate that returns the property's value.
            /// </param>
            /// <param name="setter">
            /// A delegate that sets the property's value.
            /// </param>
            public PropertyInfo(MaterialPropertyType propertyType, Func<TType> getter, Action<TType> setter)
                : base(propertyType, getter)
            {
                if (setter == null)
                    throw new ArgumentNullException("setter");

                _setter = setter;
            }

            /// <summary>
            /// Creates a <see cref="PropertySetter"/> configured to update the property's value through this instance.
            /// </summary>
            /// <returns>
            /// A <see cref="TSetter"/> instance used to set the property's value.
            /// </returns>
            public sealed override PropertySetter CreateSetter()
            {
                TSetter propertySetter = new TSetter();
                // The setter starts from the current value and writes back through the setter
                // delegate passed to the constructor.
                propertySetter.Initialize(Getter.Invoke(), _setter);
                return propertySetter;
            }

            private Action<TType> _setter;
        }

        #endregion

        #region Properties

        private readonly Dictionary<Guid, PropertyInfo> _propertyInformation = new Dictionary<Guid, PropertyInfo>();
        protected Dictionary<Guid, PropertyInfo> PropertyInformation
        {
            get { return _propertyInformation; }
        }

        public override PropertyValueCollection Properties
        {
            get
            {
                if (_properties == null)
                {
                    // Built lazily from the provider on first read, so a handle built from a
                    // provider loads its property values only when they are asked for. A handle
                    // made by key has no provider, so the collection is built from a null
                    // provider.
                    _properties = new PropertyValueCollection(_provider);
                }
                return _properties;
            }
        }

        protected T Provider
        {
            get { return _provider; }
            set { _provider = value; }
        }

        #endregion

        #region Life Cycle

        /// <summary>
        /// Used by the AppCat/Data/Material Category library when they have their UDM providers.
        /// </summary>
        internal UserDefinedMaterialHandle(T userDefinedMaterialProvider)
            : base(userDefinedMaterialProvider)
        {
            _provider = userDefinedMaterialProvider;
            // The value is read and discarded so the provider loads its user-defined material now,
            // while the handle is being built, rather than on first use.
            _ = userDefinedMaterialProvider.UserDefinedMaterial;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedMaterialHandle"/> class.
        /// </summary>
        public UserDefinedMaterialHandle(MaterialKey key, MaterialType materialType)
            : base(key, materialType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedMaterialHandle"/> class.
        /// </summary>
        /// <param name="material">The material.</param>
        public UserDefinedMaterialHandle(UserDefinedMaterialHandle material)
            : base(material)
        {
            // Copies each property value into a new handle, so edits to this copy never change the
            // source material. A null collection from the source stays null, and this getter then
            // rebuilds it from the provider on first read.
            _properties = CopyProperties(material.Properties);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedMaterialHandle"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="material">The material.</param>
        public UserDefinedMaterialHandle(string name, UserDefinedMaterialHandle material)
            : base(name, material)
        {
            _properties = CopyProperties(material.Properties);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedMaterialHandle"/> class.
        /// Used from within the UserDefinedMaterialManager.
        /// </summary>
        /// <param name="id">Id property for the item being copied.</param>
        /// <param name="material">The original item.</param>
        internal UserDefinedMaterialHandle(Guid id, UserDefinedMaterialHandle material)
            : base(id, material)
        {
            // Each copied property value is keyed by the source property's Id, unlike
            // CopyProperties, which builds new handles without passing an Id.
            _properties = new PropertyValueCollection();
            foreach (PropertyValueHandle data in material.Properties)
                _properties.Add(new PropertyValueHandle(data.Id, data));
        }

        public UserDefinedMaterialHandle(MaterialKey key, string name, string description
            , ApplicationGroup appCatGroup, bool isObsolete
            , IEnumerable<PropertyValueHandle> properties)
            : base(key, name, description, appCatGroup, isObsolete)
        {
            // The given property values are copied with their Ids into a collection this handle
            // owns, so the caller's sequence is not kept.
            _properties = new PropertyValueCollection();
            foreach (PropertyValueHandle data in properties)
                _properties.Add(new PropertyValueHandle(data.Id, data));
        }

        #endregion

        public sealed override void SetUserDefinedMaterial(UserDefinedMaterial userMaterial)
        {
            base.SetUserDefinedMaterial(userMaterial);
            // Dropping the cached collection makes the next read of Properties rebuild it, and the
            // change notice tells bound views to read it again.
            _properties = null;
            OnPropertyChanged("Properties");
        }

        internal sealed override void Rollback()
        {
            base.Rollback();

            // Properties that were never read have no pending edits, so there is nothing to roll
            // back.
            if (_properties != null)
            {
                _properties.Rollback();
            }
        }

        #region Query

        internal sealed override IUserDefinedMaterialProvider Commit(Transaction transaction,
            IUserDefinedMaterialCategoryProvider parentProvider, Common.Sync.DataSyncInfo syncInfo)
        {
            // The base commit runs first because it returns the provider that the property values
            // are written under.
            IUserDefinedMaterialProvider provider = base.Commit(transaction, parentProvider, syncInfo);

            // A null collection means no property was read or edited, so only the material itself
            // is committed.
            if (_properties != null)
            {
                _properties.Commit(transaction, provider, syncInfo);
            }
            // The caller gets the provider from the base commit whether or not any properties were
            // written.
            return provider;
        }

        protected override PropertyDisplayHandle GetShapeDisplayProperty(Guid idPropertyType)
        {
            // Only property types registered in PropertyInformation get a display handle; any
            // other id gives null.
            if (_propertyInformation.TryGetValue(idPropertyType, out PropertyInfo info))
            {
                PropertyPresentation presentation = info.CreatePresentation();
                // A PropertyInfo may return no presentation, and then the property is not shown.
                if (presentation != null)
                    return new PropertyDisplayHandle(info.PropertyType, presentation, false);
            }
            return null;
        }

        protected override PropertyEditHandle GetShapeEditProperty(Guid idPropertyType)
        {
            // Only registered property types can be edited. Read-only entries return a null
            // setter, so this method returns null for them too.
            if (_propertyInformation.TryGetValue(idPropertyType, out PropertyInfo info))
            {
                PropertySetter setter = info.CreateSetter();
                if (setter != null)
                    return new PropertyEditHandle(info.PropertyType, setter, false);
            }
            return null;
        }

        #endregion

        protected void OnCommitComplete(T arg)
        {
            // Once committed, the handle points at the provider written by the commit and has no
            // pending changes.
            _provider = arg;
            Altered = false;
        }

        #region Privates

        /// <summary>
        /// Creates a deep copy of a collection of <see cref="PropertyValueHandle"/> objects.
        /// </summary>
        /// <param name="propertyDataCollection">
        /// The collection of property data to copy. Can be <c>null</c>.
        /// </param>
        /// <returns>
        /// A new <see cref="PropertyValueCollection"/> containing copies of the specified property data, 
        /// or <c>null</c> if the input collection is <c>null</c>.
        /// </returns>
        private PropertyValueCollection CopyProperties(IEnumerable<PropertyValueHandle> propertyDataCollection)
        {
            // A null source stays null, so the Properties getter can later build the collection
            // from the provider.
            if (propertyDataCollection == null)
            {
                return null;
            }

            PropertyValueCollection properties = new PropertyValueCollection();
            foreach (PropertyValueHandle data in propertyDataCollection)
            {
                properties.Add(new PropertyValueHandle(data));
            }
            return properties;
        }

        #endregion

        #region Attributes

        private PropertyValueCollection _properties;
        private T _provider;

        #endregion
    }
}
