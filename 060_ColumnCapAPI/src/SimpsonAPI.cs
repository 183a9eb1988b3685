/*
 * Wraps the web API in blocking HTTP calls. Token caches a client-credentials token in static
 * fields until its stated lifetime passes. GenericAPICall builds a new HttpClient per request,
 * picks bearer or supplied authorization, sends a POST or GET, and returns the body as a string.
 * Neither method throws: Token returns null on failure and GenericAPICall returns an empty string
 * or error text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace ColumnCapAPI
{
    public class SimpsonAPI
    {
        /// <summary>
        /// Root of the maker's web API; a setting, so a run can point it at a stand-in on this machine.
        /// </summary>
        public static string baseURL = "https://api-staging.strongtie.com/";
        private const string tokenURL = "gws/authorization/oauth/token";

        /// <summary>
        /// Static, so every caller shares one token whatever credentials it passes, until expiry.
        /// </summary>
        private static AuthenticationTokenResponse token;
        private static DateTime tokenExpiration;

        private static SimpsonAPI instance;
        public SimpsonAPI() { }
        public static SimpsonAPI Instance
        {
            get { return instance ?? (instance = new SimpsonAPI()); }
        }

        public AuthenticationTokenResponse Token(string clientId, string clientSecret)
        {
            try
            {
                if ((SimpsonAPI.token == null) || (SimpsonAPI.tokenExpiration < System.DateTime.Now))
                {
                    // Id and secret are joined with a colon, UTF-8 encoded and Base64 encoded for
                    // the Basic scheme.
                    var tokenByte = new UTF8Encoding().GetBytes(clientId + ":" + clientSecret);
                    var tokenAuth = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(tokenByte));

                    var tokenContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("grant_type","client_credentials"),
                         new KeyValuePair<string, string>("scope" ,"read")
                    });

                    // The Basic header is passed explicitly, so it is used instead of a bearer
                    // token, and the empty requestData makes this a POST of the form.
                    SimpsonAPI.token = JsonConvert.DeserializeObject<AuthenticationTokenResponse>(GenericAPICall(tokenURL, tokenContent, tokenAuth));
                    // Expiry is now plus expires_in seconds, so 3600 gives one hour; a null token
                    // sets expiry to now so the next call tries again.
                    SimpsonAPI.tokenExpiration = (SimpsonAPI.token != null) ? System.DateTime.Now.AddSeconds(token.expires_in) : System.DateTime.Now;
                }

                return SimpsonAPI.token;
            }
            catch (Exception)
            {
                // Any exception, including malformed JSON in the reply, gives null.
                return null;
            }
        }

        public static string GenericAPIResponse(string apiRequest, string token = "", string requestData = "")
        {
            return GenericAPICall(apiRequest, null, null, token);
        }

        public static string GenericAPIResponse<T>(string apiRequest, T contentToSend, string token = "", string requestData = "", string mediaType = "application/json")
        {
            // The body is sent only when requestData is empty, because any other value switches
            // the call to GET.
            StringContent queryString = new StringContent(JsonConvert.SerializeObject(contentToSend), System.Text.Encoding.UTF8, mediaType);
            return GenericAPICall(apiRequest, queryString, null, token, requestData);
        }

        public static string GenericAPICall(string apiRequest, HttpContent httpContent, AuthenticationHeaderValue authenticationHeader = null, string securityToken = "", string requestData = "")
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.BaseAddress = new Uri(baseURL);
                    // A supplied header takes precedence. With no header and an empty token, the
                    // request goes without authorization.
                    if ((authenticationHeader == null) && !string.IsNullOrEmpty(securityToken))
                    {
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", securityToken);
                    }
                    else
                    {
                        client.DefaultRequestHeaders.Authorization = authenticationHeader;
                    }

                    Task<HttpResponseMessage> responseTask=null;

                    // This sets the protocol for the whole process, not just this client.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                    if (string.IsNullOrEmpty(requestData))
                    {
                        responseTask = client.PostAsync(apiRequest, httpContent);
                    }
                    else
                    {
                        responseTask = client.GetAsync(apiRequest);
                    }

                    if (responseTask.Result != null && responseTask.Result.IsSuccessStatusCode)
                    {
                        var responseContentTask = responseTask.Result.Content.ReadAsStringAsync();
                        // The parsed value is discarded; a body that is not valid JSON throws here
                        // and ends in the catch.
                        JsonConvert.DeserializeObject(responseContentTask.Result);

                        // Returned only for a success status; other statuses give an empty
                        // string.
                        return responseContentTask.Result;
                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                // On failure the message text is returned instead of thrown, with the URL
                // appended.
                string apiRequestString = "https://api-staging.strongtie.com/" + apiRequest;
                string content = (ex.InnerException ?? ex).Message + "," + apiRequestString;
                return content;
            }
        }
    }
}
