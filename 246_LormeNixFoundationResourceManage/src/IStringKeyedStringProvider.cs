/*
 * Contract for providers that resolve a string key to a localized string.
 */
using System.Globalization;

namespace LormeNix.Foundation.ResourceManagement
{
    public interface IStringKeyedStringProvider : IResourceItemProvider
    {
        string GetString(string key, CultureInfo resourceCulture);
    }
}
