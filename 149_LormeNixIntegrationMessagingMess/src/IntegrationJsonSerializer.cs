/*
 * Wraps Newtonsoft.Json with one settings object that every call shares. TypeNameHandling.Auto
 * writes a $type name only where an object's runtime type differs from its declared type, and
 * reads that name back, so derived payloads keep their type. Output is indented. A subclass may
 * change SerializerSettings after construction, and the change affects every later call.
 */
using Newtonsoft.Json;

namespace LormeNix.IntegrationMessaging.Messages
{
   public class IntegrationJsonSerializer : IIntegrationJsonSerializer
    {
        public JsonSerializerSettings SerializerSettings { get; private set; }

        public IntegrationJsonSerializer()
        {
            SerializerSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                Formatting = Formatting.Indented
            };
        }

        public T Deserialize<T>(string serializedString)
        {
            return JsonConvert.DeserializeObject<T>(serializedString, SerializerSettings);
        }
        public string Serialize<T>(T obj)
        {
            return JsonConvert.SerializeObject(obj, SerializerSettings);
        }
    }
}
