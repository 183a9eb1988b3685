namespace LormeNix.IntegrationMessaging.Endpoints
{
    /// <summary>
    /// Broker connection settings of an endpoint. Name is the endpoint's own queue; an empty name
    /// gives the endpoint a temporary queue.
    /// </summary>
    public interface IEndpointConfig
    {
        string Name { get; set; }
        BrokerType BrokerType { get; set; }
        string BrokerAddress { get; set; }
        int Port { get; set; }
        string VHost { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        bool SslEnabled { get; set; }
        string SslServerName { get; set; }
        string SslCertPath { get; set; }
        string SslCertPassphrase { get; set; }
        string SslCertSubjectName { get; set; }
        SslAuthenticationDevice AuthenticationDevice { get; set; }
        bool UserNamePasswordAuthentication { get; set; }
        string AzureConnectionString { get; set; }
        string CertificateString { get; set; }
        string CertificatePassword { get; set; }
    }
}
