/*
 * Helpers for the HTTP side of the cloud connection: building and preparing the HttpClient, adding
 * the bearer token, checking that the server's API version is not older than the client's, and
 * turning a thrown exception into a BelvoDexResult with an ErrorType and message.
 */
using BelvoDex.Gateways.Designer.Client.CloudConfig;
using BelvoDex.Gateways.Designer.Client.Common;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;

namespace BelvoDex.Gateways.Designer.Client.Helpers
{
    internal static class CloudClientUtils
    {
        public static HttpClient InitClient([CanBeNull] string baseAddress)
        {
            var client = new HttpClient();
            // A null or empty address leaves BaseAddress unset, so later requests need absolute
            // URLs.
            if (!string.IsNullOrEmpty(baseAddress))
            {
                client.BaseAddress = new Uri(baseAddress);
            }
            return client;
        }
        public static void SetupClient([NotNull] HttpClient client)
        {
            // Accept is replaced with JSON only. The connection id header and the five-minute
            // timeout then apply to every request sent through this client.
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(
                        new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("SignalR-Connection-Id", BelvoDexConnectionConfig.ConnectionId);
            client.Timeout = TimeSpan.FromMinutes(5);
        }

        public static void AddAuthorizationHeader([NotNull] HttpClient client, [NotNull] string token)
        {
            // The token goes out as a Bearer value on every later request made by this client.
            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
        }

        internal static async Task<BelvoDexResult> IsClientCompatibleAsync(
            AuthenticationApiInterface authorizationApi)
        {
            // The client version comes from the ClientApiVersionAttribute on the assembly holding
            // BelvoDexClient and is parsed as an integer, so a non-numeric value makes int.Parse
            // throw.
            var clientVersion = Assembly.GetAssembly(typeof(BelvoDexClient))
                .GetCustomAttribute<ClientApiVersionAttribute>().ApiVersion;
            var parsedClientVersion = int.Parse(clientVersion);
            var serverVersion = await authorizationApi.GetApiVersionAsync();
            //can only check server version,
            //because if client has lower version, there is no api call that can work to check the client api version
            bool serverIsNotCompatiblewithClient = serverVersion < parsedClientVersion;
            // Example: client version 5 against server 4 gives NotSupportedApiVersion, while
            // server 5 or 6 gives ErrorType.None with an empty message.
            if (serverIsNotCompatiblewithClient)
            {
                return new BelvoDexResult(ErrorType.NotSupportedApiVersion,
                    $"The current version of the api is {serverVersion} and the client version is {int.Parse(clientVersion)}.");
            }
            return new BelvoDexResult(ErrorType.None, "");
        }

        public static BelvoDexResult GenerateResult(System.Exception exception)
        {
            // Network errors map to InvalidUrl, Timeout or UnknownFailure. The default branch
            // treats any other exception as a failure with valid credentials, which gives
            // UnknownFailure with its own message.
            switch (exception)
            {
                case UriFormatException invalidUrlException:
                    return new BelvoDexResult(ErrorType.InvalidUrl, invalidUrlException.Message);
                case WebException webException:
                    if (webException.Status == WebExceptionStatus.Timeout)
                    {
                        return new BelvoDexResult(ErrorType.Timeout, webException.Message);
                    }
                    // A SendFailure is reported as InvalidUrl, the same as a malformed address or
                    // an HttpRequestException.
                    if (webException.Status == WebExceptionStatus.SendFailure)
                    {
                        return new BelvoDexResult(ErrorType.InvalidUrl, webException.Message);
                    }
                    return new BelvoDexResult(ErrorType.UnknownFailure, webException.Message);
                case HttpRequestException httpRequestException:
                    return new BelvoDexResult(ErrorType.InvalidUrl, httpRequestException.Message);
                // Only API exceptions carrying an AuthorizationControllerResult get this handling.
                // 401 and 504 are decided by status code before the body's AreCredentialsValid
                // flag is read.
                case BelvoDexApiException<AuthorizationControllerResult> apiException:
                    if (apiException.StatusCode == 401)
                    {
                        return new BelvoDexResult(ErrorType.InvalidCredentials, apiException.Message);
                    }
                    if (apiException.StatusCode == 504)
                    {
                        return new BelvoDexResult(ErrorType.Timeout, apiException.Message);
                    }
                    if (apiException.Result == null)
                    {
                        return new BelvoDexResult(ErrorType.UnknownFailure, apiException.Message);
                    }
                    return GetLoginFailureResult(apiException.Result.AreCredentialsValid,
                        apiException.Result.ExceptionMessage);
                default:
                    return GetLoginFailureResult(true, exception.Message);
            }
        }

        /// <summary>
        /// Invalid credentials give InvalidCredentials, valid ones UnknownFailure; the message is
        /// passed through unchanged.
        /// </summary>
        private static BelvoDexResult GetLoginFailureResult(bool areCredentialsValid, string exceptionMessage)
        {
            if (!areCredentialsValid)
            {
                return new BelvoDexResult(ErrorType.InvalidCredentials, exceptionMessage);
            }
            return new BelvoDexResult(ErrorType.UnknownFailure, exceptionMessage);
        }
    }
}
