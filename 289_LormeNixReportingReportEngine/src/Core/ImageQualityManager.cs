namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Except the Chart imageQuality, other imageQualities are currently dummy - not used in any logic.
    /// Therefore naming is not perfect.
    /// </summary>
    public static class ImageQualityManager
    {
        // Custom Report Item (CRI): jpeg imageQuality setting (min 1, max 100)  
        //                           100 = lossless
        public const long CustomImageQuality = 100;

        // Chart: jpeg imageQuality setting (min 1, max 100)
        // Note: Jpeg imageQuality for charts was 85, changed to 90 so that
        //       HTML charts images are the same as PDF charts images.
        public const long ChartImageQuality = 90;

        // Embedded: jpeg imageQuality setting (min 1, max 100)
        public const long EmbeddedImageQuality = 100;
    }
}
