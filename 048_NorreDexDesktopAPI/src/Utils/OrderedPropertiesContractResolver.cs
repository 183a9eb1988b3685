/*
 * Gives JSON properties camelCase names through the base resolver, then sorts them by that name,
 * so output order no longer follows declaration order.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace NorreDex.DesktopAPI.Utils
{
    public class OrderedPropertiesContractResolver : CamelCasePropertyNamesContractResolver
    {
        protected override IList<JsonProperty> CreateProperties(System.Type type, MemberSerialization memberSerialization)
        {
            return base.CreateProperties(type, memberSerialization).OrderBy(p => p.PropertyName).ToList();
        }
    }
}
