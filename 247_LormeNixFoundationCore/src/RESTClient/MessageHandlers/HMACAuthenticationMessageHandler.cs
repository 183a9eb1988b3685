/*
 * Signs each outgoing request for the API-key HMAC scheme. It clones the request, asks
 * AuthCodeGenerator for the colon-delimited hash and sends the clone with that hash as the
 * Authorization parameter. A blank scheme or client name falls back to miix and suiteuser.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace LormeNix.Foundation.Core.RESTClient.MessageHandlers
{
    public class HMACAuthenticationMessageHandler : DelegatingHandler
    {
        readonly string _appId;
        readonly string _apiKey;
        readonly string _authScheme = "miix";
        readonly string _clientName = "suiteuser";

 
        public HMACAuthenticationMessageHandler(string appId, string apiKey, string authScheme, string clientName, HttpMessageHandler innerHandler)
          : base(innerHandler)
        {
            _appId = appId;
            _apiKey = apiKey;
            if (!string.IsNullOrWhiteSpace(authScheme))
            {
                _authScheme = authScheme;
            }
            if (!string.IsNullOrWhiteSpace(clientName))
            {
                _clientName = clientName;
            }
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var clone = request.Clone();
            // A blank appId or apiKey throws here, at send time, since the constructor doesn't
            // check them.
            var hash = await AuthCodeGenerator.GenerateApiKeyHashAsync(_appId, _apiKey, _clientName, clone);
            clone.Headers.Authorization = new AuthenticationHeaderValue(_authScheme,  hash);
            return await base.SendAsync(clone, cancellationToken);
        }
    }
}
