/*
 * Caches successful responses in memory for requests whose query carries tooltipid, keyed by path,
 * query and method. A hit is rebuilt from the stored body bytes and content type. A miss goes to
 * the inner handler with a ten-second limit, and the result is kept for int.MaxValue seconds,
 * about 68 years. Requests without tooltipid are never sent on and get 404 Not Found. Failures and
 * timeouts from the inner handler are logged and also end as 404.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.RESTClient.Caching;

namespace LormeNix.Foundation.Core.RESTClient.MessageHandlers
{
    public class CachingMessageHandler : DelegatingHandler
    {
        /// <summary>
        /// This field is static, so every handler instance uses the cache passed to the most
        /// recently constructed one.
        /// </summary>
        private static ILormeNixMemoryCache _cache;
        const string ContentTypeLabel = "response-contenttype";

        public CachingMessageHandler(ILormeNixMemoryCache cache, HttpMessageHandler innerHandler)
            : base(innerHandler)
        {
            _cache = cache;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            HttpResponseMessage response = null;
            var clone = request.Clone();
            var parametersCollection = HttpUtility.ParseQueryString(clone.RequestUri.Query);
            var toolTipId = parametersCollection.Get("tooltipid");
            //the ajax responses for each action should be cached by the client. If, for some reason, this caching fails
            //and the browser receives a 2nd repeated request for each result data then maybe the problem lies with the web
            //server dispatching so many requests in the first place?            
            if (!string.IsNullOrWhiteSpace(toolTipId))
            {
                // For example, GET /api/tips?tooltipid=5 gives the keys /api/tips?tooltipid=5:GET
                // and /api/tips?tooltipid=5:GET:response-contenttype.
                ArrangeMemoryCache(clone, out var cacheKey, out var contentCacheKey);

                response = RetrieveFromMemory(cacheKey, contentCacheKey);
                if (response != null) return response;

                try
                {
                    // This sends the original request; the clone was only read for its URL and
                    // method.
                    response = await MakeApiRequest(request, cancellationToken);
                }
                // Adding non-ideal try catch to prevent repeated service requests
                catch (Exception e)
                {
                    SuiteLogger.Instance.WriteError(e.Message, null);
                }

                // This runs even after a caught failure; a null response is skipped inside.
                await CacheResponseInMemory(response, cacheKey, contentCacheKey);
            }
            response = response ?? new HttpResponseMessage(HttpStatusCode.NotFound);
            return response;
        }

        private async Task<HttpResponseMessage> MakeApiRequest(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            using (var linkedToken = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                // The linked source cancels after ten seconds or when the caller cancels,
                // whichever comes first.
                linkedToken.CancelAfter(TimeSpan.FromSeconds(10));
                linkedToken.Token.ThrowIfCancellationRequested();
                return await base.SendAsync(request, linkedToken.Token);
            }

        }

        private void ArrangeMemoryCache(HttpRequestMessage clone, out string cacheKey, out string contentCacheKey)
        {
            cacheKey = clone.RequestUri.PathAndQuery + ":" + clone.Method.Method;
            contentCacheKey = cacheKey + ":" + ContentTypeLabel;
        }

        private async Task CacheResponseInMemory(HttpResponseMessage response, string cacheKey, string contentCacheKey)
        {
            if (response != null && response.IsSuccessStatusCode)
            {
                if (!_cache.Contains(cacheKey))
                {
                    var contentArray = await response.Content.ReadAsByteArrayAsync();

                    var compareValue = new byte[] { (byte)'[', (byte)']' };
                    // Only a body of exactly the two bytes [ and ] is skipped, so a spaced [ ] or
                    // an empty {} is still cached.
                    if (!Enumerable.SequenceEqual(compareValue, contentArray))
                        //don't cache empty results because they might become available
                        _cache.Add(cacheKey, contentArray, int.MaxValue);
                }

                // The content type is stored even when an empty-list body was not. A lookup needs
                // both keys, though, so such a URL keeps reaching the inner handler.
                if (!_cache.Contains(contentCacheKey))
                    _cache.Add(contentCacheKey, response.Content.Headers.ContentType,
                        int.MaxValue);
            }
        }

        private static HttpResponseMessage RetrieveFromMemory(string cacheKey, string contentCacheKey)
        {
            HttpResponseMessage response = null;
            // Both entries must exist. The null checks also cover an entry expiring between
            // Contains and Get.
            if (_cache.Contains(cacheKey) && _cache.Contains(contentCacheKey))
            {
                var cachedItem = _cache.GetReferenceType<byte[]>(cacheKey);
                var contentType = _cache.GetReferenceType<MediaTypeHeaderValue>(contentCacheKey);
                if (cachedItem != null && contentType != null)
                {
                    // Any 2xx status was cached, so a stored 201 replays as 200 with only the
                    // content type restored.
                    response = new HttpResponseMessage(HttpStatusCode.OK)
                    {
                        Content = new ByteArrayContent(cachedItem)
                    };
                    //need to clear and reset content-type or the internal and immutable byte-array value always gets retained in the response
                    response.Content.Headers.Clear();
                    response.Content.Headers.ContentType = contentType;
                    return response;
                }
            }

            return response;
        }
    }
}
