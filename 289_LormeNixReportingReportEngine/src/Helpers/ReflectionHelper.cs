using System;
using System.Linq;
using System.Reflection;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    /// <summary>
    /// Reads the attributes of types, members and parameters.
    /// </summary>
    internal static class ReflectionHelper
    {
        internal static bool TryGetFirstAttribute<T>(ICustomAttributeProvider provider, out T attribute) where T : Attribute
        {
            attribute = provider == null ? null : provider.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();
            return attribute != null;
        }

        internal static bool HasAttribute<T>(ICustomAttributeProvider provider) where T : Attribute
        {
            return TryGetFirstAttribute(provider, out T _);
        }
    }
}
