/*
 * Contract for providers that resolve a string key to a localized object.
 */
using System.Globalization;

namespace LormeNix.Foundation.ResourceManagement
{
    public interface IStringKeyedObjectProvider : IResourceItemProvider
    {
        object GetObject(string key, CultureInfo resourceCulture);
    }
}
