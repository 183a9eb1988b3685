/*
 * Holds the settings a client needs to reach the message broker, either RabbitMQ (plain, or SSL
 * with one of several certificate sources) or Azure Service Bus. String setters turn null into an
 * empty string, so readers such as EndpointConfigurator can test values with IsNullOrWhiteSpace
 * without null checks. EndpointConfigurator reads these values to validate them and to build the
 * endpoint config, and SuiteQueueIdentifier names the queue used by the bus consumers.
 */
using System;
using LormeNix.IntegrationMessaging.Endpoints;

namespace LormeNix.MessengerService.Client.BusIntegration
{
    public sealed class BusConfiguration
    {
        private bool _sslEnabled;
        private bool _userNamePasswordAuthentication;
        private SslAuthenticationDevice _authenticationDevice;
        private BrokerType _brokerType;
        private string _messengerServiceQueueHumanReadableIdentifier = string.Empty;
        private string _brokerAddress = string.Empty;
        private string _userName = string.Empty;
        private string _password = string.Empty;
        private string _vHost = string.Empty;
        private string _sslServerName = string.Empty;
        private string _sslCertPath = string.Empty;
        private string _sslCertPassphrase = string.Empty;
        private string _azureConnectionString = string.Empty;
        private string _sslCertSubjectName = string.Empty;
        private string _certificateString = string.Empty;
        private string _certificatePassword = string.Empty;

        public string MessengerServiceQueueHumanReadableIdentifier
        {
            get => _messengerServiceQueueHumanReadableIdentifier;
            set => _messengerServiceQueueHumanReadableIdentifier = value?.Replace(" ", string.Empty) ?? string.Empty;
        }

        public Guid MessengerServiceQueueUniqueIdentifier { get; set; }

        public string BrokerAddress
        {
            get => _brokerAddress;
            set => _brokerAddress = value ?? string.Empty;
        }

        public int Port { get; set; }

        public string UserName
        {
            get => _userName;
            set => _userName = value ?? string.Empty;
        }

        /// <summary>
        /// EndpointConfigurator Base64-decodes and then decrypts this value, so it has to be stored
        /// in that encrypted, Base64 form.
        /// </summary>
        public string Password
        {
            get => _password;
            set => _password = value ?? string.Empty;
        }

        /// <summary>
        /// Joins both identifiers as "{name}_{guid}", for example "Line1Plant_" followed by the
        /// GUID in its default hyphenated form; this is the endpoint name and the queue announced
        /// in registration replies.
        /// </summary>
        public string SuiteQueueIdentifier()
        {
            return $"{MessengerServiceQueueHumanReadableIdentifier}_{MessengerServiceQueueUniqueIdentifier}";
        }

        public string VHost
        {
            get => _vHost;
            set => _vHost = value ?? string.Empty;
        }

        public bool SslEnabled
        {
            get => _sslEnabled;
            set => _sslEnabled = value;
        }

        public string SslServerName
        {
            get => _sslServerName;
            set => _sslServerName = value ?? string.Empty;
        }

        public string SslCertPath
        {
            get => _sslCertPath;
            set => _sslCertPath = value ?? string.Empty;
        }

        /// <summary>
        /// Like Password, this is read through Base64 decoding and decryption in
        /// EndpointConfigurator.
        /// </summary>
        public string SslCertPassphrase
        {
            get => _sslCertPassphrase;
            set => _sslCertPassphrase = value ?? string.Empty;
        }

        /// <summary>
        /// When SSL is on, this chooses which settings EndpointConfigurator.IsConfigured requires:
        /// a subject name, a file path with a passphrase, or a certificate string with a password.
        /// </summary>
        public SslAuthenticationDevice AuthenticationDevice
        {
            get => _authenticationDevice;
            set => _authenticationDevice = value;
        }

        public string SslCertSubjectName
        {
            get => _sslCertSubjectName;
            set => _sslCertSubjectName = value ?? string.Empty;
        }

        public bool UserNamePasswordAuthentication
        {
            get => _userNamePasswordAuthentication;
            set => _userNamePasswordAuthentication = value;
        }

        public BrokerType BrokerType
        {
            get => _brokerType;
            set => _brokerType = value;
        }

        public string AzureConnectionString
        {
            get => _azureConnectionString;
            set => _azureConnectionString = value ?? string.Empty;
        }

        public string CertificateString
        {
            get => _certificateString;
            set => _certificateString = value ?? string.Empty;
        }

        public string CertificatePassword
        {
            get => _certificatePassword;
            set => _certificatePassword = value ?? string.Empty;
        }
    }
}
