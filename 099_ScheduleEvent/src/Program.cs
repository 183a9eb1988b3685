using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.ManagementApp.Interfaces.Production;
using System;
using System.Linq;

namespace ScheduleEvent
{
    public class Program
    {
        public static void Main(string[] args)
        {
            try
            {
                //pass the operationType enum as a param to the console app
                string operationType = string.Empty;
                if (args.Any())
                {
                    // All arguments are concatenated with no separator, so "Daily Run" becomes
                    // "DailyRun"; the joined text is the operation type passed to the plugin.
                    operationType = string.Join("", args);
                }

                // With no arguments the plugin is never loaded and the program exits quietly.
                if (!string.IsNullOrEmpty(operationType))
                {
                    IScheduleEventAppAPI plugin = PluginsManager.GetPluginsFromAssembly<IScheduleEventAppAPI>("LormeNix.Management.Integration.dll", PluginsManager.SearchFolder.ApplicationFolder).FirstOrDefault();
                    // Only the first plugin found is used; if none is found nothing runs.
                    if (plugin != null)
                        plugin.RunScheduledEvent(operationType);
                }

                return;
            }
            catch (Exception exception)
            {
                // The full exception is logged as an error and a non-zero exit code is returned.
                SuiteLogger.Instance.WriteError(exception.ToString());
                Environment.ExitCode = 1;
            }
        }
    }
}
