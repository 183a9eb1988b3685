using RestSharp;
using System.IO;

namespace LormeNix.Common.WebAPIAccess
{
    /// <summary>
    /// Interface for Connect Client
    /// </summary>
    public interface IConnectClient
    {

        /// <summary>
        /// Get method
        /// </summary>
        /// <param name="serviceEndpoint">string of service endpoint</param>
        /// <param name="authorization">string of Authorization bearer</param>
        /// <param name="log">TextWriter of log</param>
        /// <param name="title">optional - string of description</param>
        T Get<T>(string serviceEndpoint, string authorization, TextWriter log, string title) where T : new();


        /// <summary>
        /// Generic method to build and send headed json post
        /// </summary>
        /// <param name="serviceEndpoint">string of service endpoint</param>
        /// <param name="authorization">string of Authorization bearer</param>
        /// <param name="responseBody">Input class for request body</param>
        /// <param name="log">TextWriter of log</param>
        /// <param name="title">optional string of description</param>
        T Post<T>(string serviceEndpoint, string authorization, object responseBody, TextWriter log, string title) where T : new();
    }
}
