/*
 * Base for the REST wrappers: it owns one RestClient bound to a fixed base address and runs typed
 * requests against it, retrying once when the connection fails.
 */
using RestSharp;
using System;

namespace LormeNix.Common.WebAPIAccess
{
    public class RestSharpClient
    {
        /// <summary>
        /// Subclasses use this field to send requests directly and to reach client settings such as
        /// the timeout.
        /// </summary>
        protected RestClient Client;


        public RestSharpClient(string serviceLocation)
        {
            try
            {
                // Any error from the constructor is traced, leaving Client null; Execute then
                // returns default(T).
                Client = new RestClient(serviceLocation);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the deserialized Data, or default(T) when there is no client. A second attempt
        /// runs only when the error message is exactly the connect-failure text, and its result
        /// replaces the first whatever it holds.
        /// </summary>
        public T Execute<T>(RestRequest request) where T : new()
        {
            if (Client != null)
            {
                var retVal = Client.Execute<T>(request);
                if (!string.IsNullOrWhiteSpace(retVal.ErrorMessage) &&
                        retVal.ErrorMessage == "Unable to connect to the remote server")
                {
                    retVal = Client.Execute<T>(request);
                }
                return retVal.Data;
            }
            return default(T);
        }
    }
}
