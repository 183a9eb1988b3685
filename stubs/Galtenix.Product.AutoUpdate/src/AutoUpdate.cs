// Stand-in for the hanger maker's auto-update client (Galtenix.Product.AutoUpdate), which no
// package registry serves. It asks the update service for the newest version of a product and,
// when asked to, downloads that version's package beside the calling assembly.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;

namespace Galtenix.Product.AutoUpdate
{
    public class AutoUpdate
    {
        public const string CheckNewVersion = "CHECK_NEW_VERSION";

        readonly string manufacturer;
        readonly string product;
        readonly Assembly assembly;

        public string AutoUpdateServiceName { get; set; }
        public string AutoUpdateServerUrl { get; set; }

        public AutoUpdate(string manufacturer, string product, Assembly assembly)
        {
            this.manufacturer = manufacturer;
            this.product = product;
            this.assembly = assembly;
        }

        /// <summary>
        /// With CHECK_NEW_VERSION, tells whether the service offers a version newer than the
        /// assembly's; otherwise downloads the newer version's package. False when there is none
        /// or the service can't be reached; message says which.
        /// </summary>
        public bool Run(string arg, ref string message)
        {
            try
            {
                string query = "?manufacturer=" + Uri.EscapeDataString(manufacturer) + "&product=" + Uri.EscapeDataString(product);
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    string service = AutoUpdateServerUrl + AutoUpdateServiceName;
                    Version latest = Version.Parse(client.GetStringAsync(service + "/GetLatestVersion" + query).Result.Trim());
                    Version current = assembly.GetName().Version;
                    if (latest <= current)
                    {
                        message = product + " " + current + " is up to date.";
                        return false;
                    }
                    message = product + " " + latest + " is available (installed: " + current + ").";
                    if (arg == CheckNewVersion)
                        return true;

                    string target = Path.Combine(Path.GetDirectoryName(assembly.Location), product + " " + latest + ".zip");
                    File.WriteAllBytes(target, client.GetByteArrayAsync(service + "/Download" + query + "&version=" + latest).Result);
                    message = product + " " + latest + " downloaded to " + target + ".";
                    return true;
                }
            }
            catch (Exception ex)
            {
                message = "The update service could not be reached: " + (ex.InnerException ?? ex).Message;
                return false;
            }
        }
    }
}
