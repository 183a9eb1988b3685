using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Web;

namespace LormeNix.Foundation.Core.RESTClient
{
    public abstract class RESTClient : IDisposable
    {
        readonly string _serverBaseServiceUrl;
        private Exception _malformedURLSpecified;
        protected HttpClient _quickClient;
        protected HttpClient _longClient;

        private readonly bool _isApiAvailable;
        public bool IsApiAvailable => _isApiAvailable;

        protected RESTClient(string serverBaseServiceUrl, HttpMessageHandler handler)
        {
            _serverBaseServiceUrl = serverBaseServiceUrl;
            _quickClient = CreateClient(handler);
            //avoid doing extra work if not needed
            if (_malformedURLSpecified == null)
            {
                _longClient = CreateClient(handler);
                if (_longClient!=null)
                {
                    _longClient.Timeout = Timeout.InfiniteTimeSpan;
                    _isApiAvailable = true;
                }
            }
        }

        //This code does not include a destructor because the unmanaged resources are wrapped by the HttpClient implementations
        //That means we only need to dispose the clients
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
                _quickClient?.Dispose();
                _quickClient = null;
                _longClient?.Dispose();
                _longClient = null;
            }
        }

        /// <param name="handler">Optional handler; when null the default <see cref="HttpClient"/> handler is used</param>
        protected virtual HttpClient CreateClient(HttpMessageHandler handler = null)
        {
            var client = handler != null ? new HttpClient(handler) : new HttpClient();
            try
            {
                client.BaseAddress = new Uri(_serverBaseServiceUrl);
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            }
            catch (Exception ex)
            {
                _malformedURLSpecified = ex;
                client = null;
            }

            return client;
        }

        /// <summary>
        /// Append query strings.
        /// </summary>
        /// <param name="path">Original path to url</param>
        /// <param name="parameters">Query strings</param>
        public static string AppendQueryString(string path, params RequestParameter[] parameters)
        {
            // A relative path is read against a placeholder root, so its first segment stays in the path.
            UriBuilder uri = new UriBuilder(new Uri(new Uri("http://localhost/"), path));
            var query = HttpUtility.ParseQueryString(uri.Query);
            foreach (var parameter in parameters)
            {
                query[parameter .Key] = parameter.Value;
            }
            // set properties of uri to desired values...
            uri.Query = query.ToString();

            // get the uri for request...
            return uri.Uri.PathAndQuery;
        }
    }
}
