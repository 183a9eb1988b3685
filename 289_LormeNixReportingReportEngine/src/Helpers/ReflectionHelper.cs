using System;
using System.Linq;
using System.Reflection;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    /// <summary>
    /// Reads the attributes of types, members and parameters (as extension methods, as the view models call them).
    /// </summary>
    internal static class ReflectionHelper
    {
        internal static bool TryGetFirstAttribute<T>(this ICustomAttributeProvider provider, out T attribute) where T : Attribute
        {
            attribute = provider == null ? null : provider.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();
            return attribute != null;
        }

        internal static bool HasAttribute<T>(this ICustomAttributeProvider provider) where T : Attribute
        {
            return TryGetFirstAttribute(provider, out T _);
        }
    }
}
