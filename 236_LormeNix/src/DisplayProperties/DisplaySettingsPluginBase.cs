using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Infrastructure.UI.DisplaySettings;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Base class for display settings where only UI properties are to be supported
    /// </summary>
    /// <remarks>
    /// Inherit from <see cref="DisplayFacilitySettingsPlugin"/> if your entity also
    /// has access to the Facility settings
    /// </remarks>
    public abstract class DisplaySettingsPluginBase : IDisplayPropertiesCategorized, IDisplaySettingsProvider, ICustomTypeDescriptor
    {
        #region Constructors

        #endregion


        //-------------------------------------
        #region Public properties
        /// <summary>
        /// Gets the settings entity.
        /// </summary>
        public abstract ISettingsPluginProperties Entity { get; }


        /// <summary> 
        /// Gets the caption to use when listing the properties in the property grid. 
        /// </summary>
        /// <remarks>Displays after the UI tiem and the location, to minimise clashes with existing category names.</remarks> 
        public abstract string DisplayPropertyName { get; }

        /// <summary> 
        /// Gets the display name of the settings plugin
        /// </summary>
        /// <remarks>Displays in the UI tree view under the Settings tree.</remarks>
        public abstract string DisplayPropertyTypeName { get; }

        /// <summary>
        /// Gets the ID of the anchored display settings
        /// </summary>
        public abstract Guid SettingsID { get; }

        /// <summary>
        /// Gets the anchored display settings
        /// </summary>
        /// <returns></returns>
        public abstract IDisplaySettings GetDisplaySettings();

        /// <summary>
        /// Returns the entity to be used with IDisplaySettingProxy e.g. for PropertyChange logging of the settings
        /// </summary>
        public virtual object EntityDataAccessor
        {
            // Used as the component key when DisplaySettings wraps an Entity that is not already a
            // composite.
            get { return Entity; }
        }
        /// <summary>
        /// Gets the display settings composite.
        /// </summary>
        /// <remarks>
        /// Suggested use is to return an anti-corrosion layer allowing system settings to 
        /// interact directly with system and have control/separation UI system settings.
        /// </remarks>
        protected DisplaySettingsComposite DisplaySettings
        {
            get
            {
                // Built once on first access and cached; later changes to Entity or to
                // GetDisplaySettings are not picked up.
                if (_displaySettings == null)
                {
                    // An Entity that already is a composite is used as it is, and
                    // GetDisplaySettings is then never called here.
                    _displaySettings = Entity as DisplaySettingsComposite;

                    if (_displaySettings == null)
                    {
                        _displaySettings = new DisplaySettingsComposite();
                        _displaySettings.Add(EntityDataAccessor, GetDisplaySettings());
                    }

                    // Handlers are attached only during this first build, so proxies added to the
                    // composite afterwards are not subscribed.
                    foreach (IDisplaySettingProxy displaySetting in _displaySettings)
                    {
                        displaySetting.DisplaySettings.ValueChanged += OnValueChanged;
                    }
                }
                return _displaySettings;
            }
        }


        /// <summary>
        /// Gets the original type descriptor.
        /// </summary>
        protected ICustomTypeDescriptor OriginalTypeDescriptor
        {
            get
            {
                if( _originalTypeDescriptor == null )
                {
                    // Cached on first use. It describes Entity, not this wrapper, so the
                    // attribute, name, converter, editor, default and event queries below all
                    // report Entity's metadata.
                    _originalTypeDescriptor = TypeDescriptor.GetProvider( Entity ).GetTypeDescriptor( Entity );
                }
                return _originalTypeDescriptor;
            }
        }
        #endregion


        //-------------------------------------
        #region Private helpers

        private void OnValueChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
        }

        #endregion

        ///<Summary>
        ///  Set Readonly/Enable of compopents set by controls tab
        ///</Summary>
        [Browsable(false)]
        public void ReadOnly(bool readOnly)
        {
            // Walks the descriptors returned by GetProperties, so settings that failed to load are
            // skipped, and only browsable configurable ones are changed.
            foreach (var item in this.GetProperties())
            {
                if (item is IConfigurablePropertyDisplaySetting && (item as IConfigurablePropertyDisplaySetting).IsBrowsable == true)
                {
                    (item as IConfigurablePropertyDisplaySetting).ReadOnly(readOnly);
                }
            }
        }
        #region IDisplayPropertiesCategorized Implemenation
        /// <summary>
        /// Gets or sets the visibility
        /// </summary>
        public virtual bool Browsable
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the property state.
        /// </summary>
        public DisplayPropertiesState PropertyState
        {
            get { return _propertyState; }
            set { _propertyState = value; }
        }
        /// <summary>
        /// Gets the persisted properties.
        /// </summary>
        /// <returns></returns>
        public virtual IPersistedProperties GetPersistedProperties()
        {
            // Entity.Clone() must return an IPersistedProperties, otherwise the cast throws
            // InvalidCastException.
            return (IPersistedProperties)Entity.Clone();
        }
        /// <summary>
        /// Gets or sets the name used in the property grid.
        /// </summary>
        public string CaptionText { get; set; }
        #endregion
        //-------------------------------------
        #region Methods
        /// <summary>
        /// Gets the attributes for this instance.
        /// </summary>
        /// <returns>Attribute collection.</returns>
        public AttributeCollection GetAttributes()
        {
            return OriginalTypeDescriptor.GetAttributes();
        }

        /// <summary>
        /// Gets the class name.
        /// </summary>
        /// <returns></returns>
        public string GetClassName()
        {
            return OriginalTypeDescriptor.GetClassName();
        }

        /// <summary>
        /// Gets the component name.
        /// </summary>
        /// <returns></returns>
        public string GetComponentName()
        {
            return OriginalTypeDescriptor.GetComponentName();
        }

        /// <summary>
        /// Gets a type converter for this instance.
        /// </summary>
        /// <returns></returns>
        public TypeConverter GetConverter()
        {
            return OriginalTypeDescriptor.GetConverter();
        }

        /// <summary>
        /// Gets the default event.
        /// </summary>
        /// <returns></returns>
        public EventDescriptor GetDefaultEvent()
        {
            return OriginalTypeDescriptor.GetDefaultEvent();
        }

        /// <summary>
        /// Gets the default property.
        /// </summary>
        /// <returns></returns>
        public PropertyDescriptor GetDefaultProperty()
        {
            return OriginalTypeDescriptor.GetDefaultProperty();
        }

        /// <summary>
        /// Gets an editor for this instance that has the specified base type.
        /// </summary>
        /// <param name="editorBaseType">Base type.</param>
        /// <returns></returns>
        public object GetEditor(Type editorBaseType)
        {
            return OriginalTypeDescriptor.GetEditor(editorBaseType);
        }

        /// <summary>
        /// Gets the events this instance.
        /// </summary>
        /// <param name="attributes">An array of attributes</param>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return OriginalTypeDescriptor.GetEvents(attributes);
        }

        /// <summary>
        /// Gets the events this instance.
        /// </summary>
        /// <returns>Event descriptor collection.</returns>
        public EventDescriptorCollection GetEvents()
        {
            return OriginalTypeDescriptor.GetEvents();
        }

        /// <summary>
        /// Gets the properties for this instance of a component using the attribute array as a filter.
        /// </summary>
        /// <param name="attributes">Array of attributes.</param>
        /// <returns>Property descriptor collection.</returns>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            List<PropertyDisplaySettingBase> properties = new List<PropertyDisplaySettingBase>();

            foreach (IDisplaySettingProxy displaySetting in DisplaySettings)
            {
                // Proxies without display settings contribute nothing.
                if (displaySetting.DisplaySettings != null)
                {
                    // Any exception for one proxy is swallowed, dropping only that proxy's
                    // properties and leaving the rest of the grid populated.
                    try
                    {
                        object component = displaySetting.Component;
                        // A component may be supplied as a Func<object>; it is resolved on every
                        // call, so the grid sees the current object.
                        Func<object> function = component as Func<object>;
                        if (function != null)
                        {
                            component = function.Invoke();
                        }
                        properties.AddRange(displaySetting.DisplaySettings.GetProperties(component, attributes));
                    }
                    catch (Exception)
                    {
                        // Can throw exception if AssemblyResolveEvent cannot locate the assembly
                    }
                }
            }


            if (properties.Count > 0)
            {
                foreach (PropertyDisplaySettingBase item in properties)
                {
                    IConfigurablePropertyDisplaySetting configurablePropertyDisplaySetting = item as IConfigurablePropertyDisplaySetting;

                    if (configurablePropertyDisplaySetting != null)
                    {
                        // SortOrderAttribute is mirrored as a SortHintAttribute. If SortOrder is a
                        // wider integer, the ushort cast keeps only the low 16 bits in an
                        // unchecked context; for example 70000 becomes 4464.
                        SortOrderAttribute sortOrder = configurablePropertyDisplaySetting.GetAttribute<SortOrderAttribute>();
                        if (sortOrder != null)
                        {
                            configurablePropertyDisplaySetting.SetAttribute(new SortHintAttribute((ushort)sortOrder.SortOrder));
                        }

                        LormeNix.Infrastructure.UI.DisplaySettings.CategorySortHintAttribute categorySortHintAttribute = configurablePropertyDisplaySetting.GetAttribute<LormeNix.Infrastructure.UI.DisplaySettings.CategorySortHintAttribute>();
                        // The existing category hint is cleared and replaced by one that also
                        // carries the property's category name. The default category is used when
                        // none is set.
                        if (categorySortHintAttribute != null)
                        {
                            configurablePropertyDisplaySetting.ClearAttribute<LormeNix.Infrastructure.UI.DisplaySettings.CategorySortHintAttribute>();

                            CategoryAttribute categoryAttribute = configurablePropertyDisplaySetting.GetAttribute<CategoryAttribute>();

                            configurablePropertyDisplaySetting.SetAttribute(new CategorySortHintAttribute((categoryAttribute != null ? categoryAttribute.Category : CategoryAttribute.Default.Category), (ushort)categorySortHintAttribute.SortHint));
                        }
                    }
                }
            }
            // The attribute changes are made on the descriptors themselves, which are then
            // returned; with no usable proxies the result is an empty collection.
            return new PropertyDescriptorCollection(properties.ToArray());
        }

        /// <summary>
        /// Gets the properties for this instance of a component.
        /// </summary>
        /// <returns>Property descriptor collection.</returns>
        public PropertyDescriptorCollection GetProperties()
        {
            // A null attribute array means no filtering.
            return GetProperties(null);
        }

        /// <summary>
        /// Gets the owner of the specified property.
        /// </summary>
        /// <param name="pd">The property descriptor that identifies the 
        /// property to find the owner of.</param>
        /// <returns>The owner object.</returns>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The first proxy whose settings contain pd owns it.
            foreach (IDisplaySettingProxy displaySetting in DisplaySettings)
            {
                if (displaySetting.DisplaySettings.Contains(pd))
                {
                    try
                    {
                        // A Func component is resolved to its current object; if resolving throws,
                        // the Func itself is returned as the owner.
                        Func<object> function = displaySetting.Component as Func<object>;
                        if (function != null)
                        {
                            return function.Invoke();
                        }
                    }
                    catch (Exception)
                    {
                        // Can throw exception if AssemblyResolveEvent cannot locate the assembly
                    }

                    return displaySetting.Component;
                }
            }

            // Descriptors not claimed by any proxy are attributed to Entity.
            return Entity;
        }

        #endregion

        #region IDisplaySettingsProvider Implementation
        /// <summary>
        /// Gets the display settings precedence.
        /// </summary>
        public DisplaySettingsPrecedence DisplaySettingsPrecedence
        {
            get { return DisplaySettingsPrecedence.Ignore; }
        }
        #endregion

        #region Helper Properties

        private ICustomTypeDescriptor _originalTypeDescriptor;
        private DisplaySettingsComposite _displaySettings;
        private DisplayPropertiesState _propertyState = DisplayPropertiesState.UpToDate;
        #endregion


        [Browsable(false)]
        public virtual SettingCategory SettingDefaultCategory
        {
            get
            {
                return null;
            }
        }

        #region Facility Accessor Implemenation

        private LormeNix.Utilities.IFacilityAccessor _facilityAccessor;

        /// <summary>
        /// Gets the anchored Facility accessor
        /// </summary>
        public LormeNix.Utilities.IFacilityAccessor FacilityAccessor
        {
            get { return _facilityAccessor; }
        }

        /// <summary>
        /// Verify that the given facility accessor is required, and ensure it has been re-attached to the system settings
        /// </summary>
        /// <param name="facilityAcc"></param>
        public void RecursivelySetFacilityAccessor(LormeNix.Utilities.IFacilityAccessor facilityAcc)
        {
            _facilityAccessor = facilityAcc;
        }
        #endregion
    }
}
