/*
 * Turns an integration message into a typed payload data object.
 */
namespace LormeNix.IntegrationMessaging.Messages
{
    public interface IPayloadParser
    {
        IPayloadData Parse(IIntegrationMessage message);
    }
}
