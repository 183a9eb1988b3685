using QualaRio.Utils;
using PritaTra.Models.AzureAPIModels;
using DataProtocols;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace PritaTra.Utils
{

    public class DataMiningWebUtils
    {
        // Credential URL
        private readonly string baseTokenURL = "https://tokens-service.example/api/";
        /// <summary>
        /// This relative path is appended to baseTokenURL, so baseTokenURL must keep its trailing
        /// slash.
        /// </summary>
        private readonly string tokenURL = "Credentials/v1/Bcc-put-blob-Functions/PostBlob/bccalc";

        //Azure Functions URLs
        private readonly string baseRestURL = "https://storage-service.example/api/";
        /// <summary>
        /// This path is appended to baseRestURL, so baseRestURL must keep its trailing slash.
        /// </summary>
        private readonly string fileListURL = "blobget/list/list";

        public enum MethodTypeEnum
        {
            GET,
            POST,
            PUT,
            DELETE,
            HEAD,
            OPTIONS,
            PATCH
        }



        /// <summary>
        ///   Gets the authentication token for the current JWT active token
        /// </summary>
        /// <returns></returns>
        public async Task<CredentialResponseModel> GetToken()
        {

            string response = await APIResponse(baseTokenURL + tokenURL, methodType: MethodTypeEnum.GET);

            string stringResponse = response;

            // An empty string from a failed call deserializes to null, so callers get a null model
            // rather than an exception.
            CredentialResponseModel credentialResponse = JsonConvert.DeserializeObject<CredentialResponseModel>(stringResponse);

            return credentialResponse;

        }

        /// <summary>
        /// Upload a data mining file to azure blob storage
        /// </summary>
        /// <param name="pBlobData"></param>
        /// <returns></returns>
        public async Task<BlobResponseModel> UploadDataMiningFile(string pBlobData, CredentialResponseModel pCredentialResponse)
        {
            // The anonymous object serializes with the property name taken from the variable,
            // giving a body like {"pBlobData": "..."}. The credential's URL, key and content type
            // come from a prior GetToken call.
            string response = await APIResponse(pCredentialResponse.URL, new { pBlobData }, MethodTypeEnum.POST, pCredentialResponse.Header.XFunctionsKey, pCredentialResponse.Header.ContentType);

            string stringResponse = response;

            BlobResponseModel blobResponse = JsonConvert.DeserializeObject<BlobResponseModel>(stringResponse);

            return blobResponse;
        }


        /// <summary>
        ///   Get file list from azure functions
        /// </summary>
        /// <param name="pCredentialResponse">Credential token info from API</param>
        /// <returns></returns>
        public async Task<FileListResponseModel> GetFileList(CredentialResponseModel pCredentialResponse)
        {
            // This binds to the non-generic overload, so the list request is a POST with no body.
            string response = await APIResponse(baseRestURL + fileListURL, MethodTypeEnum.POST, pCredentialResponse.Header.XFunctionsKey);

            string stringResponse = response;

            FileListResponseModel fileListResponse = JsonConvert.DeserializeObject<FileListResponseModel>(stringResponse);

            return fileListResponse;
        }

        /// <summary>
        ///   Makes the API call to the Rest APIs & recieve returned result
        /// </summary>
        /// <param name="apiRequest"></param>
        /// <param name="methodType"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public async Task<string> APIResponse(string apiRequest, MethodTypeEnum methodType = MethodTypeEnum.POST, string token = "")
        {
            var response = await DataMiningAPICall(apiRequest, null, methodType, token);

            // Return results
            return response;
        }



        /// <summary>
        ///   Makes the API call to the Rest APIs & recieve returned result
        /// </summary>
        /// <param name="apiRequest">    </param>
        /// <param name="contentToSend"> </param>
        /// <param name="methodType">    </param>
        /// <returns></returns>
        /// <remarks></remarks>
        public async Task<string> APIResponse<T>(string apiRequest, T contentToSend, MethodTypeEnum methodType = MethodTypeEnum.POST, string token = "", string mediaType = "application/json")
        {
            // Serialize into Json
            string json = JsonConvert.SerializeObject(contentToSend);

            var stringContent = new StringContent(json, Encoding.UTF8, mediaType);

            var response = await DataMiningAPICall(apiRequest, stringContent, methodType, token);

            // Return results
            return response;
        }



        /// <summary>
        ///   Sends the request to the data mining API
        /// </summary>
        /// <param name="apiRequest"> Link to send API Request </param>
        /// <param name="httpContent">
        ///   If content is sent, this parameter will supply the json object to send
        /// </param>
        /// <param name="methodType"> </param>
        /// <param name="securityToken">   </param>
        /// <returns> Response from server </returns>
        /// <remarks></remarks>
        public async Task<string> DataMiningAPICall(string apiRequest, HttpContent httpContent, MethodTypeEnum methodType = MethodTypeEnum.POST, string securityToken = "")
        {
            // Every failure, whether a bad URI, a network error, a non-JSON body or anything else
            // thrown in here, comes back as an empty string, so callers cannot tell failure from
            // an empty reply.
            try
            {
                // A new HttpClient is created and disposed for each call, so no connection state
                // is kept between requests.
                using (var client = new System.Net.Http.HttpClient())
                {
                    HttpRequestMessage request = null;

                    // Only GET and POST build a request. For any other method type the request
                    // stays null.
                    switch (methodType)
                    {
                        case MethodTypeEnum.GET:
                            request = new HttpRequestMessage();
                            request.RequestUri = new Uri(apiRequest);
                            request.Method = System.Net.Http.HttpMethod.Get;
                            // GET sends these fixed header values and ignores securityToken. POST
                            // sends securityToken as the functions key instead.
                            request.Headers.Add("x-functions-key", "<FUNCTIONS_KEY>");
                            request.Headers.Add("bcc-access-key", "<ACCESS_KEY>");
                            break;
                        case MethodTypeEnum.POST:
                            request = new HttpRequestMessage();
                            request.RequestUri = new Uri(apiRequest);
                            request.Method = System.Net.Http.HttpMethod.Post;
                            request.Headers.Add("x-functions-key", securityToken);
                            // Content may be null. The non-generic APIResponse overload passes
                            // null, so its POST has no body.
                            request.Content = httpContent;
                            break;
                    }

                    // Send the request if one was built for the method type
                    HttpResponseMessage response = null;

                    if (request != null)
                    {
                        // Disposing the request also disposes its content, so the StringContent
                        // built by the caller cannot be reused.
                        using (request)
                        {
                            response = await client.SendAsync(request);
                        }
                    }

                    // If no content recieved, return empty string
                    if (response.Content == null) return string.Empty;

                    // Read string data from the http content response
                    string contentResponse = await response.Content.ReadAsStringAsync();

                    // Deserialize the response to make sure it is valid Json
                    JsonConvert.DeserializeObject(contentResponse);

                    // Return results
                    return contentResponse;

                }

            }
            catch (Exception)
            {
                return string.Empty;
            }

        }

        /// <summary>
        ///   Returns whether internet connectivity is available by requesting Google
        /// </summary>
        /// <returns></returns>
        public async Task<bool> IsInternetAvailable()
        {
            bool _IsAvailable = false;
            bool _UseProxy = false;
            string _ProxyURL = "";

            try
            {
                string googleURL = "http://www.google.com";
                // CommonApplicationData is shared by all users on the machine, so one proxy
                // setting applies to every user.
                string myDocs = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string bccFolderName = myDocs + "\\BCCalcBrowserSettings";
                if (Directory.Exists(bccFolderName))
                {
                    string fileName = Path.Combine(bccFolderName, "Proxy.txt");
                    if (File.Exists(fileName))
                    {
                        // The file is expected to hold just the proxy address. Surrounding
                        // whitespace and newlines are removed before WebProxy parses it.
                        _ProxyURL = File.ReadAllText(fileName).Trim();
                    }                    
                }

                // The proxy is used only when the settings file exists and holds non-whitespace
                // text. A missing folder, missing file or blank file means a direct connection.
                _UseProxy = (string.IsNullOrEmpty(_ProxyURL) == false);

                var handler = new HttpClientHandler();
                if(_UseProxy == true)
                {
                     // This handler replaces the default one created above. UseProxy is always
                     // true here.
                     handler = new HttpClientHandler
                        
                    {
                        Proxy = new WebProxy(_ProxyURL), UseProxy = _UseProxy
                    };
                    
                }

                using (var client = new HttpClient(handler))
                using (var response = await client.GetAsync(googleURL))
                using (var content = response.Content)
                {
                    // ... Read the string.
                    await content.ReadAsStringAsync();
                    // Any completed response counts as available, whatever its status code,
                    // because the status is never checked.
                    _IsAvailable = true;
                }
                return _IsAvailable;
            }
            catch (Exception ex)
            {
                // Errors such as a malformed proxy address, a DNS failure or a timeout leave the
                // result false.
                System.Console.WriteLine(ex.Message);
                return _IsAvailable;
            }
        }

    }
}
