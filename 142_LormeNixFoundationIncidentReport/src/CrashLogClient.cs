/*
 * Posts one crash log to the incident service as a multipart form: the serialized CrashLogModel as
 * a JSON part named "CrashLogModel", followed by one stream part for each attachment marked for
 * inclusion. Requests pass through the handler chain built in the constructor. The outcome comes
 * back as a bool, and failures are written to the suite log rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.RESTClient;
using LormeNix.Foundation.Core.RESTClient.MessageHandlers;
using LormeNix.Foundation.IncidentReportClient.Models;
using Newtonsoft.Json;

namespace LormeNix.Foundation.IncidentReportClient
{
    internal sealed class CrashLogClient : RESTClient
    {
        /// <summary>
        /// The static _appId and _apiKey fields are initialized before any instance is constructed,
        /// so they already hold their values when this base-constructor argument is built.
        /// </summary>
        public CrashLogClient(string baseServiceUrl)
            : base(baseServiceUrl, new LoggingMessageHandler(new HMACAuthenticationMessageHandler(_appId, _apiKey, "miix", "suiteuser", new HttpClientHandler())))
        {
        }

        internal async Task<bool> SendAndSaveCrashLog(CrashLogModel model, IEnumerable<Attachment> attachments)
        {
            var content = new MultipartFormDataContent();
            var crashLogContent = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
            content.Add(crashLogContent, "CrashLogModel");

            // add each selected attachment
            List<FileStream> files = new List<FileStream>();
            // Opened streams are collected in files so that the finally block closes them only
            // after the POST has read them; disposing them earlier would hand StreamContent a
            // closed stream.
            try
            {
                foreach (var attachment in attachments.Where(item => item.IncludeAttachment))
                {
                    try
                    {
                        // FileShare.ReadWrite allows reading a file that another writer still
                        // holds open, such as an active log. A file that fails to open is skipped
                        // by the empty catch, and the report is sent without it.
                        var fileStream = File.Open(attachment.FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        files.Add(fileStream);
                        // The attachment's file name serves both as the form field name and as the
                        // uploaded file name.
                        content.Add(new StreamContent(fileStream), attachment.FileName, attachment.FileName);
                    }
                    catch
                    {
                    }
                }


                var response = await _quickClient.PostAsync(_api + "/save", content);

                if (!response.IsSuccessStatusCode)
                {
                    var msg = await response.Content.ReadAsStringAsync();
                    var error = "Could not send incident report.\r\n" +
                                $"Response status code: {response.StatusCode}\r\n" +
                                $"Response contents: {msg}";

                    SuiteLogger.Instance.WriteError(error);
                }

                // A non-success status returns false after logging its body, and any exception
                // from the POST also returns false through the catch.
                return response.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex));
                return false;
            }
            finally
            {
                foreach (var file in files)
                    file.Dispose();
            }
        }

        private static readonly string _appId = "YOUR_APP_ID";
        private static readonly string _apiKey = "YOUR_API_KEY";
        private static readonly string _api = "api/crashlog";
    }
}
