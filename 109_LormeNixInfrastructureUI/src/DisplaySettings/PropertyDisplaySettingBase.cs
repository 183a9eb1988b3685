/*
 * Implements a PropertyDescriptor whose metadata all comes from attributes returned by the
 * abstract GetAttribute. Category, sort order, display name, description, visibility and
 * editability are therefore derived from whatever attribute set a subclass holds. Values go
 * through PropertyInfo by default, after a wrapper component is unwrapped to its real owner, and
 * each write raises ValueChanged. Read-only state combines writability, the current user's update
 * privilege, ReadOnlyAttribute and the conditional ReadOnlyIf attribute. A missing display name or
 * description defaults to resource strings keyed by component type and property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Text;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    public abstract class PropertyDisplaySettingBase : PropertyDescriptor, IPropertyDisplaySetting
    {
        /// <summary>
        /// Dots and nested-type plus signs in the full type name become underscores, followed by
        /// two underscores and the property name; type A.B+C with property Size gives A_B_C__Size,
        /// and the description key appends _D.
        /// </summary>
        private readonly string _resourceKey;
        private short _maximumCategorySortHint;

        protected PropertyDisplaySettingBase(Type componentType, string propertyName, Attribute[] attributes)
            : base(propertyName, attributes)
        {
            _resourceKey = componentType.FullName.Replace('.', '_').Replace('+', '_') + "__" + Name;
        }

        #region IDisplaySetting Members

        public abstract PropertyDisplaySettingType DisplaySettingType { get; }

        /// <summary>
        /// Raised when the value has changed.
        /// </summary>
        public virtual event EventHandler<PropertyChangedEventArgs> ValueChanged;

        public short MaximumCategorySortHint
        {
            get { return _maximumCategorySortHint; }
            set { _maximumCategorySortHint = (value == CategorySortHintAttribute.Default) ? (short)0 : value; }
        }

        /// <summary>
        /// Type name of this property’s designated editor class.
        /// </summary>
        public string EditorTypeName
        {
            get
            {
                EditorAttribute editorAttribute = GetAttribute<EditorAttribute>();
                return editorAttribute != null ? editorAttribute.EditorTypeName : String.Empty;
            }
        }

        /// <summary>
        /// Base type name of this property’s designated editor class.
        /// </summary>
        public string EditorBaseTypeName
        {
            get
            {
                EditorAttribute editorAttribute = GetAttribute<EditorAttribute>();
                return editorAttribute != null ? editorAttribute.EditorBaseTypeName : String.Empty;
            }
        }

        /// <summary>
        /// Preferred category string for grouping properties.
        /// </summary>
        public override string Category
        {
            get
            {
                string category;
                CategoryAttribute categoryAtt = GetAttribute<CategoryAttribute>();
                if (categoryAtt != null)
                {
                    category = categoryAtt.Category;
                }
                else
                {
                    category = CategoryAttribute.Default.Category;
                }

                short sortHint = CategorySortHint;
                // Padding needs a real hint no larger than the maximum. The tab count is the
                // maximum minus the hint plus one: with a maximum of 3, hint 1 gets three tabs and
                // hint 3 gets one. Lower hints therefore carry more leading tabs, which sort first
                // under ordinal comparison.
                if (sortHint != CategorySortHintAttribute.Default && MaximumCategorySortHint >= sortHint)
                {
                    // Take the hint, assume a depth (Tabs), and pad the properties accordingly.
                    // I.e., if the category isn't deep enough, add more tabs.
                    var stringBuilder = new StringBuilder();
                    for (int iTab = MaximumCategorySortHint; iTab >= sortHint; iTab--)
                    {
                        stringBuilder.Append('\t');
                    }
                    category = stringBuilder.ToString() + category;
                }

                return category;
            }
        }

        public short CategorySortHint
        {
            get
            {
                CategorySortHintAttribute sortHintAttribute = GetAttribute<CategorySortHintAttribute>();
                return sortHintAttribute != null ? sortHintAttribute.SortHint : CategorySortHintAttribute.Default;
            }
        }

        public int SortOrder
        {
            get
            {
                var sortOrderAttribute = GetAttribute<SortOrderAttribute>();
                return sortOrderAttribute != null ? sortOrderAttribute.SortOrder : SortOrderAttribute.Default;
            }
        }

        public TAttribute GetAttribute<TAttribute>() where TAttribute : Attribute
        {
            // Casts the untyped lookup; null passes through the cast, so a missing attribute
            // yields null.
            return (TAttribute)GetAttribute(typeof(TAttribute));
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        protected virtual void OnValueChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate first keeps a handler removed between the check and the call
            // from causing a null invocation.
            EventHandler<PropertyChangedEventArgs> localValueChanged = ValueChanged;
            if (localValueChanged != null)
            {
                localValueChanged(this, eventArgs);
            }
        }

        #endregion

        #region Attribute Access

        /// <summary>
        /// Gets the <see cref="Attribute" /> of the given type for the property.
        /// </summary>
        /// <param name="attributeType">Type of the attribute.</param>
        /// <returns>The <see cref="Attribute" /> of the given type for the property.</returns>
        public abstract Attribute GetAttribute(Type attributeType);

        #endregion

        #region Read/Write Value

        protected abstract PropertyInfo PropertyInfo { get; }

        /// <summary>
        /// Returns whether getting the value is permitted.
        /// </summary>
        /// <returns>true if reading is permitted; otherwise false.</returns>
        protected virtual bool CanRead()
        {
            // With no PropertyInfo, as for settings built from a name alone, reading and writing
            // are both refused unless a subclass overrides these checks.
            return PropertyInfo != null && PropertyInfo.CanRead;
        }

        /// <summary>
        /// Returns whether setting the value is permitted.
        /// </summary>
        /// <returns>true if writing is permitted; otherwise false.</returns>
        protected virtual bool CanWrite()
        {
            return PropertyInfo != null && PropertyInfo.CanWrite;
        }

        /// <summary>
        /// Gets a value from the property.
        /// </summary>
        /// <param name="component">The component whose property value we want.</param>
        /// <returns>The value of the specified component's property.</returns>
        protected virtual object DoGetValue(object component)
        {
            return PropertyInfo.GetValue(component, null);
        }

        /// <summary>
        /// Sets a value on the property.
        /// </summary>
        /// <param name="component">The component whose property value we want to set.</param>
        /// <param name="value">The new value of the specified component's property.</param>
        protected virtual void DoSetValue(object component, object value)
        {
            PropertyInfo.SetValue(component, value, null);
        }

        #endregion

        protected Attribute[] GetDefaultAttributes()
        {
            // Needs both the resource key and PropertyInfo, so subclasses call it after base
            // construction; with no PropertyInfo only the three defaults are returned.
            if (PropertyInfo == null)
            {
                return new Attribute[]
                {
                    new RefreshPropertiesAttribute(RefreshProperties.All),
                    new DisplayNameAttribute(GlobalResources.GetString(_resourceKey)),
                    new DescriptionAttribute(GlobalResources.GetString(_resourceKey + "_D"))
                };
            }

            // Inherited attributes are included; each default is appended only when no attribute
            // of that kind exists, so declared ones take precedence.
            IEnumerable<object> attributes = PropertyInfo.GetCustomAttributes(true);
            var extraAttributes = new List<Attribute>();
            if (!attributes.Any(obj => obj is RefreshPropertiesAttribute))
            {
                extraAttributes.Add(new RefreshPropertiesAttribute(RefreshProperties.All));
            }

            if (!attributes.Any(obj => obj is DisplayNameAttribute))
            {
                extraAttributes.Add(new DisplayNameAttribute(GlobalResources.GetString(_resourceKey)));
            }

            if (!attributes.Any(obj => obj is DescriptionAttribute))
            {
                extraAttributes.Add(new DescriptionAttribute(GlobalResources.GetString(_resourceKey + "_D")));
            }

            if (extraAttributes.Count > 0)
            {
                attributes = attributes.Concat(extraAttributes);
            }

            return attributes.Cast<Attribute>().ToArray();
        }

        /// <summary>
        /// In case of wrapper components, this method extracts the inner component on which we should perform the required actions.
        /// </summary>
        private object GetPropertyOwner(object component)
        {
            // A custom type descriptor or a display-settings composite is asked for the real owner
            // of this property, so reads and writes reach the wrapped object; any other object is
            // used as is.
            var icustomTypeDescriptor = component as ICustomTypeDescriptor;
            if (icustomTypeDescriptor != null)
            {
                return icustomTypeDescriptor.GetPropertyOwner(this);
            }

            var compositeComponent = component as DisplaySettingsComposite;
            if (compositeComponent != null)
            {
                return compositeComponent.TypeDescriptor.GetPropertyOwner(this);
            }

            return component;
        }

        private bool CheckIfReadOnly()
        {
            // A non-writable property is read-only outright. A writable one becomes read-only when
            // the current user lacks the update privilege for a required permission, or when
            // ReadOnlyAttribute says so.
            if (CanWrite())
            {
                RequiresSecurityPermissionAttribute requiredPermissionAttribute = GetAttribute<RequiresSecurityPermissionAttribute>();
                if (requiredPermissionAttribute != null)
                {
                    // Evaluated each time IsReadOnly is read, so a changed privilege takes effect
                    // on the next read.
                    Privilege privilege = SecurityLogicAPI.GetCurrentUserPrivilege(requiredPermissionAttribute.Permission);
                    if (!privilege.HasFlag(Privilege.Update))
                    {
                        return true;
                    }
                }
                var readOnlyAttribute = GetAttribute<ReadOnlyAttribute>();
                return readOnlyAttribute != null && readOnlyAttribute.IsReadOnly;
            }
            return true;
        }

        #region PropertyDescriptor Overrides

        /// <summary>
        /// Gets the description for this property.
        /// </summary>
        public override string Description
        {
            get
            {
                var descriptionAttribute = GetAttribute<DescriptionAttribute>();
                return descriptionAttribute != null ? descriptionAttribute.Description : DescriptionAttribute.Default.Description;
            }
        }

        /// <summary>
        /// Offered only with a DefaultValueAttribute and a current value that differs from it; an
        /// unreadable property yields a null value here.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            var attr = GetAttribute<DefaultValueAttribute>();
            // A null default value compares equal only to a null value.
            return (attr != null) && !Equals(attr.Value, GetValue(component));
        }

        public override object GetValue(object component)
        {
            // An unreadable property returns null without touching the component.
            if (CanRead())
            {
                object inner = GetPropertyOwner(component);
                return DoGetValue(inner);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets whether or not this property should be visible in a property browser.
        /// </summary>
        public override bool IsBrowsable
        {
            get
            {
                var browsableIfAttribute = GetAttribute<BrowsableIfAttribute>();
                if (browsableIfAttribute != null)
                {
                    // A determined conditional result overrides BrowsableAttribute; null falls
                    // through to the static attribute, then the framework default.
                    bool? isBrowsable = browsableIfAttribute.IsBrowsable;
                    if (isBrowsable.HasValue)
                    {
                        return isBrowsable.Value;
                    }
                }

                var browsableAttribute = GetAttribute<BrowsableAttribute>();
                return browsableAttribute != null ? browsableAttribute.Browsable : BrowsableAttribute.Default.Browsable;
            }
        }

        /// <summary>
        /// Gets whether this property is read-only.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                // The static checks win, and ReadOnlyIf is consulted only when they leave the
                // property editable; an undetermined condition means editable. A writable property
                // whose ReadOnlyIf names a bool that is true on the last updated component reports
                // read-only.
                if (!CheckIfReadOnly())
                {
                    var readOnlyIfAttribute = GetAttribute<ReadOnlyIfAttribute>();
                    if (readOnlyIfAttribute != null)
                    {
                        bool? isReadOnly = readOnlyIfAttribute.IsReadOnly;
                        if (isReadOnly.HasValue)
                        {
                            return isReadOnly.Value;
                        }
                    }
                    return false;
                }
                return true;
            }
        }

        public override void ResetValue(object component)
        {
            var attr = GetAttribute<DefaultValueAttribute>();
            if (attr != null)
            {
                // Routed through SetValue, so a non-writable property stays unchanged and a
                // successful reset raises ValueChanged.
                SetValue(component, attr.Value);
            }
        }

        public override void SetValue(object component, object value)
        {
            // A non-writable property ignores the assignment silently instead of throwing.
            if (CanWrite())
            {
                object inner = GetPropertyOwner(component);
                DoSetValue(inner, value);
                // Raised with the descriptor's name only after the write returns, so an exception
                // from DoSetValue means no event.
                OnValueChanged(new PropertyChangedEventArgs(Name));
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            // Without PropertyInfo the value is never serialized; with one but no
            // DefaultValueAttribute it always is.
            if (PropertyInfo != null)
            {
                var attr = GetAttribute<DefaultValueAttribute>();
                if (attr != null)
                {
                    object defValue = attr.Value;
                    object value = GetValue(component);
                    // A null default serializes only non-null values; otherwise the default's
                    // Equals decides, so default 0 with value 5 returns true.
                    if (defValue != null)
                    {
                        return !defValue.Equals(value);
                    }
                    else
                    {
                        return value != null;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the display name for this property.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                var displayNameAttribute = GetAttribute<DisplayNameAttribute>();
                // Falls back to the framework's empty default when no display name attribute is
                // present.
                return displayNameAttribute != null ? displayNameAttribute.DisplayName : DisplayNameAttribute.Default.DisplayName;
            }
        }

        #endregion // PropertyDescriptor Overrides
    }
}
