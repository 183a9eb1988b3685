/*
 * Builds the editor description of one method: its localized display name and description plus a
 * fixed list of per-parameter metadata, with every localized string resolved through the owning
 * CodeClassMetadata. For each parameter the display name starts as the reflected parameter name
 * and is replaced only when a display-name attribute is found. Valid values come from the class's
 * TryGetParameterValues.
 */
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.SystemHelper;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    public class CodeMethodMetadata
    {
        private MethodInfo _methodInfo;
        private string _displayName;
        private string _description;
        private IList<CodeMethodParameterMetadata> _parameters;

        public MethodInfo MethodMetadata { get { return _methodInfo; } }

        public string DisplayName { get { return _displayName; } }
        public string Description { get { return _description; } }

        /// <summary>
        /// True when at least one parameter has a non-blank description or any valid values.
        /// ValidValues needs no null test here because CodeMethodParameterMetadata replaces a null
        /// list with an empty array.
        /// </summary>
        public bool HasDocumentedParameters
        {
            get
            {
                if (_parameters != null && _parameters.Count > 0)
                {
                    foreach (var param in _parameters)
                    {
                        if (!string.IsNullOrWhiteSpace(param.Description) ||
                            param.ValidValues.Count > 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public IList<CodeMethodParameterMetadata> Parameters { get { return _parameters; } }

        /// <summary>
        /// Internal, so instances come from CodeClassMetadata.GetMethodMetadata, which passes the
        /// class whose localizer and parameter-value query are used here.
        /// </summary>
        internal CodeMethodMetadata(CodeClassMetadata classInfo, MethodInfo method)
        {
            _methodInfo = method;

            DisplayNameResourceKeyAttribute displayNameAttribute;
            DescriptionResourceKeyAttribute descriptionAttribute;

            if (ReflectionHelper.TryGetFirstAttribute<DisplayNameResourceKeyAttribute>(method, out displayNameAttribute))
            {
                _displayName = classInfo.LocalizeModuleText(displayNameAttribute.ResourceKey);
            }
            else
            {
                _displayName = string.Empty;
            }

            if (ReflectionHelper.TryGetFirstAttribute<DescriptionResourceKeyAttribute>(method, out descriptionAttribute))
            {
                _description = classInfo.LocalizeModuleText(descriptionAttribute.ResourceKey);
            }
            else
            {
                _description = string.Empty;
            }

            var parameters = new List<CodeMethodParameterMetadata>();
            foreach (ParameterInfo parameter in method.GetParameters())
            {
                // Unattributed parameters keep their reflected name, so a parameter declared as
                // startDate shows as startDate.
                string paramDisplayName = parameter.Name;
                string paramDescription = string.Empty;

                if (ReflectionHelper.TryGetFirstAttribute<DisplayNameResourceKeyAttribute>(parameter, out displayNameAttribute))
                {
                    paramDisplayName = classInfo.LocalizeModuleText(displayNameAttribute.ResourceKey);
                }

                if (ReflectionHelper.TryGetFirstAttribute<DescriptionResourceKeyAttribute>(parameter, out descriptionAttribute))
                {
                    paramDescription = classInfo.LocalizeModuleText(descriptionAttribute.ResourceKey);
                }

                IEnumerable<MethodParameterValueInfo> paramValues;
                if (!classInfo.TryGetParameterValues(method, parameter, out paramValues))
                {
                    // Passing null on failure makes the parameter get an empty valid-values list.
                    paramValues = null;
                }

                parameters.Add(new CodeMethodParameterMetadata(parameter, paramDisplayName, paramDescription, paramValues));
            }

            // Stored as an array, so the IList exposed by Parameters has a fixed size and Add or
            // Remove on it throws NotSupportedException.
            _parameters = parameters.ToArray();
        }

        public override string ToString()
        {
            return _methodInfo.ToString();
        }
    }
}
