using System;
using System.IO;

namespace SuiteUpdate {
    public static class Log {
        #region Private Fields
        private static string _lormenix_Install = string.Empty;
        #endregion Private Fields

        #region Public Functions

        /// <summary>
        /// Creates the log file for the current update in the user's documents folder.
        /// </summary>
        public static void CreateLogFile() {
            // Logs go to Documents\LormeNix\Update, one file per final suite version, and are
            // appended across runs.
            _lormenix_Install = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "LormeNix", "Update");
            // If directory does not exist, create it
            if (!Directory.Exists(_lormenix_Install))
                Directory.CreateDirectory(_lormenix_Install);
            // If log does not exist, create the file
            _lormenix_Install = Path.Combine(_lormenix_Install, string.Format("{0}.txt", UpdateHelper.GetSuiteFinalVersion()));
            if (!File.Exists(_lormenix_Install)) {
                using (StreamWriter w = File.CreateText(_lormenix_Install)) {
                    w.Close();
                }
            }
        }

        /// <summary>
        /// Method to add the logging of a various statements to the log file.
        /// </summary>
        /// <param name="logString"> A string that is to be logged in the debug log. </param>
        public static void WriteLn(string logString) {
            // Messages are dropped silently until CreateLogFile has run. The file is reopened on
            // every call.
            if (File.Exists(_lormenix_Install)) {
                // write the log to the log file
                StreamWriter sw = new StreamWriter(_lormenix_Install, true);
                sw.Write(DateTime.Now);
                sw.Write("  ");
                sw.WriteLine(logString);
                sw.Close();

            }
        }
        #endregion
    }
}
