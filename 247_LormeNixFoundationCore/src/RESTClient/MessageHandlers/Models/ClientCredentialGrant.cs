/*
 * Holds the client id and secret for a client_credentials token request. Null for either, or for
 * application through the base, throws ArgumentNullException at construction.
 */
using System;

namespace LormeNix.Foundation.Core.RESTClient.MessageHandlers.Models
{
    public sealed class ClientCredentialGrant : Grant
    {
        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public ClientCredentialGrant(string clientId, string clientSecret, string application) : base("client_credentials", application)
        {
            ClientId = clientId ?? throw new ArgumentNullException(nameof(clientId));
            ClientSecret = clientSecret ?? throw new ArgumentNullException(nameof(clientSecret));
        }
    }
}
