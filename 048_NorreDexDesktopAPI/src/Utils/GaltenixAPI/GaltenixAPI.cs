/*
 * Sends HTTP requests to the service for a chosen environment and manages an OAuth
 * client-credentials token. The constructor picks the base URL, stores the credentials and, except
 * for Dion, fetches a token at once. Token reuses the cached token until its expiry passes, then
 * posts Basic-encoded credentials to the token endpoint through APIRequest. APIRequest blocks
 * while APIRequestAsync awaits. Each builds a new HttpClient per call, attaches a Bearer token or
 * the header it was given, adds an api-version header, sets the process-wide ServicePointManager
 * protocol to TLS 1.2, and supports only GET, with data as a query string, and POST, with data as
 * JSON.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using static NorreDex.DesktopAPI.Models.Enums;

namespace NorreDex.DesktopAPI.Utils.GaltenixAPI
{
    internal class GaltenixAPI
    {
        #region Private attributes

        /// <summary>
        /// Relative path, resolved against baseURL by each HttpClient.
        /// </summary>
        private const string tokenURL = "/gws/authorization/oauth/token";
        /// <summary>
        /// Set once by buildAPIBaseURL. Every client uses it as BaseAddress, so the urls passed in
        /// are relative.
        /// </summary>
        private string baseURL = "";
        private AuthenticationTokenResponse token;
        /// <summary>
        /// Local time after which Token asks for a new token; until then the cached token is
        /// returned.
        /// </summary>
        private DateTime tokenExpiration;
        private string CLIENT_ID = "";
        private string CLIENT_SECRET = "";
        /// <summary>
        /// Kept so each request can leave out the Bearer header for Dion.
        /// </summary>
        private APIenvironment ApiEnv;

        #endregion
        #region Constructeurs / Destructeurs

        /// <summary>
        /// The base URL, credentials and environment must all be set before Token is read, because
        /// the token request needs each of them.
        /// </summary>
        internal GaltenixAPI(APIenvironment environnement, string clientID, string ClientSecret)
        {
            buildAPIBaseURL(environnement);
            CLIENT_ID = clientID;
            CLIENT_SECRET = ClientSecret;
            ApiEnv = environnement;

            // Make sure we got the token
            if (environnement != APIenvironment.Dion)
            {
                // Reading Token forces the first token request now, so bad credentials or an
                // unreachable server make the constructor throw instead of the first call. Dion is
                // skipped because its requests carry no token.
                var tokenAuth = this.Token;
            }
        }

        #endregion
        #region Propriétés

        private AuthenticationTokenResponse Token
        {
            get
            {
                try
                {
                    // A new token is fetched only when none is cached or the stored expiry has
                    // passed; otherwise the getter makes no network call.
                    if (this.token == null || this.tokenExpiration < DateTime.Now)
                    {
                        var utf8 = new UTF8Encoding();
                        // Basic credentials are the client ID and secret joined by a colon, UTF-8
                        // encoded and then base64 encoded, as the HTTP Basic scheme requires.
                        byte[] encodedBytes = utf8.GetBytes(CLIENT_ID + ":" + CLIENT_SECRET);
                        // Create authorization credentials in base 64
                        AuthenticationHeaderValue basicAuthentication =
                            new AuthenticationHeaderValue("Basic", Convert.ToBase64String(encodedBytes));

                        // The token call passes its own Basic header, so APIRequest takes its else
                        // branch and does not read Token again, which would recurse. Expiry
                        // becomes now plus expires_in seconds; for example, 3600 keeps the token
                        // for one hour. A null result sets expiry to now, and the getter returns
                        // null.
                        var requestData = new FormUrlEncodedContent(new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> {
                            new System.Collections.Generic.KeyValuePair<string, string>("grant_type", "client_credentials"),
                            new System.Collections.Generic.KeyValuePair<string, string>("scope", "read")
                        });

                        // Call the url and get the authorization token
                        token = JsonConvert.DeserializeObject<AuthenticationTokenResponse>(this.APIRequest(null, tokenURL, HttpMethod.Post, basicAuthentication, requestData));

                        // Save the token validity timestamp
                        tokenExpiration = token != null ? DateTime.Now.AddSeconds(token.expires_in) : DateTime.Now;
                    }
                    // Return the saved authentication token
                    return token;
                }
                catch (Exception e)
                {
                    // Rethrows whatever the request or deserialization raised, such as the typed
                    // exceptions APIRequest produces for error statuses.
                    throw e;
                }
            }
        }

        #endregion

        /// <summary>
        /// Construit l'URL de l'API en fonction de l'environnement
        /// </summary>
        private void buildAPIBaseURL(APIenvironment environnement)
        {
            // An environment with no case, such as 0, leaves baseURL empty, so the Uri built for
            // each later request throws.
            switch (environnement)
            {
                case APIenvironment.Dion:
                    baseURL = "http://devserver.example:7775";
                    break;
                case APIenvironment.DALTATO_Dev:
                    baseURL = "https://api-dev.vendor.example";
                    break;
                case APIenvironment.DALTATO_QA:
                    baseURL = "https://api-staging.vendor.example";
                    break;
                case APIenvironment.DALTATO_Production:
                    baseURL = "https://api.vendor.example";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Méthode centrale pour appeler l'API
        /// </summary>
        internal string APIRequest(
            object data,
            string url,
            HttpMethod method,
            AuthenticationHeaderValue authenticationHeader = null,
            HttpContent httpContent = null)
        {
            // Valeur par défaut sur la méthode
            method = method ?? HttpMethod.Post;

            // Définition du client HTTP
            using (HttpClient client = new HttpClient { BaseAddress = new Uri(baseURL) })
            {

            // Gestion de l'authentification
            if (authenticationHeader == null && ApiEnv != APIenvironment.Dion)
            {
                // Gestion de l'authentification OAuth
                client.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", Token.access_token);
            }
            else
            {
                // Gestion d'une authentification spécifique, fournie en paramètre
                client.DefaultRequestHeaders.Authorization = authenticationHeader;
            }

            // Add the api-version header
            client.DefaultRequestHeaders.Add("api-version", "1.0");

            // Utilisation du protocole tls12
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            // Appel de la requête en fonction de la méthode HTTP
            Task<HttpResponseMessage> response = null;
            // A null method was already turned into POST. Any verb other than GET or POST reaches
            // the NotSupportedException below.
            if (method == HttpMethod.Get)
            {
                // Cas des requêtes GET
                if (data != null)
                {
                    // The query string is built by reflection from the data object's public
                    // properties, skipping nulls and percent-escaping each name and ToString
                    // value. For example, id = 5 and name = "a b" give the pairs id=5 and
                    // name=a%20b, joined by &.
                    string queryString = string.Join("&", data.GetType().GetProperties()
                        .Where(p => p.GetValue(data) != null)
                        .Select(p => Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(p.GetValue(data).ToString())));

                    // If every property is null, the url keeps no '?' at all.
                    url = string.IsNullOrEmpty(queryString) ? url : url + $"?{queryString}";
                }

                // Requête HTTP GET
                response = client.GetAsync(url);
            }
            else if (method == HttpMethod.Post)
            {
                // Content the caller supplies, such as the token request's form data, is posted as
                // is. Otherwise data is serialized to JSON, so a null data posts the text null.
                if (httpContent == null)
                {
                    // Création du contenu JSON
                    var dataToSend = new StringContent(JsonConvert.SerializeObject(data));
                    // Replaces StringContent's default text/plain with charset type by plain
                    // application/json.
                    dataToSend.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    // Requête HTTP POST
                    response = client.PostAsync(url, dataToSend);
                }
                else
                {
                    // Requête HTTP POST avec httpContent (ex url encoded) si fourni en paramètre
                    response = client.PostAsync(url, httpContent);
                }
            }
            else
            {
                throw new NotSupportedException($"HTTP method {method} is not supported.");
            }

            // Blocks on the response and then on its body. The body is read before the status
            // check so every error message below can include it.
            Task<string> retour = response.Result.Content.ReadAsStringAsync();

            if (response != null)
            {
                // Gestion des erreurs
                switch (response.Result.StatusCode)
                {
                    // Only 200 counts as success. Other 2xx codes, such as 201 or 204, fall to the
                    // default case and throw.
                    case System.Net.HttpStatusCode.OK:
                        return retour.Result; // Retourne la réponse JSON en cas de succès
                    case System.Net.HttpStatusCode.BadRequest:
                        throw new HttpRequestException($"Bad Request (400): {retour.Result}");
                    // 401 and 403 become UnauthorizedAccessException and 504 becomes
                    // TimeoutException, not HttpRequestException, so callers must catch those
                    // types separately.
                    case System.Net.HttpStatusCode.Unauthorized:
                        throw new UnauthorizedAccessException($"Unauthorized (401): {retour.Result}");
                    case System.Net.HttpStatusCode.Forbidden:
                        throw new UnauthorizedAccessException($"Forbidden (403): {retour.Result}");
                    case System.Net.HttpStatusCode.NotFound:
                        throw new HttpRequestException($"Not Found (404): {retour.Result}");
                    case System.Net.HttpStatusCode.InternalServerError:
                        throw new HttpRequestException($"Internal Server Error (500): {retour.Result}");
                    case System.Net.HttpStatusCode.BadGateway:
                        throw new HttpRequestException($"Bad Gateway (502): {retour.Result}");
                    case System.Net.HttpStatusCode.ServiceUnavailable:
                        throw new HttpRequestException($"Service Unavailable (503): {retour.Result}");
                    case System.Net.HttpStatusCode.GatewayTimeout:
                        throw new TimeoutException($"Gateway Timeout (504): {retour.Result}");
                    default:
                        throw new HttpRequestException($"Request failed with status code {response.Result.StatusCode}: {retour.Result}");
                }
            }
            else
            {
                throw new HttpRequestException("No response received from the server");
            }
            }
        }

        /// <summary>
        /// Creates a request and awaits a response from a web service
        /// </summary>
        /// <param name="url">web service url to request</param>
        /// <param name="method">the HTTP method to use: GET OR POST</param>
        /// <param name="data">the data to send if using the POST method</param>
        internal async Task<string> APIRequestAsync(string url, HttpMethod method, object data = null, AuthenticationHeaderValue authenticationHeader = null)
        {
            // Any failure, including the NotSupportedException and the status error below, is
            // rethrown as a plain Exception with the original as InnerException. APIRequest, by
            // contrast, lets its typed exceptions escape directly.
            try
            {
                // A new client for each call, disposed once the awaited request and body read have
                // finished.
                using (HttpClient client = new HttpClient { BaseAddress = new Uri(baseURL) })
                {

                // Gestion de l'authentification
                if (authenticationHeader == null && ApiEnv != APIenvironment.Dion)
                {
                    // Reading Token may itself make a blocking token request when the cached token
                    // has expired.
                    client.DefaultRequestHeaders.Authorization =
                        new AuthenticationHeaderValue("Bearer", Token.access_token);
                }
                else
                {
                    // For Dion with no supplied header, this sets Authorization to null, so no
                    // auth header is sent.
                    client.DefaultRequestHeaders.Authorization = authenticationHeader;
                }

                // Add the api-version header
                client.DefaultRequestHeaders.Add("api-version", "1.0");

                // Utilisation du protocole tls12
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                HttpResponseMessage response;

                if (method == HttpMethod.Get)
                {
                    string queryString = "";
                    // FormUrlEncodedContent encodes spaces as +, unlike APIRequest's
                    // EscapeDataString; for example, name = "a b" becomes name=a+b here but
                    // name=a%20b there.
                    if (data != null)
                    {
                        // Construct query string from the data properties
                        queryString = await new FormUrlEncodedContent(data.GetType().GetProperties()
                            .Where(p => p.GetValue(data) != null)
                            .ToDictionary(p => p.Name, p => p.GetValue(data).ToString())).ReadAsStringAsync();
                    }

                    // Perform GET request
                    response = await client.GetAsync(string.IsNullOrEmpty(queryString) ? url : url + "?" + queryString);
                }
                else if (method == HttpMethod.Post)
                {
                    // Create a StringContent object from the JSON data
                    StringContent dataToSend = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");

                    // Perform POST request
                    response = await client.PostAsync(url, dataToSend);
                }
                else
                {
                    // This method never defaults the method, so a null method also ends here.
                    throw new NotSupportedException("Only GET and POST methods are supported.");
                }

                // Ensure the response was successful
                if (!response.IsSuccessStatusCode)
                {
                    // Any non-2xx status throws with the body in the message. Unlike APIRequest,
                    // every 2xx code counts as success.
                    throw new HttpRequestException($"Request failed with status code {response.StatusCode}: {await response.Content.ReadAsStringAsync()}");
                }

                // Read the raw JSON response content
                return await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("API request failed", ex);
            }
        }
    }
}
