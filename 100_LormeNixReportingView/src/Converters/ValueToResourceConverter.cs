/*
 * Looks up an application resource from a bound value through a string-keyed ResourceKeyMap. The
 * key is the value's text for strings and enums, or a formatted key when the parameter supplies a
 * context; anything else uses the default entry. Missing or null entries fall back to the default
 * entry, and then to null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Reporting.View.Converters
{
    /// <summary>
    /// Holder class so a ResourceKey can be declared as a dictionary entry value in XAML.
    /// </summary>
    public class ResourceKeyProxy
    {
        #region ctor tor

        public ResourceKeyProxy()
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the resource key.
        /// </summary>
        /// <value>
        /// The resource key.
        /// </value>
        public ResourceKey ResourceKey { get; set; }

        #endregion
    }

    /// <summary>
    /// String key to proxy map; the default-context entry supplies the fallback resource.
    /// </summary>
    public class ResourceKeyMap : Dictionary<string, ResourceKeyProxy>
    {
        #region Constants and Fields

        /// <summary>
        /// Default resource context.
        /// </summary>
        private const string _defaultResourceContext = "~default~";

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the default resource context.
        /// </summary>
        /// <value>
        /// The default resource context.
        /// </value>
        public static string DefaultResourceContext
        {
            get
            {
                return _defaultResourceContext;
            }
        }

        #endregion

        #region ctor tor

        public ResourceKeyMap()
            : base()
        {
        }

        #endregion
    }

    public class ValueToResourceConverter : IValueConverter
    {
        public ValueToResourceConverter()
        {
        }

        /// <summary>
        /// Supplies the map in code; the parameterless constructor relies on KeyMap being set
        /// before any Convert call, because Convert dereferences the map without a null check.
        /// </summary>
        public ValueToResourceConverter(ResourceKeyMap resourceKeyMap)
        {
            _resourceKeyMap = resourceKeyMap;
        }

        #region Public properties

        public ResourceKeyMap KeyMap
        {
            get 
            {
                return _resourceKeyMap;
            }

            set 
            {
                _resourceKeyMap = value;
            }
        }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every input yields a non-null key, so the lookup below always has something to try.
            string resourceProxyKey = ValueToResourceConverter.GetResourceProxyKey(value, parameter);
            ResourceKeyProxy resultProxy;

            // A matching entry whose ResourceKey is null is treated as missing, so the default
            // still applies.
            if (_resourceKeyMap.TryGetValue(resourceProxyKey, out resultProxy) && resultProxy.ResourceKey != null)
            {
                return Application.Current.TryFindResource(resultProxy.ResourceKey);
            }
            else if (_resourceKeyMap.TryGetValue(ResourceKeyMap.DefaultResourceContext, out resultProxy) && resultProxy.ResourceKey != null)
            {
                return Application.Current.TryFindResource(resultProxy.ResourceKey);
            }

            // With no usable entry, or no application resource found for the key, the target gets
            // null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Example: enum value Red with no parameter gives the key "Red"; with a context parameter
        /// the key is built by ResourceKeyFormatter instead; an int 5 or null gives the default
        /// key.
        /// </summary>
        private static string GetResourceProxyKey(object value, object parameter)
        {
            if (value != null)
            {
                Type valueType;
                string resourceContext = parameter as string;
                if (ValueToResourceConverter.IsEnumOrStringValue(value, out valueType))
                {
                    if (!String.IsNullOrWhiteSpace(resourceContext))
                    {
                        // The formatter gets context, value and type name as arguments 0, 1 and 2,
                        // so map keys must match the format it produces.
                        return String.Format(ResourceKeyFormatter.Instance, resourceContext, value, valueType.Name);
                    }
                    else
                    {
                        return value.ToString();
                    }
                }
            }

            return ResourceKeyMap.DefaultResourceContext;
        }

        /// <summary>
        /// Reports string and enum values and supplies the type whose name goes into the formatted
        /// key.
        /// </summary>
        private static bool IsEnumOrStringValue(object value, out Type valueType)
        {
            valueType = null;
            Type valueTypeTemp = value.GetType();

            if (valueTypeTemp == typeof(String))
            {
                valueType = valueTypeTemp;
            }
            else if (valueTypeTemp.IsEnum)
            {
                valueType = valueTypeTemp;
            }
            else if (valueTypeTemp.IsGenericType)
            {
                Type baseType = valueTypeTemp.GetGenericTypeDefinition();

                if (baseType != null && baseType == typeof(Nullable<>))
                {
                    Type[] typeParams = valueTypeTemp.GetGenericArguments();
                    if ((typeParams.Length == 1) && typeParams[0].IsEnum)
                    {
                        valueType = typeParams[0];
                    }
                }
            }

            // Any other type leaves valueType null and makes the method return false.
            return (valueType != null);
        }

        #endregion

        #region Fields

        private ResourceKeyMap _resourceKeyMap;

        #endregion
    }
}
