/*
 * Receives integration messages from the bus, turns each into a payload and dispatches it to the
 * first plugin handler that accepts it. Handlers come from assemblies matching the MessageAcceptor
 * file pattern and are loaded when the consumer is built. Messages that parse to null, find no
 * handler or throw during parsing are logged rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MassTransit;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.IntegrationMessaging.Messages;

namespace LormeNix.MessengerService.Client.BusIntegration
{
    public sealed class BusMessageConsumer : IConsumer<IIntegrationMessage>
    {
        private static readonly string _pluginPattern = "*.MessageAcceptor.dll";

        private readonly IIntegrationJsonSerializer _jsonSerializer;
        private readonly List<IBusPayloadHandler> _handlers = new List<IBusPayloadHandler>();

        public BusMessageConsumer(IIntegrationJsonSerializer integrationJsonSerializer)
        {
            _jsonSerializer = integrationJsonSerializer;

            var plugins = PluginsManager.GetPluginsFromAssembly<IBusPayloadHandler>(_pluginPattern);

            _handlers.Clear();
            _handlers.AddRange(plugins);
        }

        public Task Consume(ConsumeContext<IIntegrationMessage> context)
        {
            try
            {
                IPayloadData payload;
                var payloadParser = new ProductionSuitePayloadParser(_jsonSerializer);
                payload = payloadParser.Parse(context.Message);

                if (payload != null)
                {
                    // Plugins are tried in load order and the first one whose CanProcess returns
                    // true wins, so two overlapping handlers never both run.
                    var handler = _handlers.FirstOrDefault(item => item.CanProcess(payload));

                    if (handler != null)
                        return Task.Run(() => handler.Process(context.Message, payload));
                }

                // Reached when the parser returns null or when no handler accepts the payload.
                return HandleUnknownMessage(context);
            }
            catch (Exception ex)
            {
                return HandleFailedMessage(ex);
            }
        }

        private Task HandleFailedMessage(Exception ex)
        {
            return Task.Run(() =>
            {
                SuiteLogger.Instance.WriteError(ex.ToString());
            });
        }

        private Task HandleUnknownMessage(ConsumeContext<IIntegrationMessage> context)
        {
            return Task.Run(() =>
            {

                SuiteLogger.Instance.WriteError(string.Format($"Unknown Integration Message Type with ID - {context.Message.MessageTypeId}."));
            });
        }
    }
}
