namespace LormeNix.Management.ApplicationFramework
{
    /// <summary>
    /// Where Management finds the design programs' plug-ins: beside itself, or in the alternate
    /// design programs' folder that the program sets at start (empty where there is none).
    /// </summary>
    public static class PluginProvider
    {
        public static string AlternateDesignPath { get; set; }
    }
}
