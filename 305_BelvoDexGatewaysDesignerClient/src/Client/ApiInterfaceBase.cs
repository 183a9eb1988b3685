using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BelvoDex.Gateways.Designer.Client
{
    /// <summary>
    /// What the API classes share: each call goes to api/{controller}/{action} of the client's base
    /// address. A request with a body is posted as JSON, a file is posted as the raw body with the
    /// other arguments in the query, and any other call is a GET with its arguments in the query.
    /// A response other than success throws BelvoDexApiException&lt;string&gt; with its body.
    /// </summary>
    public abstract class ApiInterfaceBase
    {
        private readonly HttpClient _httpClient;
        private readonly string _controller;

        protected ApiInterfaceBase(HttpClient httpClient, string controller)
        {
            _httpClient = httpClient;
            _controller = controller;
        }

        /// <param name="query">Names and values, in pairs; null values are left out.</param>
        protected Task<T> GetAsync<T>(string action, CancellationToken cancellationToken, params object[] query)
        {
            return SendAsync<T>(new HttpRequestMessage(HttpMethod.Get, Route(action, query)), cancellationToken);
        }

        protected Task<T> PostAsync<T>(string action, object body, CancellationToken cancellationToken)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, Route(action));
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            return SendAsync<T>(request, cancellationToken);
        }

        protected Task<T> UploadAsync<T>(string action, FileParameter file, CancellationToken cancellationToken, params object[] query)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, Route(action, query.Concat(new object[] { "fileName", file.FileName }).ToArray()));
            request.Content = new StreamContent(file.Data);
            request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(file.ContentType ?? "application/octet-stream");
            return SendAsync<T>(request, cancellationToken);
        }

        /// <summary>
        /// The exception for a refused call; a controller whose errors carry a body of their own
        /// reads it here.
        /// </summary>
        protected virtual BelvoDexApiException CreateException(int status, string message, string response)
        {
            return new BelvoDexApiException<string>(message, status, response);
        }

        private async Task<T> SendAsync<T>(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            using (request)
            using (var response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false))
            {
                var text = response.Content == null ? "" : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                var status = (int)response.StatusCode;
                if (!response.IsSuccessStatusCode)
                {
                    throw CreateException(status, $"The service answered {status} ({response.ReasonPhrase}) to {request.RequestUri}.", text);
                }
                if (typeof(T) == typeof(object) || string.IsNullOrEmpty(text))
                    return default(T);
                try
                {
                    return JsonConvert.DeserializeObject<T>(text);
                }
                catch (JsonReaderException exception)
                {
                    throw new BelvoDexApiException("Could not read the response body.", status, exception);
                }
            }
        }

        private string Route(string action, params object[] query)
        {
            var route = new StringBuilder("api/").Append(_controller).Append('/').Append(action);
            var separator = '?';
            for (var i = 0; i + 1 < query.Length; i += 2)
            {
                if (query[i + 1] == null)
                    continue;
                var value = query[i + 1] is IFormattable formattable
                    ? formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture)
                    : query[i + 1].ToString();
                route.Append(separator).Append(query[i]).Append('=').Append(Uri.EscapeDataString(value));
                separator = '&';
            }
            return route.ToString();
        }
    }
}
