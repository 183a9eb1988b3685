using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using LormeNix.Configuration;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Foundation.Utilities.Security;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.BC;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.DAC;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.ManagerBC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.DataAccess;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.IntegrationMessaging.Endpoints;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.MessengerService.Client;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.MessengerService.DataTransferObjects;
using TestHandlers;
using Xunit;

namespace Suite.Tests
{
    // Parts 272 (LormeNix.MessengerService.DataTransferObjects), 124 (LormeNix.MessengerService.Client),
    // 164 (…Client.BusIntegration, on the local RabbitMQ broker) and 145
    // (LormeNix.Infrastructure.BusConfiguration, which runs to SQL Server: a closed loopback port here).
    public sealed class MessengerServiceTests
    {
        // Messenger ---------------------------------------------------------------------------------

        // The process's one messenger, as a service registers its own subclass.
        public sealed class TestMessenger : Messenger
        {
            public override string EventLogSourceName => "SuiteTests";
        }

        public sealed class OtherMessenger : Messenger
        {
            public override string EventLogSourceName => "Other";
        }

        private static Messenger RegisteredMessenger()
        {
            Messenger.RegisterInstance<TestMessenger>(true, true);
            return Messenger.Instance;
        }

        [Fact]
        public void TheEchoHandlerAnswersTheInnerXml()
        {
            var response = Assert.IsType<XmlResponse>(RegisteredMessenger().Send(new XmlMessage { Xml = "<Echo><a/></Echo>" }));
            // Written back by the framework's XML writer, which spaces an empty element's end.
            Assert.Equal("<a />", response.Data);
            Assert.Empty(response.Errors);
        }

        [Fact]
        public void AnUnknownTagOrMalformedXmlIsASenderFault()
        {
            var messenger = RegisteredMessenger();
            var noHandler = Assert.Throws<FaultException>(() => messenger.Send(new XmlMessage { Xml = "<Unknown/>" }));
            Assert.True(noHandler.Code.IsSenderFault);
            Assert.Contains("No handler for object", noHandler.Message);
            var malformed = Assert.Throws<FaultException>(() => messenger.Send(new XmlMessage { Xml = "<Echo>" }));
            Assert.True(malformed.Code.IsSenderFault);
            Assert.Contains(typeof(ClientException).FullName, malformed.Message);
        }

        [Fact]
        public void OnlyOneMessengerTypeIsRegistered()
        {
            var messenger = RegisteredMessenger();
            Messenger.RegisterInstance<TestMessenger>(true, true);
            Assert.Same(messenger, Messenger.Instance);
            Assert.Throws<ArgumentException>(() => Messenger.RegisterInstance<OtherMessenger>(true, true));
            Assert.Throws<ArgumentException>(() => Messenger.RegisterInstance(typeof(string)));
            Assert.Throws<ArgumentNullException>(() => Messenger.RegisterInstance(null));
        }

        // Bus endpoints -----------------------------------------------------------------------------

        private static BusConfiguration LocalBroker(string queueName) => new BusConfiguration
        {
            MessengerServiceQueueHumanReadableIdentifier = queueName,
            MessengerServiceQueueUniqueIdentifier = Guid.NewGuid(),
            BrokerType = BrokerType.RabbitMQ,
            BrokerAddress = "127.0.0.1",
            UserName = "guest",
            Password = Convert.ToBase64String(StringEncryptor.Instance.Encrypt("guest"))
        };

        [Fact]
        public async Task ASentPayloadReachesTheHandlerOfTheNamedBusEndpoint()
        {
            BusConfiguration line = LocalBroker("Line 1");
            var configurator = new EndpointConfigurator(line);
            Assert.True(configurator.IsConfigured());
            IEndpointConfig endpointConfig = configurator.GetEndpointConfiguration();
            Assert.Equal("Line1_" + line.MessengerServiceQueueUniqueIdentifier, endpointConfig.Name);
            Assert.Equal("guest", endpointConfig.Password);

            var received = new TaskCompletionSource<Tuple<IIntegrationMessage, CuttingSchemesImport>>();
            Action<IIntegrationMessage, CuttingSchemesImport> handler = (message, payload) => received.TrySetResult(Tuple.Create(message, payload));
            CuttingSchemesHandler.Processed += handler;
            var endpoint = new BusEndpoint(line);
            await endpoint.StartAsync(endpointConfig);
            try
            {
                IEndpointConfig sender = new EndpointConfigurator(LocalBroker("Office")).GetEndpointConfiguration();
                var import = new CuttingSchemesImport { CuttingSchemes = new List<CuttingScheme> { new CuttingScheme { Name = "Stock 12ft" } } };
                var payload = new MessagePayload
                {
                    MessageTypeId = IntegrationMessageType.CuttingSchemesImport.Id,
                    Data = new IntegrationDataSerializer(new NetFrameworkIntegrationJsonSerializer()).SerializeMessage(import)
                };
                Response response = await new BusSendOnlyEndpoint(sender).SendMessage<Response>(payload, endpointConfig.Name);
                Assert.Empty(response.Errors);

                var task = received.Task;
                Assert.Same(task, await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(20))));
                Assert.Equal(sender.Name, task.Result.Item1.SenderName);
                Assert.Equal("Stock 12ft", Assert.Single(task.Result.Item2.CuttingSchemes).Name);
            }
            finally
            {
                CuttingSchemesHandler.Processed -= handler;
                await endpoint.StopAsync();
            }
        }

        [Fact]
        public async Task ABlankRecipientIsAnInvalidConfiguration()
        {
            IEndpointConfig sender = new EndpointConfigurator(LocalBroker("Office")).GetEndpointConfiguration();
            Response response = await new BusSendOnlyEndpoint(sender).SendMessage<Response>(new MessagePayload(), " ");
            Assert.Equal(new[] { "Invalid Bus Endpoint Configuration" }, response.Errors);
        }

        [Fact]
        public void RabbitMQNeedsAUserAndPasswordUnlessSslWithAPortNamesTheCertificate()
        {
            BusConfiguration config = LocalBroker("Line 1");
            config.Password = "";
            Assert.False(new EndpointConfigurator(config).IsConfigured());

            // With SSL on a port the certificate settings decide; without a port the user does.
            config.SslEnabled = true;
            config.Port = 5671;
            config.AuthenticationDevice = SslAuthenticationDevice.CertificateFromFile;
            config.SslCertPath = "client.pfx";
            config.SslCertPassphrase = Convert.ToBase64String(StringEncryptor.Instance.Encrypt("secret"));
            Assert.True(new EndpointConfigurator(config).IsConfigured());
            Assert.Equal("secret", new EndpointConfigurator(config).GetEndpointConfiguration().SslCertPassphrase);
            config.Port = 0;
            Assert.False(new EndpointConfigurator(config).IsConfigured());

            // Every broker needs a queue name and an address; Azure needs its connection string.
            Assert.False(new EndpointConfigurator(new BusConfiguration { BrokerAddress = "127.0.0.1" }).IsConfigured());
            var azure = new BusConfiguration { MessengerServiceQueueHumanReadableIdentifier = "Line", BrokerAddress = "sb", BrokerType = BrokerType.AzureServiceBus };
            Assert.False(new EndpointConfigurator(azure).IsConfigured());
            azure.AzureConnectionString = "Endpoint=sb://127.0.0.1/";
            Assert.True(new EndpointConfigurator(azure).IsConfigured());
        }

        [Fact]
        public void APasswordThatIsNotBase64IsRefused()
        {
            BusConfiguration config = LocalBroker("Line 1");
            config.Password = "guest!";
            Assert.Throws<FormatException>(() => new EndpointConfigurator(config).GetEndpointConfiguration());
            Assert.Throws<ArgumentNullException>(() => new EndpointConfigurator(null));
        }

        // Bus configuration settings ----------------------------------------------------------------

        // As the infrastructure initializer (part 261) registers the bus configuration's factories.
        private static void RegisterFactories()
        {
            DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[] { new BaseDACFactory(), new InfrastructureDACFactory(), new BusConfigurationDACFactory() });
            BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new InfrastructureBCFactory(), new BusConfigurationBCFactory() });
            ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new InfrastructureManagerBCFactory(), new BusConfigurationManagerBCFactory() });
            EntityCache.IdMapperInstance = IdMapper.Instance;
        }

        static MessengerServiceTests() => RegisterFactories();

        private static readonly Guid SettingsId = typeof(BusConfigurationSettings).GUID;

        [Fact]
        public void TheStoredSettingsConfigureTheBusUnlessDisabled()
        {
            var settings = new BusConfigurationSettings
            {
                SuiteQueueHumanReadableIdentifier = "Line 1",
                SuiteQueueUniqueIdentifier = Guid.NewGuid(),
                BrokerAddress = "127.0.0.1",
                SslAuthenticationDevice = (int)SslAuthenticationDevice.CertificateAsString,
                SslCertPassword = "cGFzcw=="
            };
            // The record as the manager keeps it once read from the database.
            EntityCache<BusConfigurationSettings> cache = EntityCacheFactory.Instance.GetCache<BusConfigurationSettings>();
            cache.SetValue(SettingsId, settings);
            try
            {
                BusConfiguration enabled = BusConfigurationSettingsManagerBC.GetBusConfiguration();
                Assert.Equal("Line1_" + settings.SuiteQueueUniqueIdentifier, enabled.SuiteQueueIdentifier());
                Assert.Equal(SslAuthenticationDevice.CertificateAsString, enabled.AuthenticationDevice);
                Assert.Equal("cGFzcw==", enabled.SslCertPassphrase);

                settings.IsDisabled = true;
                BusConfiguration disabled = BusConfigurationSettingsManagerBC.GetBusConfiguration();
                Assert.Equal("_" + Guid.Empty, disabled.SuiteQueueIdentifier());
                Assert.Equal("", disabled.BrokerAddress);
                Assert.False(new EndpointConfigurator(disabled).IsConfigured());
            }
            finally
            {
                cache.Clear();
            }
        }

        // A program of its own: the default database fails over to the secondary only on the first
        // failure of a process (DatabaseFactoryWrapper), which the data access tests try.
        public sealed class DefaultDatabaseProgram : MarshalByRefObject
        {
            // The exceptions that reading the bus configuration ends in, outermost first.
            public string ReadBusConfiguration(string ini)
            {
                RegisterFactories();
                ConfigLibrary.SetLormeNixINILoc(ini);
                try
                {
                    BusConfigurationSettingsManagerBC.GetBusConfiguration();
                    return "read";
                }
                catch (Exception error)
                {
                    return error.GetType().Name + " < " + error.InnerException?.GetType().Name + " < " + error.InnerException?.InnerException?.GetType().Name;
                }
            }
        }

        [Fact]
        public void WithNoSettingsReadTheBusConfigurationRunsToTheServer()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxbus-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
            AppDomain domain = AppDomain.CreateDomain("bus", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var program = (DefaultDatabaseProgram)domain.CreateInstanceAndUnwrap(typeof(DefaultDatabaseProgram).Assembly.FullName, typeof(DefaultDatabaseProgram).FullName);
                // The global setting's row is read from the default database, which is not found.
                Assert.Equal("ServiceException < DatabaseNotFoundException < SqlException", program.ReadBusConfiguration(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
