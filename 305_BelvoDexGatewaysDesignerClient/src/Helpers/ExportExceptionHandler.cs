/*
 * The handler keeps only a logger, and its single method picks the result first from the exception
 * type and then from the web status or the HTTP status code.
 */
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using System.Net;

namespace BelvoDex.Gateways.Designer.Client.Helpers
{
    /// <summary>
    /// Maps export failures to BelvoDexExportResult. Every branch logs before it returns.
    /// </summary>
    internal class ExportExceptionHandler
    {
        /// <summary>
        /// Receives each exception before the mapping: API exceptions go through
        /// LogApiExceptionResult and others are logged whole.
        /// </summary>
        private readonly ILogger _logger;
        public ExportExceptionHandler(ILogger logger)
        {
            _logger = logger;
        }
        /// <summary>
        /// WebException is checked before BelvoDexApiException, and anything else becomes
        /// UnknownError.
        /// </summary>
        public BelvoDexExportResult GetExportResultForException(System.Exception e)
        {
            switch (e)
            {
                case WebException webException:
                    _logger.Log(webException);
                    // Timeout maps to Timeout and SendFailure to NoActionFoundForGivenUrl; any
                    // other web status is UnknownError.
                    if (webException.Status == WebExceptionStatus.Timeout)
                    {
                        return BelvoDexExportResult.Timeout;
                    }
                    if(webException.Status == WebExceptionStatus.SendFailure)
                    {
                        return BelvoDexExportResult.NoActionFoundForGivenUrl;
                    }
                    return BelvoDexExportResult.UnknownError;
                case BelvoDexApiException apiException:
                    _logger.LogApiExceptionResult(apiException);
                    // Example: status 308 gives NoActionFoundForGivenUrl, 504 Timeout and 401
                    // LoginError, while any other code, such as 500 or 404, gives
                    // UnknownServerError.
                    if (apiException.StatusCode == 308)
                    {
                        return BelvoDexExportResult.NoActionFoundForGivenUrl;
                    }
                    if (apiException.StatusCode == 504)
                    {
                        return BelvoDexExportResult.Timeout;
                    }
                    if (apiException.StatusCode == 401)
                    {
                        return BelvoDexExportResult.LoginError;
                    }
                    return BelvoDexExportResult.UnknownServerError;
                default:
                    _logger.Log(e);
                    return BelvoDexExportResult.UnknownError;
            }
        }
    }
}
