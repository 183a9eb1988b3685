/*
 * Asks an update server over HTTP which newer versions exist for one product, and downloads an
 * update archive or readme file to disk. The constructor builds two HttpClients from the
 * configured update URL: one with the default timeout for the version query, and one with no
 * timeout for downloads. If the base URL cannot be applied, the exception is stored and rethrown
 * by each later request instead of by the constructor. Every request address is built by
 * GetProductUpdateAddress. Dispose releases both clients, after which requests throw
 * ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;

using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.Core;
using LormeNix.Infrastructure.ProductInfo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LormeNix.Common.UI.UpdateChecker
{
    /// <summary>
    /// Checks external host for applications with updates available utilizing host's API.
    /// </summary>
    public sealed class UpdateCheckerWebApi : IDisposable
    {
        #region Member Variables.

        /// <summary>
        /// Inserted as the final path segment of every request address.
        /// </summary>
        private readonly string _product;
        /// <summary>
        /// Set only by CreateClient; request methods check it before anything else and rethrow it.
        /// </summary>
        private Exception _malformedURLSpecified;
        /// <summary>
        /// A null client is treated as disposed, whether Dispose cleared it or creation failed.
        /// </summary>
        private HttpClient _quickClient, _longClient;

        #endregion

        #region Constructors.

        public UpdateCheckerWebApi(string product)
        {
            // An empty string is rejected too, also as ArgumentNullException.
            if (String.IsNullOrEmpty(product))
                throw new ArgumentNullException("product");

            _product = product;

            _quickClient = CreateClient();
            // Both clients use the same base URL, so the second is created only when the first
            // succeeded.
            if (null == _malformedURLSpecified)
            {
                _longClient = CreateClient();
                // HttpClient's default timeout is 100 seconds, which would cancel long downloads;
                // the query client keeps that default.
                if (null != _longClient)
                    _longClient.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
            }
        }

        #endregion

        #region Methods of service host.

        /// <summary>
        /// Read once, when the instance is created.
        /// </summary>
        private readonly string _serverBaseServiceUrl = LormeNixProductInformation.Instance.UpdateURL;

        private readonly string _apiV2 = "api/productupdate/v2";
        private readonly string _availableUpdatesActivity = "newer";
        private readonly string _downloadActivity = "download";

        private readonly string _downloadReadmeType = "readme";

        #endregion

        #region Methods of service host.

        /// <summary>
        /// Query-string parameter names, followed by the JSON property names read from each array
        /// element.
        /// </summary>
        private readonly string _regionParameter = "regionId";
        private readonly string _versionParameter = "version";
        private readonly string _typeParameter = "type";

        private readonly string _versionProperty = "version";
        private readonly string _descriptionProperty = "description";
        private readonly string _zipProperty = "zip";
        private readonly string _readmeProperty = "readme";

        #endregion

        #region Methods of service host.

        /// <summary>
        /// Returns an empty array when the server answers with a non-success status. A body that is
        /// not a JSON array makes JArray.Parse throw, and an element with an empty description, zip
        /// or readme makes UpdateInformation throw, failing the whole call.
        /// </summary>
        public async Task<UpdateInformation[]> GetAvailableUpdatesAsync(SuiteVersion version, DatasetType dataset)
        {
            if (null == version)
                throw new ArgumentNullException("version");
            if (null != _malformedURLSpecified)
                throw _malformedURLSpecified;
            if (null == _quickClient)
                throw new ObjectDisposedException(GetType().Name);

            List<UpdateInformation> updatesAvailable = new List<UpdateInformation>();

            var response = await _quickClient.GetAsync(GetProductUpdateAddress(_availableUpdatesActivity, version, dataset, false));
            if (response.IsSuccessStatusCode)
            {
                // Parse the response body as a collection of UpdateInformation.

                JArray updates = JArray.Parse(await response.Content.ReadAsStringAsync());
                foreach (JToken update in updates)
                {
                    SuiteVersion newVersion;
                    // Elements whose version string does not parse are skipped without logging.
                    if (SuiteVersion.TryParse(update[_versionProperty].ToString(), out newVersion))
                    {
                        string description = update[_descriptionProperty].ToString();
                        string zipFileName = update[_zipProperty].ToString();
                        string readmeFileName = update[_readmeProperty].ToString();
                        updatesAvailable.Add(new UpdateInformation(newVersion, dataset, description, zipFileName, readmeFileName));
                    }
                }
            }
            else
            {
                // We do not need to change the code behavior, but do want to add some
                // additional logging for offline analysis of possible server issues.

                string result = await response.Content.ReadAsStringAsync();
                // The body is logged only as a warning, and the empty list is still returned.
                SuiteLogger.Instance.WriteWarning(String.Format(CultureInfo.CurrentCulture, "Encountered a non-successful status code ({0}):\n{1}", response.StatusCode, result), null);
            }

            return updatesAvailable.ToArray();
        }

        /// <summary>
        /// Only builds the address; it makes no request and does not check disposal.
        /// </summary>
        public string GetDownloadAddress(SuiteVersion version, DatasetType dataset, bool isReadme)
        {
            return GetProductUpdateAddress(_downloadActivity, version, dataset, isReadme);
        }

        /// <summary>
        /// A null filePath becomes empty, which makes DownloadFileAsync name the file after the
        /// server's Content-Disposition header.
        /// </summary>
        public async Task<string> DownloadUpdateAsync(SuiteVersion version, DatasetType dataset, bool isReadme, string filePath = null)
        {
            if (null == version)
                throw new ArgumentNullException("version");

            return await DownloadFileAsync(GetDownloadAddress(version, dataset, isReadme), filePath ?? String.Empty);
        }

        #endregion

        #region Methods of service host.

        private string GetProductUpdateAddress(string apiActivity, SuiteVersion version, DatasetType dataset, bool isReadme)
        {
            // Example: with dataset value 1 the query address is
            // {base}/api/productupdate/v2/newer/{product}?regionId=1&version={version}, where
            // version is SuiteVersion's string form; a base URL ending in a slash would produce a
            // double slash.
            string address = _serverBaseServiceUrl + "/" + _apiV2 + "/" + apiActivity + "/" + _product + "?" +
                String.Format("{0}={1}&{2}={3}", _regionParameter, (int)dataset, _versionParameter, version);
            // Readme requests add &type=readme, so the download activity returns the readme file
            // instead of the archive.
            if (isReadme)
                address += "&" + _typeParameter + "=" + _downloadReadmeType;
            return address;
        }

        private async Task<string> DownloadFileAsync(string address, string filePath)
        {
            if (null != _malformedURLSpecified)
                throw _malformedURLSpecified;
            if (null == _longClient)
                throw new ObjectDisposedException(GetType().Name);

            // ResponseHeadersRead lets the body be streamed into the file instead of being
            // buffered in memory first.
            using (HttpResponseMessage response = await _longClient.GetAsync(address, HttpCompletionOption.ResponseHeadersRead))
            {
                // A non-success status throws HttpRequestException before any file is created.
                response.EnsureSuccessStatusCode();

                HttpContent content = response.Content;
                if (null != content)
                {
                    // Quotes are removed from the header's file name, and forward slashes become
                    // separators so GetFileName keeps only the last segment, e.g. "a/b/c.zip"
                    // gives "c.zip".
                    string remoteFileName = content.Headers?.ContentDisposition?.FileName?.Replace("\"", String.Empty);
                    if (!String.IsNullOrEmpty(remoteFileName))
                        remoteFileName = Path.GetFileName(remoteFileName.Replace('/', Path.DirectorySeparatorChar));
                    // A relative path resolves against the current directory; if neither the
                    // caller nor the header supplies a name, GetFullPath throws.
                    filePath = Path.GetFullPath(String.IsNullOrEmpty(filePath) ? remoteFileName : filePath);

                    // FileMode.Create overwrites any existing file at that path.
                    using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                        await content.CopyToAsync(fs);

                    return filePath;
                }
                // Returned only when the response carries no content object.
                return String.Empty;
            }
        }

        #endregion

        #region Common Methods.

        /// <summary>
        /// Can be called more than once; each client is disposed once and then cleared.
        /// </summary>
        public void Dispose()
        {
            if (null != _quickClient)
            {
                _quickClient.Dispose();
                _quickClient = null;
            }

            if (null != _longClient)
            {
                _longClient.Dispose();
                _longClient = null;
            }
        }

        /// <summary>
        /// Returns null on failure after recording the exception, which the constructor and request
        /// methods then check.
        /// </summary>
        private HttpClient CreateClient()
        {
            HttpClient client = new HttpClient();
            try
            {
                client.BaseAddress = new Uri(_serverBaseServiceUrl);
                // Requests accept only JSON.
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

        #endregion
    }
}
