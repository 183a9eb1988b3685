/*
 * Fetches an OAuth2 token before each request and attaches it. SendAsync clones the request and
 * picks the form builder matching the configured OAuth2Grant. It posts those fields to the token
 * endpoint with a fresh HttpClient. On success it sets the clone's Authorization from the token's
 * type and access token, and its Accept to JSON, before passing the clone to the inner handler. No
 * token is kept between calls, so every request costs an extra round trip.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using LormeNix.Foundation.Core.RESTClient.MessageHandlers.Models;
using Newtonsoft.Json;

namespace LormeNix.Foundation.Core.RESTClient.MessageHandlers
{
    public sealed class OAuth2MessageHandler : DelegatingHandler
    {
        private readonly string _tokenEndpoint;
        private readonly OAuth2Grant _grantType;
        private readonly Grant _grant;
       
        /// <summary>
        /// grantType and grant must agree; for example, OAuth2Grant.Password needs a PasswordGrant.
        /// A mismatch only shows at send time as InvalidCastException.
        /// </summary>
        public OAuth2MessageHandler(string tokenEndpoint, OAuth2Grant grantType, Grant grant, HttpMessageHandler innerHandler) : base(innerHandler)
        {
            if (string.IsNullOrWhiteSpace(tokenEndpoint))
                throw new ArgumentException("Token authorization endpoint is required.", nameof(tokenEndpoint));
            _tokenEndpoint = tokenEndpoint;
            _grantType = grantType;
            _grant = grant ?? throw new ArgumentNullException(nameof(grant));
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var clone = request.Clone();
            using (HttpClient hc = new HttpClient())             
            {
                switch (_grantType)
                {
                    case OAuth2Grant.Password:
                        var pg = _grant as PasswordGrant ?? throw new InvalidCastException();
                        await ProcessPasswordGrant(clone, pg, hc);
                        break;
                    case OAuth2Grant.ClientCredentials:
                        var ccg = _grant as ClientCredentialGrant ?? throw new InvalidCastException();
                        await ProcessClientCredentialGrant(clone, ccg, hc);
                        break;
                    case OAuth2Grant.AuthorizationCode:
                        var acg = _grant as AuthorizationCodeGrant ?? throw new InvalidCastException();
                        await ProcessAuthorizationCodeGrant(clone, acg, hc);
                        break;
                    case OAuth2Grant.RefreshToken:
                        var rtg = _grant as RefreshTokenGrant ?? throw new InvalidCastException();
                        await ProcessRefreshTokenGrant(clone, rtg, hc);
                        break;
                    default:
                        // This is reached only for a value cast to OAuth2Grant outside 0 to 3.
                        // Nothing is then sent to the token endpoint or the inner handler.
                        return new HttpResponseMessage(HttpStatusCode.InternalServerError)
                        {
                            Content = new StringContent("Invalid grant request.")
                        };
                }
            }
    
            // If the token request failed, the clone still goes out, carrying whatever
            // Authorization header the original had, if any.
            return await base.SendAsync(clone, cancellationToken);
        }

      private async Task<HttpRequestMessage> ProcessPasswordGrant(HttpRequestMessage message, PasswordGrant pg, HttpClient hc)
      {
         var form = new System.Collections.Generic.Dictionary<string, string>
         {
            {"grant_type", pg.GrantType},
            {"username", pg.Username},
            {"password", pg.Password},
            {"application", pg.Application}
         };
         // A blank scope is left out of the form rather than sent empty.
         if (!string.IsNullOrWhiteSpace(pg.Scope))
         {
            form.Add("scope", pg.Scope);
         }
         await AppendTokenHeader(message, hc, form);
         return message;
      }

      private async Task<HttpRequestMessage> ProcessClientCredentialGrant(HttpRequestMessage message, ClientCredentialGrant ccg, HttpClient hc)
      {
         var form = new System.Collections.Generic.Dictionary<string, string>
         {
            {"grant_type", ccg.GrantType},
            {"client_id", ccg.ClientId},
            {"client_secret", ccg.ClientSecret},
            {"application", ccg.Application}
         };
         await AppendTokenHeader(message, hc, form);
         return message;
      }

      private async Task<HttpRequestMessage> ProcessAuthorizationCodeGrant(HttpRequestMessage message, AuthorizationCodeGrant acg, HttpClient hc)
      {
         var form = new System.Collections.Generic.Dictionary<string, string>
         {
            {"grant_type", acg.GrantType},
            {"client_id", acg.ClientId},
            {"code", acg.Code},
            {"application", acg.Application},
            {"redirect_uri", acg.RedirectUri}
         };
         await AppendTokenHeader(message, hc, form);
         return message;
      }

      private async Task<HttpRequestMessage> ProcessRefreshTokenGrant(HttpRequestMessage message, RefreshTokenGrant rtg, HttpClient hc)
      {
         var form = new System.Collections.Generic.Dictionary<string, string>
         {
            {"grant_type", rtg.GrantType},
            {"username", rtg.Username},
            {"refresh_token", rtg.RefreshToken},
            {"application", rtg.Application}
         };
         await AppendTokenHeader(message, hc, form);
         return message;
      }

      private async Task AppendTokenHeader(HttpRequestMessage message, HttpClient hc, System.Collections.Generic.Dictionary<string, string> form)
      {
         // Every grant's form also carries an application field alongside the standard OAuth2
         // ones.
         var content = new FormUrlEncodedContent(form);
         using (var response = await hc.PostAsync(_tokenEndpoint, content))
         {
            // A non-success reply leaves the message untouched, and its body is neither read nor
            // reported.
            if (response.IsSuccessStatusCode)
            {
               var jsonString = await response.Content.ReadAsStringAsync();
               var token = JsonConvert.DeserializeObject<OAuthToken>(jsonString);
               // The normalized token type becomes the scheme, such as Bearer, and the access
               // token becomes its parameter.
               message.Headers.Authorization = new AuthenticationHeaderValue(token?.TokenType, token?.AccessToken);
               // Accept is reset so that only application/json remains, replacing any types copied
               // from the original.
               message.Headers.Accept.Clear();
               message.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            }
         }
      }
   }
}
