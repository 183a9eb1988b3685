using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using LormeNix.IntegrationMessaging.Endpoints;
using LormeNix.IntegrationMessaging.MassTransit;
using LormeNix.IntegrationMessaging.Messages;
using MassTransit;
using Xunit;

namespace Suite.Tests
{
    public class MessagingTests
    {
        static IntegrationMessage CuttingSchemesMessage(params string[] names)
        {
            var import = new CuttingSchemesImport { CuttingSchemes = new List<CuttingScheme>() };
            foreach (var name in names) import.CuttingSchemes.Add(new CuttingScheme { Name = name });
            return new IntegrationMessage
            {
                Id = Guid.NewGuid(),
                MessageTypeId = IntegrationMessageType.CuttingSchemesImport.Id,
                Data = new IntegrationDataSerializer(new NetFrameworkIntegrationJsonSerializer()).SerializeMessage(import)
            };
        }

        static string[] SchemeNames(IIntegrationMessage message)
        {
            var payload = (CuttingSchemesImport)new ProductionSuitePayloadParser(new NetFrameworkIntegrationJsonSerializer()).Parse(message);
            return payload.CuttingSchemes.ConvertAll(s => s.Name).ToArray();
        }

        [Fact]
        public void CuttingSchemesImport_SerializedAndParsed_GivesTheSchemes()
        {
            Assert.Equal(new[] { "Stock 12ft", "Stock 16ft" }, SchemeNames(CuttingSchemesMessage("Stock 12ft", "Stock 16ft")));
        }

        [Fact]
        public void Parse_UnmappedMessageType_ReturnsNull()
        {
            var message = CuttingSchemesMessage("A");
            message.MessageTypeId = Guid.NewGuid();
            Assert.Null(new ProductionSuitePayloadParser(new IntegrationJsonSerializer()).Parse(message));
        }

        [TypeForwardedFrom("Old.Assembly, Version=1.0.0.0")]
        class Forwarded { }

        [Fact]
        public void Binder_UsesForwardedFromAssemblyName()
        {
            new NetCoreToNetFrameworkBinder().BindToName(typeof(Forwarded), out string forwarded, out _);
            new NetCoreToNetFrameworkBinder().BindToName(typeof(CuttingScheme), out string plain, out _);
            Assert.Equal("Old.Assembly, Version=1.0.0.0", forwarded);
            Assert.Equal(typeof(CuttingScheme).Assembly.FullName, plain);
        }

        [Fact]
        public void RabbitMQUri_LeavesOutZeroPortAndBlankVHost()
        {
            var builder = new MassTransitRabbitMQUriBuilder { ServerAddress = "127.0.0.1", Queue = "q" };
            Assert.Equal("rabbitmq://127.0.0.1/q", builder.GetUriToQueue().ToString());
            builder.Port = 5672;
            builder.VHost = "suite";
            Assert.Equal("rabbitmq://127.0.0.1:5672/suite/q", builder.GetUriToQueue().ToString());
        }

        [Fact]
        public void AzureBusUri_NamesTheTemporaryQueueOnTheNamespace()
        {
            var builder = new MassTransitAzureBusUriBuilder { NameSpace = "suite", TemporaryQueue = "q" };
            Assert.Equal("sb://suite.servicebus.windows.net/q", builder.GetUriToQueue().ToString());
        }

        // Receives on its named queue, as BusEndpoint registers its consumers.
        class ReceivingEndpoint : MassTransitEndpoint
        {
            public readonly TaskCompletionSource<IIntegrationMessage> Sent = new TaskCompletionSource<IIntegrationMessage>();
            public readonly TaskCompletionSource<IIntegrationMessage> Published = new TaskCompletionSource<IIntegrationMessage>();

            protected override void RegisterHandlers(IBusFactoryConfigurator configurator, Uri hostURI, string queueName)
            {
                configurator.ReceiveEndpoint(queueName, endpoint => endpoint.Handler<IIntegrationMessage>(context =>
                {
                    bool published = context.Headers.TryGetHeader("RecipientName", out _);
                    (published ? Published : Sent).TrySetResult(context.Message);
                    return Task.CompletedTask;
                }));
            }
        }

        // Receives on the bus's temporary queue, as the production endpoints connect their handlers.
        class RequestingEndpoint : MassTransitEndpoint
        {
            public readonly TaskCompletionSource<IIntegrationMessage> Replied = new TaskCompletionSource<IIntegrationMessage>();

            protected override void RegisterTemporaryHandlers()
            {
                _busControl.ConnectHandler<IIntegrationMessage>(context =>
                {
                    Replied.TrySetResult(context.Message);
                    return Task.CompletedTask;
                });
            }
        }

        static EndpointConfig LocalBroker(string name) => new EndpointConfig
        {
            Name = name,
            BrokerType = BrokerType.RabbitMQ,
            BrokerAddress = "127.0.0.1",
            Username = "guest",
            Password = "guest"
        };

        [Fact]
        public async Task Endpoint_SendsRepliesAndPublishesThroughTheBroker()
        {
            string queue = "suite-tests-" + Guid.NewGuid().ToString("N");
            var receiver = new ReceivingEndpoint();
            var sender = new RequestingEndpoint();
            await receiver.StartAsync(LocalBroker(queue));
            await sender.StartAsync(LocalBroker(string.Empty));
            try
            {
                Assert.True(sender.IsRunning);
                Assert.False(string.IsNullOrEmpty(sender.BusQueue));

                IIntegrationMessage message = CuttingSchemesMessage("Sent scheme");
                message.SenderName = sender.BusQueue;
                await sender.SendAsync(message, queue);
                IIntegrationMessage sent = await WithTimeout(receiver.Sent.Task);
                Assert.Equal(message.Id, sent.Id);
                Assert.Equal(sender.BusQueue, sent.SenderName);
                Assert.Equal(new[] { "Sent scheme" }, SchemeNames(sent));

                await receiver.SendAsync(CuttingSchemesMessage("Reply scheme"), sent.SenderName);
                Assert.Equal(new[] { "Reply scheme" }, SchemeNames(await WithTimeout(sender.Replied.Task)));

                await sender.PublishAsync(CuttingSchemesMessage("Published scheme"), queue);
                Assert.Equal(new[] { "Published scheme" }, SchemeNames(await WithTimeout(receiver.Published.Task)));
            }
            finally
            {
                await sender.StopAsync();
                await receiver.StopAsync();
            }
            Assert.False(sender.IsRunning);
        }

        static async Task<T> WithTimeout<T>(Task<T> task)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(20))));
            return task.Result;
        }
    }
}
