/*
 * Converts objects to and from byte arrays by going through an injected JSON serializer.
 * Serializing produces a JSON string and then its UTF-8 bytes. Deserializing reverses this: it
 * decodes the bytes as UTF-8 and parses the JSON into the requested type. Both directions use the
 * same fixed encoding, so bytes made here read back correctly here.
 */
using System.Text;

namespace LormeNix.IntegrationMessaging.Messages
{

    public  class IntegrationDataSerializer
    {
        readonly Encoding _encoding = Encoding.UTF8;
        private IIntegrationJsonSerializer _jsonSerializer;

        public IntegrationDataSerializer(IIntegrationJsonSerializer integrationJsonSerializer)
        {
            _jsonSerializer = integrationJsonSerializer;
        }

        public byte[] SerializeMessage<T>(T message)
        {
            var jsonString = _jsonSerializer.Serialize(message);
            return _encoding.GetBytes(jsonString);
        }

        public T DeserializeMessage<T>(byte[] message)
        {
            var serializedString = _encoding.GetString(message);
            return _jsonSerializer.Deserialize<T>(serializedString);
        }

    }

}
