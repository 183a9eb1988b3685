/*
 * Carries the client id, code and redirect URI for an authorization_code token request. The
 * constructor rejects null for each, and the base rejects a null application, though the public
 * setters can still assign null later.
 */
using System;

namespace LormeNix.Foundation.Core.RESTClient.MessageHandlers.Models
{
    public sealed class AuthorizationCodeGrant : Grant
    {
        public string ClientId { get; set; }

        public string Code { get; set; }

        public string RedirectUri { get; set; }

        public AuthorizationCodeGrant(string clientId, string code, string redirectUri, string application) : base("authorization_code", application)
        {
           ClientId = clientId ?? throw new ArgumentNullException(nameof(clientId));;
            Code = code ?? throw new ArgumentNullException(nameof(code));
            RedirectUri = redirectUri ?? throw new ArgumentNullException(nameof(redirectUri));
        }
    }
}
