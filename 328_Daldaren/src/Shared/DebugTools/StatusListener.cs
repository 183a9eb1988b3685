namespace Daldaren.Shared.DebugTools
{
    /// <summary>
    /// Hands the program's status messages (what it is busy with) on to the status display the
    /// program sets, while that display is enabled.
    /// </summary>
    public static class StatusListener
    {
        public static IStatusDisplay Display { get; set; }

        public static void UpdateStatus(string statusMessage)
        {
            IStatusDisplay display = Display;
            if (display != null && display.DisplayEnabled)
            {
                display.UpdateDisplay(statusMessage);
            }
        }
    }
}
