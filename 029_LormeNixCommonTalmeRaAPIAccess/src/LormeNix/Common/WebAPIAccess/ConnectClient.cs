/*
 * Sends JSON GET and POST requests through the RestSharp client in the base class, and offers a
 * static helper that first acquires an Azure AD token. Get and Post build a RestRequest for the
 * given resource path. They add an Authorization header only when a token is passed, and let the
 * base Execute deserialize the response into T. When a log writer is given, the description, the
 * endpoint and pretty-printed JSON dumps of the request body and the result are written.
 * PostAndGetDump and FormatJson produce those dumps.
 */
using System;
using System.IO;
using System.Linq;
using RestSharp;

namespace LormeNix.Common.WebAPIAccess
{
    public class ConnectClient : RestSharpClient, IConnectClient
    {

        /// <summary>
        /// Returns true only when a token result came back; MakeRequest returns null for every ADAL
        /// failure, so false means no token is available.
        /// </summary>
        static public bool AcquireAuthentication(AuthenticationHelper helper, out Microsoft.IdentityModel.Clients.ActiveDirectory.AuthenticationResult authenticationResult)
        {
            authenticationResult = ActiveDirectoryAuthentication.MakeRequest(helper);
            return authenticationResult != null;
        }


        public ConnectClient(string serviceLocation) :
            base(serviceLocation)
        {
        }



        /// <summary>
        /// Passes straight through to the underlying RestClient's timeout, in milliseconds.
        /// </summary>
        public int Timeout
        {
            get { return Client.Timeout; }
            set { Client.Timeout = value; }
        }




        /// <summary>
        /// Returns default(T) without sending anything when the endpoint is blank. Otherwise it
        /// returns whatever Execute deserialized, which can be default(T) when nothing was read.
        /// </summary>
        public T Get<T>(string serviceEndpoint, string authorization, TextWriter log = null, string description = "") where T : new()
        {
            if (string.IsNullOrWhiteSpace(serviceEndpoint))
            {
                if (log != null)
                {
                    log.WriteLine("Invalid service endpoint. Unable to complete request");
                }
                return default(T);
            }

            if (log != null)
            {
                // The description is written only when it is not empty; a null description passes
                // this check and writes a blank line.
                if (description != string.Empty)
                {
                    log.WriteLine(description);
                }
                log.WriteLine($"GET Endpoint: {serviceEndpoint}");
            }
            RestRequest request = new RestRequest(Method.GET);
            request.Resource = serviceEndpoint;
            request.RequestFormat = DataFormat.Json;
            if (!string.IsNullOrEmpty(authorization))
            {
                // The token goes out as Authorization: Bearer followed by the token; with no token
                // the request has no such header.
                request.AddParameter("Authorization", "Bearer " + authorization, ParameterType.HttpHeader);
            }
            var result = this.Execute<T>(request);

            if (log != null)
            {
                if (result != null)
                {
                    // Serializes the deserialized result back to JSON for the log; false only
                    // picks the method of the temporary request.
                    log.WriteLine(PostAndGetDump(result, false));
                }
                else
                {
                    log.WriteLine("Post: exit-error - no result");
                }
            }

            return result;
        }


        /// <summary>
        /// Builds the same request as Get but calls Client.Execute directly, so there is no
        /// reconnect retry, and returns the raw response body text.
        /// </summary>
        public string GetTest(string serviceEndpoint, string authorization, TextWriter log, string description)
        {

            if (string.IsNullOrWhiteSpace(serviceEndpoint))
            {
                if (log != null)
                {
                    log.WriteLine("Invalid service endpoint. Unable to complete request");
                }
                return null;
            }

            if (log != null)
            {
                if (description != string.Empty)
                {
                    log.WriteLine(description);
                }
                log.WriteLine($"GET Endpoint: {serviceEndpoint}");
            }
            RestRequest request = new RestRequest(Method.GET);
            request.Resource = serviceEndpoint;
            request.RequestFormat = DataFormat.Json;
            if (!string.IsNullOrEmpty(authorization))
            {
                request.AddParameter("Authorization", "Bearer " + authorization, ParameterType.HttpHeader);
            }
            var result = Client.Execute(request);

            if (log != null)
            {
                if (result != null)
                {
                    // Dumps the whole response object, not only its content.
                    log.WriteLine(PostAndGetDump(result, false));
                }
                else
                {
                    log.WriteLine("Post: exit-error - no result");
                }
            }

            return result.Content;
        }

        /// <summary>
        /// Turns any object into indented JSON: it attaches the object as the body of a temporary
        /// RestRequest and reads the body parameter back. The post flag only chooses the request
        /// method and does not change the text.
        /// </summary>
        public static string PostAndGetDump(object responseBody, bool post)
        {
            RestRequest request;
            if (post)
            {
                request = new RestRequest(Method.POST);
            }
            else
            {
                request = new RestRequest(Method.GET);
            }
            request.RequestFormat = DataFormat.Json;
            var jsonBody = request.AddJsonBody(responseBody);

            if (jsonBody.Parameters.Count > 0)
            {
                // Drops the first 17 characters of the parameter's text and formats the rest; text
                // shorter than 17 characters makes Substring throw.
                return FormatJson((jsonBody.Parameters[0] as Parameter).ToString().Substring(17));
            }
            else
            {
                // Empty when AddJsonBody left no parameter to read.
                return String.Empty;
            }

        }

        /// <summary>
        /// Re-indents compact JSON in one pass: it breaks and indents one level after each { or [,
        /// breaks and outdents before each } or ], and breaks at the current level after a comma
        /// outside quotes. For example, {"a":1,"b":[2]} becomes { then "a":1, and "b":[ at two
        /// spaces, 2 at four, ] at two and } at the margin.
        /// </summary>
        private static string FormatJson(string json)
        {
            const string INDENT_STRING = "  ";
            int indentation = 0;
            int quoteCount = 0;
            // The let clauses run per character in order as String.Concat enumerates them. The
            // ternaries change quoteCount and indentation only on matching characters, and an odd
            // quote count marks a comma as inside a string.
            var result =
                from ch in json
                let quotes = ch == '"' ? quoteCount++ : quoteCount
                let lineBreak = ch == ',' && quotes % 2 == 0 ? ch + Environment.NewLine + String.Concat(Enumerable.Repeat(INDENT_STRING, indentation)) : null
                let openChar = ch == '{' || ch == '[' ? ch + Environment.NewLine + String.Concat(Enumerable.Repeat(INDENT_STRING, ++indentation)) : ch.ToString()
                let closeChar = ch == '}' || ch == ']' ? Environment.NewLine + String.Concat(Enumerable.Repeat(INDENT_STRING, --indentation)) + ch : ch.ToString()
                select lineBreak == null
                            ? openChar.Length > 1 ? openChar : closeChar
                            : lineBreak;

            return String.Concat(result);
        }

        /// <summary>
        /// Unlike Get, Post writes the body dump before checking the endpoint, so a blank endpoint
        /// still logs the body and then returns default(T) without sending.
        /// </summary>
        public T Post<T>(string serviceEndpoint, string authorization, Object requestBody, TextWriter log, string description = "") where T : new()
        {
            if (log != null)
            {
                if (description != string.Empty)
                {
                    log.WriteLine(description);
                }
                log.WriteLine($"POST Endpoint: {serviceEndpoint}");
                log.WriteLine(PostAndGetDump(requestBody, true));
            }
            if (string.IsNullOrWhiteSpace(serviceEndpoint))
            {
                return default(T);
            }

            RestRequest request = new RestRequest(Method.POST);
            request.RequestFormat = DataFormat.Json;
            request.Resource = serviceEndpoint;
            request.AddJsonBody(requestBody);

            if (!string.IsNullOrEmpty(authorization))
            {
                request.AddParameter("Authorization", "Bearer " + authorization, ParameterType.HttpHeader);
            }

            // The fresh T is replaced by Execute's result, so after a completed call the caller
            // gets exactly what Execute returned.
            var result = new T();
            try
            {
                result = this.Execute<T>(request);
            }
            catch (System.ApplicationException ex)
            {
                if (log != null)
                {
                    log.WriteLine("Unable to complete request, exception: " + ex.Message);
                }
                result = default(T);
            }
            catch (System.Net.HttpListenerException httpEx)
            {
                if (log != null)
                {
                    log.WriteLine("HTTP error in request, exception: " + httpEx.Message);
                }
                result = default(T);
            }

            if (log != null)
            {
                if (result != null)
                {
                    log.WriteLine(PostAndGetDump(result, true));
                }
                else
                {
                    log.WriteLine("exit-error - No result");
                }
            }

            return result;
        }
    }
}
