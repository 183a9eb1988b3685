using System;
using System.IO;
using System.Windows;
using LormeNix.Foundation.Core.Logging;
using DataManagerResources = LormeNix.DataManager.Properties.Resources;

namespace LormeNix.DataManager
{
    /// <summary>
    /// The Data Manager program (DataManager.exe). With arguments it runs one command of the command
    /// line and ends with exit code 0 on success and 1 otherwise; with none it opens the Data
    /// Manager window. The database scripts it carries are unpacked on first use into a temporary
    /// folder, which goes when the program ends.
    /// </summary>
    public class App : Application
    {
        public static readonly int YearOfFirstPublication = 2008;
        public static readonly int YearOfLastRevision = 2022;

        private static CommandLineProcesser _commandLineProcesser;
        private static string _datascriptsDirectory;

        public static string ExePath => typeof(App).Assembly.Location;

        public static bool IsCommandLineMode => _commandLineProcesser != null && _commandLineProcesser.IsCommandLineMode;

        /// <summary>The folder of the unpacked database scripts.</summary>
        public static string DatascriptsDirectory
        {
            get
            {
                if (_datascriptsDirectory == null)
                {
                    var worker = new UnzipDataFilesProgressWorker();
                    worker.Run(null);
                    if (worker.Exception != null)
                    {
                        throw Foundation.Core.Exceptions.ExceptionHelper.Instance.PreserveStackTrace(worker.Exception);
                    }
                    _datascriptsDirectory = worker.DatascriptsDirectory;
                }
                return _datascriptsDirectory;
            }
        }

        [STAThread]
        public static int Main(string[] args)
        {
            _commandLineProcesser = new CommandLineProcesser(args);
            try
            {
                if (IsCommandLineMode)
                {
                    return RunCommandLine(args);
                }
                RunShell();
                return 0;
            }
            finally
            {
                DeleteDatascripts();
            }
        }

        /// <summary>
        /// Logs the message and, where the program may show windows, shows it; otherwise the default
        /// answer is taken.
        /// </summary>
        public static MessageBoxResult ShowMessage(string message, LogLevel level, MessageBoxButton button, MessageBoxResult defaultResult)
        {
            ConsoleUtils.WriteToLogOrConsole(message, level);
            if (!AppEnvironment.Instance.UserInteractive)
            {
                return defaultResult;
            }
            MessageBoxImage image = level >= LogLevel.Error ? MessageBoxImage.Error : level == LogLevel.Warning ? MessageBoxImage.Warning : MessageBoxImage.Information;
            return MessageBox.Show(message, DataManagerResources.AppTitle, button, image, defaultResult);
        }

        private static int RunCommandLine(string[] args)
        {
            ConsoleUtils.WriteToLogOrConsole(string.Format(DataManagerResources.CommandLine_StartupMessage, string.Join(" ", args)), LogLevel.Info);
            bool success = false;
            bool showHelp = false;
            try
            {
                _commandLineProcesser.Run(out success, out showHelp);
            }
            catch (Exception ex)
            {
                ConsoleUtils.WriteToLogOrConsole(string.Format(DataManagerResources.UnhandledExceptionMsg, ex), LogLevel.Error);
                success = false;
            }
            if (showHelp)
            {
                ConsoleUtils.WriteToLogOrConsole(DataManagerResources.CommandLine_ShowHelp, LogLevel.Info);
            }
            ConsoleUtils.WriteToLogOrConsole(DataManagerResources.CommandLine_Complete, LogLevel.Info);
            return success ? 0 : 1;
        }

        private static void RunShell()
        {
            new App().Run(new DataManagerShell());
        }

        private static void DeleteDatascripts()
        {
            if (_datascriptsDirectory != null && Directory.Exists(_datascriptsDirectory))
            {
                try
                {
                    Directory.Delete(_datascriptsDirectory, true);
                }
                catch (IOException)
                {
                    ConsoleUtils.WriteToLogOrConsole(string.Format(DataManagerResources.Error_ScriptFilesInUse, _datascriptsDirectory), LogLevel.Warning);
                }
            }
        }
    }
}
