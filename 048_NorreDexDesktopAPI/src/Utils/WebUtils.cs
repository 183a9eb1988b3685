/*
 * Probes connectivity by fetching a fixed public web page within a time limit; any failure,
 * including a timeout, yields false rather than an exception.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace NorreDex.DesktopAPI.Utils
{
    internal class WebUtils
    {
        internal static async Task<bool> CheckForInternetConnectionAsync(int timeoutMs)
        {
            try
            {
                var handler = new HttpClientHandler();
                
                using (var client = new HttpClient(handler))
                {
                    // Set a timeout for the operation
                    client.Timeout = TimeSpan.FromMilliseconds(timeoutMs);
                    // Any HTTP status, even 404 or 500, counts as connected, because only
                    // exceptions lead to false.
                    using (var responseTest = await client.GetAsync("https://www.google.com"))
                    {
                        using (var content = responseTest.Content)
                        {                           
                            await content.ReadAsStringAsync();
                            return true;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
