namespace LormeNix.Management.Diagnostics
{
    /// <summary>
    /// Fixed names shared across this library.
    /// </summary>
    internal static class Constants
    {
        // Directory where this library writes its own output
        public const string DiagnosticsFolderName = "Management.Diagnostics";

        /// <summary>
        /// Minimal XML document used as the root of the configuration file.
        /// </summary>
        public const string XmlConfigRootNode = "<diagnostics></diagnostics>";

        public const string ConfigurationFileName = "configuration.xml";
        /// <summary>
        /// Name under which this library's logger is registered.
        /// </summary>
        public const string LoggerName = "log01";
    }
}
