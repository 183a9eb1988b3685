/*
 * Registers the one name given on the command line as an event log source in the Application log,
 * unless a source with that name already exists, and prints a formatted message either way. A
 * wrong argument count or a help flag prints usage instead. Any exception from the check or the
 * creation prints the exception and usage, then sets exit code 1.
 */
using System;
using System.Diagnostics;
using LormeNix.ProductInfo.RegisterEventSource.Properties;

namespace LormeNix.ProductInfo.RegisterEventSource
{
    class Program
    {
        static internal void Main(string[] args)
        {
            // Zero arguments or two or more arguments show usage and leave the exit code at 0.
            if (args.Length != 1)
            {
                ShowHelp();
                return;
            }

            string sourceName = args[0];

            // Help flags match case-insensitively, so "/HELP" shows usage rather than being
            // registered as a source name.
            if (string.Equals(sourceName, "-help", StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(sourceName, "/help", StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(sourceName, "-?", StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(sourceName, "/?", StringComparison.CurrentCultureIgnoreCase))
            {
                ShowHelp();
                return;
            }

            try
            {
                string messageBody;
                if (!EventLog.SourceExists(sourceName))
                {
                    // The source goes into the Application log, the log that .NET Framework
                    // takes for a null name; Mono refuses the null name, so it is given outright.
                    var eventSourceCreationData = new EventSourceCreationData(sourceName, "Application");
                    EventLog.CreateEventSource(eventSourceCreationData);
                    messageBody = Resources.RegistrationSuccess;
                }
                else
                {
                    messageBody = Resources.AlreadyRegistered;
                }

                // The resource text is a format template, and the source name fills placeholder
                // {0}.
                Console.WriteLine(string.Format(messageBody, sourceName));
            }
            catch (Exception ex)
            {
                Console.WriteLine(Resources.ExceptionThrown + ": " + ex);
                ShowHelp();
                // A nonzero exit code reports the failure to the caller, even though usage text
                // was printed as well.
                Environment.ExitCode = 1;
            }
        }

        private static void ShowHelp()
        {
            Console.WriteLine(Resources.UsageHelp);
        }
    }
}
