/*
 * Answers acknowledgement requests by sending back a registration message that names this client's
 * queue and its owner. The reply goes to the request's ResponseQueue: on RabbitMQ it is addressed
 * by joining that name onto the host URI, and otherwise it is sent to the request's source
 * address.
 */
using MassTransit;
using LormeNix.IntegrationMessaging.Endpoints;
using LormeNix.IntegrationMessaging.Messages;
using System;
using System.Threading.Tasks;

namespace LormeNix.MessengerService.Client.BusIntegration
{
    internal sealed class SuiteAcknowledgementRequestConsumer : IConsumer<SuiteAcknowledgementRequest>
    {
        private readonly BusConfiguration _config;
        private readonly IntegrationDataSerializer _dataSerialzer;
        private readonly Uri _hostAddress;

        public SuiteAcknowledgementRequestConsumer(BusConfiguration config, Uri hostAddress, IntegrationDataSerializer dataSerializer)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
            _dataSerialzer = dataSerializer ?? throw new ArgumentNullException(nameof(dataSerializer));
            // The host URI is required and stored only for RabbitMQ, because only that branch of
            // Consume builds an address from it.
            if (config.BrokerType == BrokerType.RabbitMQ)
            {
                _hostAddress = hostAddress ?? throw new ArgumentNullException(nameof(hostAddress));
            }
        }

        public async Task Consume(ConsumeContext<SuiteAcknowledgementRequest> context)
        {
            CommunicationRegistrationInfo registrationInfo = new CommunicationRegistrationInfo()
            {
                ApplicationTypeId = ApplicationType.SapphireSuite.Id,
                Queue = _config.SuiteQueueIdentifier(),
                QueueOwner = _config.MessengerServiceQueueHumanReadableIdentifier
            };

            IIntegrationMessage integrationRegistrationInfoMessage = new IntegrationMessage()
            {
                Data = _dataSerialzer.SerializeMessage(registrationInfo),
                Id = Guid.NewGuid(),
                MessageTypeId = IntegrationMessageType.CommunicationRegistrationInfo.Id,
                RecipientName = context.Message.ResponseQueue,
                SenderName = _config.SuiteQueueIdentifier()
            };

            if (_config.BrokerType == BrokerType.RabbitMQ) 
            {
                await context.Send(new Uri(_hostAddress, integrationRegistrationInfoMessage.RecipientName), integrationRegistrationInfoMessage);
            }
            else 
            {
                // RecipientName is still set in the message, but routing uses SourceAddress.
                await context.Send(context.SourceAddress, integrationRegistrationInfoMessage);
            }
        }
    }
}
