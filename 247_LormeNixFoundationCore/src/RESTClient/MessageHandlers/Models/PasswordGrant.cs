/*
 * Holds the username, password and optional scope for a password token request. Only scope may be
 * null, and OAuth2MessageHandler sends it only when it isn't blank.
 */
using System;

namespace LormeNix.Foundation.Core.RESTClient.MessageHandlers.Models
{
    public sealed class PasswordGrant : Grant
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string Scope { get; set; }

        public PasswordGrant(string username, string password, string scope, string application) : base("password", application)
        {
            Username = username ?? throw new ArgumentNullException(nameof(username));
            Password = password ?? throw new ArgumentNullException(nameof(password));
            Scope = scope;
        }
    }
}
