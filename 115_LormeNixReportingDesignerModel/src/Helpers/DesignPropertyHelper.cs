using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    /// <summary>
    /// Provides a set of methods for working with design properties.
    /// </summary>
    public static class DesignPropertyHelper
    {
        /// <summary>
        /// Per-type cache of descriptors looked up by name. It is static and has no locking, so it
        /// is shared by all callers and only ever grows.
        /// </summary>
        static Dictionary<Type, Dictionary<string, PropertyDescriptor>> _propertyDescriptorCache;

        static string _trueValue;
        static string _falseValue;
        static string _nullValue;

        static DesignPropertyHelper()
        {
            _propertyDescriptorCache = new Dictionary<Type, Dictionary<string, PropertyDescriptor>>();

            // The localised texts are read once, when the class is first used. Later culture
            // changes are not reflected here.
            _trueValue = ReportingResourceHelper.GetResourceString("DesignerModel_TrueText");
            _falseValue = ReportingResourceHelper.GetResourceString("DesignerModel_FalseText");
            _nullValue = ReportingResourceHelper.GetResourceString("DesignerModel_NullText");
        }

        /// <summary>
        /// Retrieve the property descriptor corresponding to the specified property
        /// name.
        /// </summary>
        /// <param name="visualItem">The visual item.</param>
        /// <param name="propertyName">The name of the property to return.</param>
        /// <returns>The <see cref="PropertyDescriptor"/> for the specified property or
        /// null if it could not be found.</returns>
        public static PropertyDescriptor GetPropertyDescriptor(VisualDesignItem visualItem, string propertyName)
        {
            Type itemType = visualItem.GetType();

            PropertyDescriptor descriptor;

            if (TryGetCachedDescriptor(itemType, propertyName, out descriptor))
            {
                return descriptor;
            }

            // On a cache miss, the first design property with a matching name wins.
            foreach (DesignProperty property in visualItem.GetDesignProperties())
            {
                if (property.Property.Name == propertyName)
                {
                    descriptor = property.Property;
                    break;
                }
            }

            // Cache the result if we actually found a descriptor. There isn't much point in
            // caching nulls, nor for that matter the outcome of a failed cache read attempt.
            if (descriptor != null)
            {
                AddDescriptorToCache(itemType, propertyName, descriptor);
            }

            return descriptor;
        }

        /// <summary>
        /// Retrieves the <see cref="DesignProperty"/> for the specified <see cref="VisualDesignItem"/>.
        /// </summary>
        /// <param name="visualItem">The visual item to which the property belongs.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>The DesignProperty corresponding to the specified property name.
        /// Returns null if the property was not found.</returns>
        public static DesignProperty GetDesignProperty(VisualDesignItem visualItem, string propertyName)
        {
            IEnumerable<DesignProperty> properties = visualItem.GetDesignProperties();

            foreach (DesignProperty property in properties)
            {
                if (property.Property.Name == propertyName)
                {
                    return property;
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves the localised name of the specified property.
        /// </summary>
        /// <param name="visualItem">The visual item.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>If found, the localised name of the property, otherwise the property name itself.</returns>
        public static string GetLocalisedPropertyName(VisualDesignItem visualItem, string propertyName)
        {
            PropertyDescriptor descriptor = GetPropertyDescriptor(visualItem, propertyName);

            DisplayNameKeyAttribute attr = null;

            if (descriptor != null)
            {
                // A DisplayNameKeyAttribute chooses the resource key. Without one, the key is
                // formed as "DesignerModel_PropertyName_" plus the property name.
                attr = descriptor.Attributes[typeof(DisplayNameKeyAttribute)] as DisplayNameKeyAttribute;
            }

            string localisedName = null;

            if (attr != null && !string.IsNullOrEmpty(attr.NameKey))
            {
                localisedName = ReportingResourceHelper.GetResourceString(attr.NameKey);
            }
            else
            {
                localisedName = ReportingResourceHelper.GetResourceString("DesignerModel_PropertyName_" + propertyName);
            }

            // A missing result, or a result that still starts with "DesignerModel", is treated as
            // not translated, so the raw property name is used instead.
            if (string.IsNullOrEmpty(localisedName) || localisedName.StartsWith("DesignerModel"))
            {
                DesignCustomReportItem customVisualItem = visualItem as DesignCustomReportItem;               
                if (customVisualItem != null && customVisualItem.CustomProperties.ContainsCriProperty(propertyName))
                {
                    return propertyName;
                }
                else
                {
                    localisedName = propertyName;
                }
            }

            return localisedName;
        }

        /// <summary>
        /// Retrieves the localised name for a given 'value'.
        /// </summary>
        /// <returns>If found, the localised name of the value, otherwise null.</returns>
        public static string GetLocalisedValue(VisualDesignItem visualItem, string propertyName, object value)
        {
            if (value == null)
            {
                return _nullValue;
            }

            // Booleans and null are matched before any lookup, so they always get the shared
            // localised texts, whatever the property is.
            bool trueValue = true;
            if (trueValue.Equals(value))
            {
                return _trueValue;
            }

            bool falseValue = false;
            if (falseValue.Equals(value))
            {
                return _falseValue;
            }

            DesignProperty property = GetDesignProperty(visualItem, propertyName);
            if (property != null)
            {
                // Standard values are matched by comparing string forms, ignoring case and using
                // the invariant culture, so "RED" matches a value whose text is "Red".
                TypeConverter.StandardValuesCollection collection = property.Property.Converter.GetStandardValues(
                        new HelperTypeDescriptorContext(property));

                if (collection != null)
                {
                    foreach (object item in collection)
                    {
                        NamedSelectFromValue namedValue = item as NamedSelectFromValue;
                        if (namedValue != null && namedValue.Value != null
                            && string.Compare(value.ToString(), namedValue.Value.ToString(),
                                            true, CultureInfo.InvariantCulture) == 0)
                        {
                            return namedValue.Name;
                        }
                    }
                }

                // Custom report item properties can also supply localised enum names. This is
                // tried only after the standard values give no match.
                DesignCustomReportItem.CriPropertyDescriptor criPropertyDescriptor = property.Property as DesignCustomReportItem.CriPropertyDescriptor;
                if (criPropertyDescriptor != null)
                {
                    string localisedEnumValueString = criPropertyDescriptor.LookupLocalizedEnumName(value);

                    if (string.IsNullOrEmpty(localisedEnumValueString) == false)
                        return localisedEnumValueString;
                }
            }

            return null;
        }

        /// <summary>
        /// Shortcut which determines if an enum type value can be parsed from a design expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="enumValue">If this method returns true, this will contain the value of the enum which was parsed.</param>
        /// <returns>Whether or not the designer expression could be parsed to an enum.</returns>
        public static bool TryParseEnumValue(Facade.DesignExpression expression, out object enumValue)
        {
            // Any parse failure comes back as false with a null value, as does an expression whose
            // type is not an enumeration.
            if (expression.ExpectedType == ExpressionType.Enum)
            {
                try
                {
                    enumValue = Enum.Parse(expression.EnumerationTypeInfo, expression.Expression);
                    return true;
                }
                catch (Exception)
                {
                    enumValue = null;
                    return false;
                }
            }

            enumValue = null;
            return false;
        }

        public static bool TryGetAttribute<T>(PropertyDescriptor propertyDescriptor, out T attribute) where T : Attribute
        {
            // A null descriptor gives a null attribute and false, rather than an exception.
            attribute = (propertyDescriptor?.Attributes[typeof(T)]) as T;
            return (attribute != null);
        }

        static bool TryGetCachedDescriptor(Type itemType, string propertyName, out PropertyDescriptor cachedDescriptor)
        {
            if (_propertyDescriptorCache.ContainsKey(itemType))
            {
                Dictionary<string, PropertyDescriptor> descriptorDictionary = _propertyDescriptorCache[itemType];

                if (descriptorDictionary.ContainsKey(propertyName))
                {
                    cachedDescriptor = descriptorDictionary[propertyName];
                    return true;
                }
            }

            cachedDescriptor = null;
            return false;
        }

        static void AddDescriptorToCache(Type itemType, string propertyName, PropertyDescriptor descriptor)
        {
            if (_propertyDescriptorCache.ContainsKey(itemType) == false)
            {
                _propertyDescriptorCache.Add(itemType, new Dictionary<string, PropertyDescriptor>());
            }

            // The indexer overwrites any existing entry, so adding the same name twice causes no
            // error.
            _propertyDescriptorCache[itemType][propertyName] = descriptor;
        }

        /// <summary>
        /// A minimal context for GetStandardValues. It exposes the property's owning object and
        /// descriptor, has no container or services, and allows every change.
        /// </summary>
        class HelperTypeDescriptorContext : ITypeDescriptorContext
        {
            object _instance;
            PropertyDescriptor _descriptor;
            IContainer _container;

            public HelperTypeDescriptorContext(DesignProperty property)
            {
                _instance = property.Reference;
                _descriptor = property.Property;
            }

            public PropertyDescriptor PropertyDescriptor => _descriptor;

            public IContainer Container
            {
                get { return _container; }
                private set { _container = value; }
            }

            public object Instance => _instance;

            public void OnComponentChanged()
            {
            }

            public bool OnComponentChanging()
            {
                return true;
            }

            public object GetService(Type serviceType)
            {
                return null;
            }
        }
    }
}
