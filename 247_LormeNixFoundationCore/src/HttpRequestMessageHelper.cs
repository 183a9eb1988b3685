/*
 * Makes a shallow copy of an HttpRequestMessage so a handler can change headers without touching
 * the caller's request. The content object is shared by reference, while headers and properties
 * are copied entry by entry.
 */
using System.Linq;
using System.Net.Http;

namespace LormeNix.Foundation.Core
{
    public static class HttpRequestMessageHelper
    {
        /// <summary>
        /// Clone <see cref="HttpRequestMessage"/>
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static HttpRequestMessage Clone(this HttpRequestMessage message)
        {
            var response = new HttpRequestMessage
            {
                Content = message.Content,
                Method = message.Method,
                RequestUri = message.RequestUri,
                Version = message.Version
            };

            // TryAddWithoutValidation accepts header values that the typed setters might reject.
            message.Headers.ToList().ForEach(h => response.Headers.TryAddWithoutValidation(h.Key, h.Value));
            message.Properties.ToList().ForEach(h => response.Properties.Add(h.Key, h.Value));

            return response;
        }
    }
}
