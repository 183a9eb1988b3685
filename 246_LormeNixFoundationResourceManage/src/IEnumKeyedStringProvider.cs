/*
 * Contract for providers that resolve an enum key to a localized string.
 */
using System;
using System.Globalization;

namespace LormeNix.Foundation.ResourceManagement
{
    public interface IEnumKeyedStringProvider : IResourceItemProvider
    {
        string GetString(Enum key, CultureInfo resourceCulture);
    }
}
