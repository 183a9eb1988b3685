/*
 * Starts an external engineering executable with quoted command-line arguments. It can then ask
 * that running process, through a native library call on its main window handle, to open a truss
 * file. LaunchEngineering has to succeed first, because the Process it returns is the input that
 * OpenTrussFileInEngineering checks before making that call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using LormeNix.Infrastructure.Helpers.Properties;

namespace LormeNix.Infrastructure.Helpers
{
    public static class EngineeringHelper
    {
        /// <summary>
        /// The native entry point receives the window handle and the truss path marshalled as an
        /// ANSI, null-terminated string.
        /// </summary>
        [DllImport(@"LormeNix.Infrastructure.EngineeringHelper.dll", CharSet = CharSet.Ansi)]
        static private extern void OpenTrussFile(IntPtr engineeringWindowHandle, [MarshalAs(UnmanagedType.LPStr)] string trussFile);

        public static Process LaunchEngineering(string engineeringExecutablePath, string[] arguments)
        {
            // A missing executable is reported to the user in a modal error box and returns null
            // rather than throwing, so callers must check the result before using it.
            if (!File.Exists(engineeringExecutablePath))
            {
                MessageBox.Show(string.Format(Resources.EngineeringExe_Inaccessible, engineeringExecutablePath), Resources.EngineeringExe_Inaccesible_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }

            var engineeringArguments = string.Empty;

            if (arguments != null)
            {
                var argBuider = new StringBuilder();
                foreach (var argument in arguments)
                {
                    if (!string.IsNullOrEmpty(argument))
                    {
                        // Arguments already wrapped in quotes pass through unchanged and all
                        // others get wrapped, so ["a b", "\"c\""] becomes "a b" "c" with a
                        // trailing space; null or empty entries are skipped.
                        if (argument[0] == '"' && argument[argument.Length - 1] == '"')
                        {
                            argBuider.Append(argument);
                        }
                        else
                        {
                            argBuider.AppendFormat(@"""{0}""", argument);
                        }
                        argBuider.Append(' ');
                    }
                }

                engineeringArguments = argBuider.ToString();
            }

            return Process.Start(engineeringExecutablePath, engineeringArguments);
        }

        public static void OpenTrussFileInEngineering(Process engineeringProcess, string trussFile)
        {
            // Null and empty inputs are rejected before HasExited is read, since reading it on a
            // null process would throw.
            if (engineeringProcess == null)
            {
                throw new ArgumentNullException("Engineering process has to be started first!");
            }

            if (string.IsNullOrEmpty(trussFile))
            {
                throw new ArgumentNullException("Truss file cannot be empty!");
            }

            if (engineeringProcess.HasExited)
            {
                throw new ApplicationException("Engineering process is no longer running");
            }

            // MainWindowHandle is zero while the process has not yet created its main window.
            OpenTrussFile(engineeringProcess.MainWindowHandle, trussFile);
        }
    }
}
