/*
 * Holds the username and refresh token for a refresh_token request. Null for either, or for
 * application in the base, throws ArgumentNullException.
 */
using System;

namespace LormeNix.Foundation.Core.RESTClient.MessageHandlers.Models
{
    public sealed class RefreshTokenGrant : Grant
    {
        public string Username { get; set; }

        public string RefreshToken { get; set; }

        public RefreshTokenGrant(string username, string refreshToken, string application) : base("refresh_token", application)
        {
           Username = username ?? throw new ArgumentNullException(nameof(username));;
            RefreshToken = refreshToken ?? throw new ArgumentNullException(nameof(refreshToken));
        }
    }
}
