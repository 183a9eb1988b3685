namespace LormeNix.IntegrationMessaging.Messages
{
    /// <summary>
    /// Marks a message body that PayloadParser can return from an integration message's Data.
    /// </summary>
    public interface IPayloadData
    {
    }
}
