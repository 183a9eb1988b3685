/*
 * Checks whether a BusConfiguration holds enough settings for its broker type, and converts it
 * into the IEndpointConfig used to start a bus endpoint. IsConfigured applies rules per broker
 * type, while GetEndpointConfiguration copies the settings and decrypts the two stored secrets.
 */
using System;
using LormeNix.Foundation.Utilities.Security;
using LormeNix.IntegrationMessaging.Endpoints;

namespace LormeNix.MessengerService.Client.BusIntegration
{
    public sealed class EndpointConfigurator : IEndpointConfigurator
    {
        private readonly BusConfiguration _config;

        public EndpointConfigurator(BusConfiguration config)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
        }

        public bool IsConfigured()
        {
            // Every broker type needs a queue name and a broker address. The branches below add
            // broker-specific requirements, and any other BrokerType value passes with just these
            // two.
            bool isConfigured = !string.IsNullOrWhiteSpace(_config.MessengerServiceQueueHumanReadableIdentifier) && !string.IsNullOrWhiteSpace(_config.BrokerAddress);

            if (isConfigured && _config.BrokerType == BrokerType.RabbitMQ)
            {
                // The SSL rules apply only when SSL is on and Port is positive; with SslEnabled
                // set and Port 0, for example, the user name and password check runs instead.
                if (_config.SslEnabled && _config.Port > 0)
                {
                    // An AuthenticationDevice value not listed here leaves isConfigured true, and
                    // under SSL no user name or password is required.
                    switch (_config.AuthenticationDevice)
                    {
                        case SslAuthenticationDevice.CertificateFromComputerStore:
                            {
                                isConfigured = !string.IsNullOrWhiteSpace(_config.SslCertSubjectName);
                                break;
                            }
                        case SslAuthenticationDevice.CertificateFromFile:
                            {
                                isConfigured = !string.IsNullOrWhiteSpace(_config.SslCertPath)
                                    && !string.IsNullOrWhiteSpace(_config.SslCertPassphrase);
                                break;
                            }
                        case SslAuthenticationDevice.CertificateAsString:
                            {
                                isConfigured = !string.IsNullOrWhiteSpace(_config.CertificateString)
                                    && !string.IsNullOrWhiteSpace(_config.CertificatePassword);
                                break;
                            }
                    }
                    return isConfigured;
                }
                else
                {
                    isConfigured = !string.IsNullOrWhiteSpace(_config.Password) && !string.IsNullOrWhiteSpace(_config.UserName);
                }
            }
            else if (isConfigured && _config.BrokerType == BrokerType.AzureServiceBus)
            {
                // Beyond the base check, Azure Service Bus needs only a non-blank connection
                // string.
                isConfigured = !string.IsNullOrWhiteSpace(_config.AzureConnectionString);
            }
            return isConfigured;
        }

        public IEndpointConfig GetEndpointConfiguration()
        {
            // Password and SslCertPassphrase are Base64-decoded and then decrypted, so an invalid
            // Base64 value throws FormatException here; every other field is copied as stored, and
            // Name comes from SuiteQueueIdentifier.
            var endpointConfig = new EndpointConfig()
            {
                BrokerAddress = _config.BrokerAddress,
                Name = _config.SuiteQueueIdentifier(),
                Password = StringEncryptor.Instance.Decrypt(Convert.FromBase64String(_config.Password)), 
                Port = _config.Port,
                Username = _config.UserName,
                VHost = _config.VHost,
                SslEnabled = _config.SslEnabled,
                SslServerName = _config.SslServerName,
                SslCertPath = _config.SslCertPath,
                SslCertPassphrase = StringEncryptor.Instance.Decrypt(Convert.FromBase64String(_config.SslCertPassphrase)), 
                SslCertSubjectName = _config.SslCertSubjectName,
                AuthenticationDevice = _config.AuthenticationDevice,
                UserNamePasswordAuthentication = _config.UserNamePasswordAuthentication,
                BrokerType = _config.BrokerType, 
                AzureConnectionString = _config.AzureConnectionString, 
                CertificateString = _config.CertificateString, 
                CertificatePassword= _config.CertificatePassword
            };

            return endpointConfig;
        }
    }
}
