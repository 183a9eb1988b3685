/*
 * Turns objects into JSON strings and reads JSON strings back into objects of a requested type.
 */
namespace LormeNix.IntegrationMessaging.Messages
{
    public interface IIntegrationJsonSerializer
    {
        string Serialize<T>(T obj);
        T Deserialize<T>(string json);
    }
}
