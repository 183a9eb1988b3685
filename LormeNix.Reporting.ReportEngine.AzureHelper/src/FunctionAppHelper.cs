using System;
using System.Net.Http;
using System.Text;
using LormeNix.Reporting.ReportEngine.Packaging;

namespace LormeNix.Reporting.ReportEngine.AzureHelper
{
    /// <summary>
    /// Hands a job stored in an Azure target to a function app that runs it: the job id goes in
    /// the address and the target's XML definition in the body of a POST.
    /// </summary>
    public static class FunctionAppHelper
    {
        public static bool TryProcessHttpRequest(AzureTargetConfiguration azureTarget, string functionAppAddress, Guid jobId, out OperationResult result)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                using (StringContent content = new StringContent(azureTarget.XmlDefinition, Encoding.UTF8, "application/xml"))
                {
                    string separator = functionAppAddress.Contains("?") ? "&" : "?";
                    HttpResponseMessage response = client.PostAsync(functionAppAddress + separator + "jobId=" + jobId.ToString(), content).GetAwaiter().GetResult();
                    string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    result = response.IsSuccessStatusCode
                        ? OperationResult.CreateOkResult(body)
                        : OperationResult.CreateFailedResult(string.Format("Function app answered {0}:", (int)response.StatusCode), body);
                }
            }
            catch (Exception ex)
            {
                result = OperationResult.CreateFailedResult("Error calling the function app:", ex.Message);
            }
            return result.OK;
        }
    }
}
