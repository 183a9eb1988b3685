/*
 * Describes one reflected class for the expression editor. It resolves the class's display name
 * and description from resource-key attributes through an optional localizer. At construction it
 * also looks once for a public static method that can list valid values for a method parameter.
 * CodeMethodMetadata objects are made through GetMethodMetadata and call back into
 * TryGetParameterValues and LocalizeModuleText for each parameter, so the localizer and query
 * method found here apply to every method of the class.
 */
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    /// <summary>
    /// Provides metadata about a class type.
    /// </summary>
    public class CodeClassMetadata
    {
        private Type _classType;
        private string _displayName;
        private string _description;
        /// <summary>
        /// May be null; LocalizeModuleText then returns resource keys unchanged.
        /// </summary>
        private Func<string, string> _localizerFn;

        /// <summary>
        /// Null when no method on the class matches the query convention; TryGetParameterValues
        /// then goes straight to the parameter attributes.
        /// </summary>
        private MethodInfo _parameterValueQueryMethod;

        public Type ClassType { get { return _classType; } }

        public string DisplayName { get { return _displayName; } }
        public string Description { get { return _description; } }

        public CodeClassMetadata(CodeModuleMetadata module, Type classType)
            : this(module.LocalizationFunction, classType)
        {
        }

        public CodeClassMetadata(Func<string, string> localizerFn, Type classType)
        {
            _localizerFn = localizerFn;
            _classType = classType;
            DisplayNameResourceKeyAttribute displayNameAttribute;

            if (ReflectionHelper.TryGetFirstAttribute<DisplayNameResourceKeyAttribute>(classType, out displayNameAttribute))
            {
                _displayName = LocalizeModuleText(displayNameAttribute.ResourceKey);
            }
            else
            {
                // A missing attribute leaves an empty string rather than null, so callers can use
                // DisplayName and Description without null checks.
                _displayName = string.Empty;
            }

            DescriptionResourceKeyAttribute descriptionAttribute;

            if (ReflectionHelper.TryGetFirstAttribute<DescriptionResourceKeyAttribute>(classType, out descriptionAttribute))
            {
                _description = LocalizeModuleText(descriptionAttribute.ResourceKey);
            }
            else
            {
                _description = string.Empty;
            }

            // Parameter Value Query Method -
            // Convention based detection of a static enumerable query method to calculate the
            // set of valid values for one of its parameters.
            foreach (var method in _classType.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                // IsAssignableFrom accepts any return type that implements
                // IEnumerable<MethodParameterValueInfo>, such as a List of it, not only the
                // interface itself; without FlattenHierarchy only static methods declared on this
                // class are seen.
                if (typeof(IEnumerable<MethodParameterValueInfo>).IsAssignableFrom(method.ReturnType))
                {
                    var potentialParamDef = method.GetParameters();
                    if (potentialParamDef.Length == 2 &&
                        potentialParamDef[0].ParameterType == typeof(MethodInfo) &&
                        potentialParamDef[1].ParameterType == typeof(ParameterInfo))
                    {
                        _parameterValueQueryMethod = method;
                        // Only the first method with the (MethodInfo, ParameterInfo) signature is
                        // kept.
                        break;
                    }
                }
            }
        }

        public CodeMethodMetadata GetMethodMetadata(MethodInfo method)
        {
            return new CodeMethodMetadata(this, method);
        }

        /// <summary>
        /// Fills validValues from the class's query method when that returns a non-null sequence.
        /// Otherwise, including when the query throws, it builds one entry per
        /// MethodParameterValueDescriptionAttribute on the parameter, with each description
        /// localized. Returns false with validValues null when neither source gives anything.
        /// </summary>
        internal bool TryGetParameterValues(MethodInfo methodDescription, ParameterInfo paramDescription, out IEnumerable<MethodParameterValueInfo> validValues)
        {
            validValues = null;

            if (_parameterValueQueryMethod != null)
            {
                var args = new object[] { methodDescription, paramDescription };
                try
                {
                    // The query method is static, so it is invoked with a null target; a null
                    // result or one that isn't the expected sequence falls through to the
                    // attribute path.
                    validValues = _parameterValueQueryMethod.Invoke(null, args) as IEnumerable<MethodParameterValueInfo>;
                    if (validValues != null)
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // A failing query is logged and not rethrown, so metadata building carries on
                    // with the attribute fallback.
                    Connector.LogException(ex);
                    validValues = null;
                }
            }

            var attribs = paramDescription.GetCustomAttributes(typeof(MethodParameterValueDescriptionAttribute), false);
            if (attribs != null && attribs.Length > 0)
            {
                var methodArgVals = new List<MethodParameterValueInfo>(attribs.Length);

                foreach (MethodParameterValueDescriptionAttribute attrib in attribs)
                {
                    var mpv = new MethodParameterValueInfo(attrib.ExpressionValue, LocalizeModuleText(attrib.DescriptionKey), attrib.DisplayValue);
                    methodArgVals.Add(mpv);
                }

                validValues = methodArgVals;
                return true;
            }

            return false;
        }

        internal string LocalizeModuleText(string text)
        {
            // This lets the code get back to the central list of resources associated with the chain of modules.
            if (_localizerFn == null)
            {
                return text;
            }
            return _localizerFn(text);
        }
    }
}
