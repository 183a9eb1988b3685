/*
 * Reads two flags from one current-user registry subkey; each is true only when its value's text
 * differs from "0", and a missing key, missing value or read error gives false.
 */
using Microsoft.Win32;

namespace CSUtil
{
    public class RegistryUtil
    {
        public static bool UseNewReport()
        {
            string result = "0";
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\BOISEAUTOUPDATE\\IA"))
                {
                    // A missing value becomes 0; a null key ends in the catch, so result stays
                    // "0".
                    result = (key.GetValue("Use New Report") ?? 0).ToString();
                }
            }
            catch
            {
            }

            return (result != "0");
        }

        public static bool ActivateDataMining()
        {
            string result = "0";
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\BOISEAUTOUPDATE\\IA"))
                {
                    if (key != null)
                    {
                        // Any text other than "0", for example "1" or "yes", turns the flag on.
                        result = (key.GetValue("Activate Data Mining") ?? 0).ToString();
                    }
                }
            }
            catch
            {
            }

            return (result != "0");
        }
    }
}
