namespace LormeNix.IntegrationMessaging.Endpoints
{
    public class EndpointConfig : IEndpointConfig
    {
        public string Name { get; set; }
        public BrokerType BrokerType { get; set; }
        public string BrokerAddress { get; set; }
        public int Port { get; set; }
        public string VHost { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool SslEnabled { get; set; }
        public string SslServerName { get; set; }
        public string SslCertPath { get; set; }
        public string SslCertPassphrase { get; set; }
        public string SslCertSubjectName { get; set; }
        public SslAuthenticationDevice AuthenticationDevice { get; set; }
        public bool UserNamePasswordAuthentication { get; set; }
        public string AzureConnectionString { get; set; }
        public string CertificateString { get; set; }
        public string CertificatePassword { get; set; }
    }
}
