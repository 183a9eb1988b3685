namespace LormeNix.TransferCenter.Logic.UI
{
    /// <summary>
    /// Shell Names Class for the application's shell regions.
    /// </summary>
    public static class ShellNames
    {
        /// <summary>
        /// Main shell for the application.
        /// </summary>
        public static readonly string TransferCenterShell = "TransferCenterShell";
    }
}
