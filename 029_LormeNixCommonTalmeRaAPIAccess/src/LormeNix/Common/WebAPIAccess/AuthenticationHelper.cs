/*
 * Gets an Azure AD access token through the ADAL library and holds the settings that request
 * needs. AuthenticationHelper only stores the instance format, tenant, client id, resource id and
 * redirect URI. ActiveDirectoryAuthentication.MakeRequest unpacks those settings and acquires the
 * token from one static AuthenticationContext. The first call fixes that context and its
 * authority, so later calls with a different instance or tenant still use the first authority.
 * ADAL errors never reach the caller: each one ends in a null result.
 */
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using System;
using System.Globalization;

namespace LormeNix.Common.WebAPIAccess
{

    public static class ActiveDirectoryAuthentication
    {
        /// <summary>
        /// Created on the first MakeRequest and shared by every later call together with its token
        /// cache, for the life of the process.
        /// </summary>
        private static AuthenticationContext _authContext = null;
        private static string _authority;
        public static string Authority { get => _authority; private set => _authority = value; }

        public static AuthenticationResult MakeRequest(AuthenticationHelper helper)
        {
            return MakeRequest(helper.AadInstance, helper.Tenant, helper.ResourceId, helper.ClientId, helper.RedirectUri);
        }
        public static AuthenticationResult MakeRequest(string aadInstance, string tenant, string resourceId, string clientId, string redirectUri)
        {
            // new Uri throws for a string that is not a valid absolute URI, before any token
            // request is made.
            return MakeRequest(aadInstance, tenant, resourceId, clientId, new Uri(redirectUri));
        }

        public static AuthenticationResult MakeRequest(string aadInstance, string tenant, string resourceId, string clientId, Uri redirectUri)
        {
            if (_authContext == null)
            {
                // aadInstance is a composite format string whose {0} receives the tenant; for
                // example, a format ending in /{0} with tenant abc gives an authority ending in
                // /abc.
                _authority = string.Format(CultureInfo.InvariantCulture, aadInstance, tenant);
                _authContext = new AuthenticationContext(Authority, new TokenCache());
            }

            try
            {
                // Blocks the calling thread until the async acquisition finishes;
                // PromptBehavior.Auto shows a sign-in prompt only when ADAL cannot supply a token
                // without one.
                var result = _authContext.AcquireTokenAsync(resourceId, clientId, redirectUri, new PlatformParameters(PromptBehavior.Auto)).GetAwaiter().GetResult();
                return result;
            }
            catch (AdalException exc)
            {
                // For these codes the user sees a message box, then null is returned below; other
                // ADAL errors are traced and return null with no message box.
                if (exc.ErrorCode == "user_interaction_required" || exc.ErrorCode == "failed_to_acquire_token_silently")
                {
                    System.Windows.Forms.MessageBox.Show("Please sign in first");
                }
                else if (exc.ErrorCode == "access_denied")
                {
                    System.Windows.Forms.MessageBox.Show("Please sign in first");
                }
                else
                {
                    System.Diagnostics.Trace.TraceError(exc.ToString());
                    return null;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Bundle of sign-in settings that cannot be changed after construction, handed to
    /// ActiveDirectoryAuthentication.MakeRequest.
    /// </summary>
    public class AuthenticationHelper
    {
        private readonly string _aadInstance;
        private readonly string _tenant;
        private readonly string _clientId;
        private readonly string _resourceId;
        private readonly Uri _redirectUri;

        public AuthenticationHelper(string aadInstance, string tenant, string clientId, string resourceId,Uri redirectUri)
        {
            this._aadInstance = aadInstance;
            this._tenant = tenant;
            this._clientId = clientId;
            this._resourceId = resourceId;
            this._redirectUri = redirectUri;
        }
        /// <summary>
        /// Recomputed from AadInstance and Tenant on each read, unlike the static Authority, which
        /// the first request fixes.
        /// </summary>
        public string Authority
        {
            get { return string.Format(CultureInfo.InvariantCulture, AadInstance, Tenant); }
        }

        public string AadInstance
        {
            get { return _aadInstance; }
        }

        public string Tenant
        {
            get { return _tenant; }
        }

        public string ClientId
        {
            get { return _clientId; }
        }

        public string ResourceId
        {
            get { return _resourceId; }
        }
        public Uri RedirectUri
        {
            get { return _redirectUri; }
        }
    }
}
