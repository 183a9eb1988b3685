using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using LormeNix.Foundation.Core.Logging;

namespace LormeNix.Foundation.Core.RESTClient.MessageHandlers
{
   ///<summary>
   /// Does non-invasive logging of requests
   ///
   /// Also logs failures before the exception reaches the original call and therefore you can get more useful information
   /// from this type of auto-logging that you might not get normally:
   ///
   /// a. You learn that a specific endpoint failed
   /// b. Most other notifications don't come with exceptions detailing the problems.
   /// </summary>
   public class LoggingMessageHandler : DelegatingHandler
   {
      public LoggingMessageHandler(HttpMessageHandler innerHandler)
            : base(innerHandler)
      { }

      protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
      {
          HttpResponseMessage response = null;
          try
          {
              response = await base.SendAsync(request, cancellationToken);
          }
          catch (OperationCanceledException)
          {
              //the client cancelled the request (i.e., its a bit slow either on the client itself doing a bunch of work
              //or on the server response time.. but we don't need to log this because its not a problem with the service.
              SuiteLogger.Instance.WriteWarning("Request " + request.Method.Method + " " + request.RequestUri.PathAndQuery + " was canceled", null);
              throw;
          }
          catch (Exception ex)
          {
              SuiteLogger.Instance.WriteWarning("Request " + request.Method.Method + " " + request.RequestUri.PathAndQuery + " failed\r\nwith the following description " + ex.Message, null);
              throw;
          }
          return response;
      }
   }
}
