using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using GreenPipes;
using MassTransit;
using MassTransit.RabbitMqTransport;
using LormeNix.IntegrationMessaging.Endpoints;

namespace LormeNix.IntegrationMessaging.MassTransit
{
    /// <summary>
    /// A bus endpoint on the broker that the endpoint configuration names. With a name the endpoint
    /// receives on the queue of that name through RegisterHandlers; without one it receives on the
    /// bus's temporary queue, where RegisterTemporaryHandlers connects its handlers once started.
    /// </summary>
    public class MassTransitEndpoint : IMassTransitEndpoint
    {
        protected IBusControl _busControl;
        private MassTransitRabbitMQUriBuilder _uriBuilder;
        private string _busQueue;

        public TemporaryQueueFormatType TemporaryQueueFormatType { get; set; }

        public bool IsRunning { get; private set; }

        public bool CanBeStarted => !IsRunning;

        /// <summary>
        /// The queue this endpoint receives on: the configured name, or the temporary queue's
        /// address relative to the host.
        /// </summary>
        public string BusQueue => _busQueue;

        public async Task StartAsync(IEndpointConfig config)
        {
            if (config == null)
                throw new ArgumentNullException(nameof(config));
            if (config.BrokerType != BrokerType.RabbitMQ)
                // The Azure Service Bus transport package is not in this build.
                throw new NotSupportedException($"Broker type {config.BrokerType} is not supported.");

            _uriBuilder = new MassTransitRabbitMQUriBuilder
            {
                ServerAddress = config.BrokerAddress,
                Port = config.Port,
                VHost = config.VHost
            };
            Uri hostUri = _uriBuilder.GetUriToServer();
            bool isTemporary = string.IsNullOrWhiteSpace(config.Name);

            _busControl = Bus.Factory.CreateUsingRabbitMq(configurator =>
            {
                configurator.Host(hostUri, host =>
                {
                    host.Username(config.Username);
                    host.Password(config.Password);
                    if (config.SslEnabled)
                    {
                        host.UseSsl(ssl => ConfigureSsl(ssl, config));
                    }
                });

                if (!isTemporary)
                {
                    RegisterHandlers(configurator, hostUri, config.Name);
                }
            });

            await _busControl.StartAsync().ConfigureAwait(false);
            IsRunning = true;
            // A temporary queue keeps its query (such as "?temporary=true"), so that a send to it
            // declares it as the temporary queue it is.
            _busQueue = isTemporary ? _busControl.Address.Segments.Last() + _busControl.Address.Query : config.Name;

            if (isTemporary)
            {
                RegisterTemporaryHandlers();
            }
        }

        public async Task StopAsync()
        {
            if (_busControl != null && IsRunning)
            {
                IsRunning = false;
                await _busControl.StopAsync().ConfigureAwait(false);
            }
        }

        public async Task SendAsync<T>(T message, string recipientName) where T : class
        {
            var queueUri = new MassTransitRabbitMQUriBuilder
            {
                ServerAddress = _uriBuilder.ServerAddress,
                Port = _uriBuilder.Port,
                VHost = _uriBuilder.VHost,
                Queue = recipientName
            }.GetUriToQueue();
            ISendEndpoint sendEndpoint = await _busControl.GetSendEndpoint(queueUri).ConfigureAwait(false);
            await sendEndpoint.Send(message).ConfigureAwait(false);
        }

        /// <summary>
        /// Publishes to every queue bound to the message's type; the recipient travels in the
        /// RecipientName header.
        /// </summary>
        public Task PublishAsync<T>(T alert, string recipientName)
        {
            return _busControl.Publish(alert, typeof(T), Pipe.Execute<PublishContext>(context => context.Headers.Set("RecipientName", recipientName)));
        }

        /// <summary>
        /// Adds the receive endpoint of a named queue to the bus being built.
        /// </summary>
        protected virtual void RegisterHandlers(IBusFactoryConfigurator configurator, Uri hostURI, string queueName)
        {
        }

        /// <summary>
        /// Connects handlers to the started bus's temporary queue.
        /// </summary>
        protected virtual void RegisterTemporaryHandlers()
        {
        }

        private static void ConfigureSsl(IRabbitMqSslConfigurator ssl, IEndpointConfig config)
        {
            ssl.ServerName = config.SslServerName;
            ssl.UseCertificateAsAuthenticationIdentity = !config.UserNamePasswordAuthentication;
            switch (config.AuthenticationDevice)
            {
                case SslAuthenticationDevice.CertificateFromFile:
                    ssl.CertificatePath = config.SslCertPath;
                    ssl.CertificatePassphrase = config.SslCertPassphrase;
                    break;
                case SslAuthenticationDevice.CertificateAsString:
                    ssl.Certificate = new X509Certificate2(Convert.FromBase64String(config.CertificateString), config.CertificatePassword);
                    break;
                case SslAuthenticationDevice.CertificateFromComputerStore:
                    X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                    store.Open(OpenFlags.ReadOnly);
                    ssl.Certificate = store.Certificates.Find(X509FindType.FindBySubjectName, config.SslCertSubjectName, false).OfType<X509Certificate2>().FirstOrDefault();
                    store.Close();
                    break;
            }
        }
    }
}
