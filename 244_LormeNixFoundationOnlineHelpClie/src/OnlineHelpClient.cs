using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.RESTClient;
using LormeNix.Foundation.Core.RESTClient.Caching;
using LormeNix.Foundation.Core.RESTClient.MessageHandlers;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

namespace LormeNix.Foundation.OnlineHelpClient
{
    /// <summary>
    /// The OnlineHelpClient class allows consuming applications to request Tooltips from the Online Help API.
    /// The OnlineHelpClient class derives from RESTClient and invoke requests to API methods hosted on the IIS server specified in the update URL.
    /// </summary>
    public sealed class OnlineHelpClient : RESTClient, IDisposable
    {
        private static readonly string _authScheme = "miix";
        private static readonly string _clientName = "suiteuser";
        private static readonly string _appId = "YOUR_APP_ID";
        private static readonly string _apiKey = "YOUR_API_KEY";
        /// <summary>
        /// One queue per tooltip id, shared by all client instances, so reads and writes to the
        /// same cache entry go through the same queue.
        /// </summary>
        private static readonly ConcurrentDictionary<string, FileAccessQueue> _diskCacheDictionary = new ConcurrentDictionary<string, FileAccessQueue>();
        private static readonly string _api = "api/onlinehelp";
        private static readonly string _getToolTipMethod = "tooltip";
        private static readonly string _getRedirectToResourceMethod = "redirecttoresource";
        /// <summary>
        /// Cache root under the user's temp folder; files survive between sessions for offline use.
        /// </summary>
        private static readonly string _tempRootPath = Path.Combine(Path.GetTempPath(), "LormeNix", "OnlineHelp");

        /// <summary>
        /// An OnlineHelpClient object is instantiated that is capable of retrieving ToolTips from the OnlineHelp API. 
        /// If no URI is specified, the default URI is set as the service Url.
        /// </summary>
        /// <param name="serverBaseServiceUrl">The URI for the IIS server that is to be queried for Tooltips</param>
        public OnlineHelpClient(string serverBaseServiceUrl = "https://onlinehelp.example")
            : base(serverBaseServiceUrl,
                  new LoggingMessageHandler(
                      new CachingMessageHandler(
                          LormeNixMemoryCache.Instance,
                          new HMACAuthenticationMessageHandler(
                              _appId,
                              _apiKey,
                              _authScheme,
                              _clientName,
                              new HttpClientHandler()))))
        {
            // Timeouts are set here because the base class builds the clients: 30 seconds for
            // quick calls and 120 seconds for long ones.
            if (_quickClient != null)
            {
                _quickClient.Timeout = TimeSpan.FromSeconds(30d);
            }
            if (_longClient != null)
            {
                _longClient.Timeout = TimeSpan.FromSeconds(120d);
            }
        }

        /// <summary>
        /// Asynchronously retrieves the ToolTip having the specified identifier.
        /// </summary>
        /// <param name="parameters">The parameters for the request and determining the language reponse</param>
        /// <returns>
        /// When successful, returns an object representing the desired ToolTip, else null is returned.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">parameters is null</exception>
        public async Task<ToolTip> GetToolTip(TooltipParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            // The cache queue is created before the API call so that an offline lookup can fall
            // back to disk.
            FileAccessQueue fileAccess = ArrangeDiskCache(parameters);

            ToolTip tooltip = null;
            if (IsApiAvailable)
            {
                string requestUri = _quickClient.BaseAddress.AbsoluteUri + _api + "/" + _getToolTipMethod;
                // Invoke API
                RequestParameter[] requestParameters =
                {
                    new RequestParameter("ToolTipId", parameters.ToolTipId),
                    new RequestParameter("LanguageType", parameters.LanguageType.ToString()),
                    new RequestParameter("NeutralLanguageType", parameters.NeutralLanguageType.ToString()),
                    new RequestParameter("ProductName", parameters.ProductName),
                    new RequestParameter("RegionType", parameters.RegionType.ToString()),
                    new RequestParameter("Version", parameters.Version)
                };

                string uri = AppendQueryString(requestUri, requestParameters);
                // ResponseHeadersRead returns once the headers arrive; the body is read only on
                // success.
                try
                {
                    using (HttpResponseMessage response = await _quickClient.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            // A body of "null" or an empty body deserializes to null and falls through to
                            // the disk cache.
                            tooltip = JsonConvert.DeserializeObject<ToolTip>(await response.Content.ReadAsStringAsync());
                            if (tooltip != null)
                            {
                                // Only tooltips that deserialized successfully are cached, so a bad
                                // response never overwrites a good cached copy.
                                await WriteToDisk(tooltip, fileAccess);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    SuiteLogger.Instance.WriteError(ex.Message);
                    // swallow and fall back to the disk cache
                }
            }

            // If we did not succeed in retrieving or reading the tool tip, then fallback to the disk
            // cached values if they exists and return that.
            if (tooltip == null)
            {
                tooltip = await ReadFromDisk(fileAccess);
            }

            return tooltip;
        }

        private static async Task<ToolTip> ReadFromDisk(FileAccessQueue fileAccess)
        {
            ToolTip tooltip = null;
            try
            {
                // An empty string from DirtyRead deserializes to null, so a missing cache file
                // gives a null tooltip rather than an exception.
                tooltip = JsonConvert.DeserializeObject<ToolTip>(await fileAccess.DirtyRead());
            }
            catch (Exception ex)
            {
                SuiteLogger.Instance.WriteError(ex.Message);
                // swallow and move on
            }

            return tooltip;
        }

        private static async Task WriteToDisk(ToolTip tooltip, FileAccessQueue fileAccess)
        {
            try
            {
                await fileAccess.Write(JsonConvert.SerializeObject(tooltip));
            }
            catch (Exception ex)
            {
                SuiteLogger.Instance.WriteError(ex.Message);
                // swallow and move on
            }
        }

        private static FileAccessQueue ArrangeDiskCache(TooltipParameters parameters)
        {
            string id = parameters.ToolTipId;
            string productName = parameters.ProductName;
            string regionType = parameters.RegionType.ToString();
            string version = parameters.Version;

            string filePath = string.Empty;
            if (string.IsNullOrWhiteSpace(productName))
            {
                filePath = Path.Combine(_tempRootPath, id);
            }
            else
            {
                // Cache path example: product "X", region 2 and version "1.0" give
                // Temp\LormeNix\OnlineHelp\X\2\1.0\<id>.
                filePath = Path.Combine(_tempRootPath, productName, regionType, version, id);
            }

            // The key is the upper-cased id alone, so the first path seen for an id is kept even
            // if a later call comes with a different product, region or version.
            return _diskCacheDictionary.GetOrAdd(id.ToUpperInvariant(), (key) => new FileAccessQueue(filePath, true));
        }

        /// <summary>
        /// Builds the support link carrying an authorization token and the current UI language.
        /// </summary>
        public string GetAuthorizedSupportLink(string supportLink, byte? dataInstalled)
        {
            if (string.IsNullOrWhiteSpace(supportLink))
            {
                throw new ArgumentNullException(nameof(supportLink));
            }

            string resourceLink;
            string baseAddress = _quickClient.BaseAddress.AbsoluteUri;
            // AbsoluteUri of a set BaseAddress is never empty; if BaseAddress is null, this line
            // throws before the check.
            if (string.IsNullOrEmpty(baseAddress))
            {
                resourceLink = supportLink;
            }
            else
            {
                try
                {
                    string uriString = baseAddress + _api + "/" + _getRedirectToResourceMethod;
                    // .Result blocks the calling thread until the hash is computed; this method is
                    // called from UI command handlers.
                    string apiKeyHash = AuthCodeGenerator.GenerateApiKeyHashAsync(_appId, _apiKey, _clientName, new HttpRequestMessage(HttpMethod.Get, uriString)).Result;
                    List<RequestParameter> requestParameters = new List<RequestParameter>
                    {
                        new RequestParameter("token", apiKeyHash),
                        new RequestParameter("languageType", CultureInfo.CurrentUICulture.LCID.ToString())
                    };

                    // dataInstalled is added only when it has a value; existing query keys with
                    // the same name are overwritten, not duplicated.
                    if (dataInstalled.HasValue)
                    {
                        requestParameters.Add(new RequestParameter("dataInstalled", dataInstalled.Value.ToString()));
                    }

                    UriBuilder builder = new UriBuilder(supportLink);
                    System.Collections.Specialized.NameValueCollection queryString = HttpUtility.ParseQueryString(builder.Query);
                    foreach (RequestParameter param in requestParameters)
                    {
                        queryString[param.Key] = param.Value;
                    }
                    builder.Query = queryString.ToString();
                    resourceLink = builder.Uri.ToString();
                }
                catch (Exception exple)
                {
                    SuiteLogger.Instance.WriteWarning($"Error occurred while attempting to contact the server.\r\n{exple}");
                    // Any failure falls back to the unsigned link, so the user can still open the
                    // page.
                    resourceLink = supportLink;
                }
            }

            return resourceLink;
        }

        /// <summary>
        /// Creates a throwaway client for one link; it is disposed right after the link is built.
        /// </summary>
        public static string GetAuthorizedSupportLink(string serviceUrl, string supportLink, byte dataInstalled)
        {
            using (OnlineHelpClient client = new OnlineHelpClient(serviceUrl))
            {
                return client.GetAuthorizedSupportLink(supportLink, dataInstalled);
            }
        }
    }
}
