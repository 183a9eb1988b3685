/*
 * Tells OAuth2MessageHandler which Grant subclass to expect and post.
 */
namespace LormeNix.Foundation.Core.RESTClient.MessageHandlers.Models
{
    public enum OAuth2Grant
    {
        Password = 0,
        ClientCredentials = 1,
        AuthorizationCode = 2,
        RefreshToken = 3
    }
}
