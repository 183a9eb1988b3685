namespace LormeNix.Management.Projects.UI.Shell.Navigation
{
    /// <summary>
    /// Keys of the DevExpress grid resources the project overview names by string (its tracking point columns
    /// name their cell template selector).
    /// </summary>
    public static class DevExpressResourceKeys
    {
        /// <summary>The template selector for a tracking point's date and time cells.</summary>
        public const string TrackingPointDateTimeDataTemplateSelector = "TrackingPointDateTimeDataTemplateSelector";
    }
}
