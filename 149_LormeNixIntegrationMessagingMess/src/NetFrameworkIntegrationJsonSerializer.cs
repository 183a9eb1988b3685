/*
 * A JSON serializer with the base settings plus a binder that writes forwarded-from assembly
 * names. The binder is attached after the base constructor has created the settings.
 */
using Newtonsoft.Json.Serialization;

namespace LormeNix.IntegrationMessaging.Messages
{
    public class NetFrameworkIntegrationJsonSerializer : IntegrationJsonSerializer
    {
        public NetFrameworkIntegrationJsonSerializer() : base()
        {
            SerializerSettings.SerializationBinder = new NetCoreToNetFrameworkBinder();
        }
    }
}
