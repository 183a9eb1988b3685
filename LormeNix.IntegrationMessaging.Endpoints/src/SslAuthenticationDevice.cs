namespace LormeNix.IntegrationMessaging.Endpoints
{
    /// <summary>
    /// Where the client certificate of an SSL connection to the broker comes from.
    /// </summary>
    public enum SslAuthenticationDevice
    {
        CertificateFromComputerStore,
        CertificateFromFile,
        CertificateAsString
    }
}
