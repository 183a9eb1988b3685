namespace LormeNix.IntegrationMessaging.Endpoints
{
    /// <summary>
    /// The publishing side of an endpoint: the messages' own IPublish.
    /// </summary>
    public interface IPublish : Messages.IPublish
    {
    }
}
