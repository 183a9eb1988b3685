namespace LormeNix.Integration.Nimbus
{
    /// <summary>
    /// Factory to create ICloudExporter instances.
    /// </summary>
    public static class CloudExporterFactory
    {
        /// <summary>
        ///  Create a ICloudExporter instance. This is the entry point for use of the Cloud Exporter API
        /// </summary>
        /// <returns>The newly created CloudExporter</returns>
        public static ICloudExporter Create(string url, string email, string password)
        {
            // Construction makes no network call; the first call to a public method logs in.
            return new CloudExporter(url, email, password);
        }
    }
}
