/*
 * Opens a web request for the given address and hands back its response stream, or returns false
 * with the exception's message when the request fails.
 */
using System;
using System.IO;
using System.Net;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    internal static class HttpHelper
    {
        internal static bool TryGetImageStream(String fileName, out Stream stream, out String message)
        {
            stream = null;
            message = String.Empty;

            try
            {
                WebResponse response = WebRequest.Create(fileName).GetResponse();
                stream = response.GetResponseStream();
            }
			catch (Exception exception)
            {
                if (stream != null)
                {
                    stream.Close();
                    stream = null;
                }
                message = exception.Message;
            }

            // Success is judged by whether a stream was obtained.
            return stream != null;
        }
    }
}
