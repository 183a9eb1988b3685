/*
 * Base for message-bus endpoints that wraps payloads into IntegrationMessage envelopes for sending
 * and parses received envelopes back into payloads, using one JSON serializer for both directions.
 */
using System;
using MassTransit;
using LormeNix.IntegrationMessaging.MassTransit;
using LormeNix.IntegrationMessaging.Messages;

namespace LormeNix.Management.Common.UI.ManagementHandlers
{
	public abstract class BaseProductionEndpoint : MassTransitEndpoint
	{
		protected BaseProductionEndpoint(IIntegrationJsonSerializer integrationJsonSerializer)
		{
			_payloadParser = new ProductionSuitePayloadParser(integrationJsonSerializer);
			_integrationDataSerializer = new IntegrationDataSerializer(integrationJsonSerializer);
		}	
		/// <summary>
		/// Each envelope gets a new Guid Id; the sender defaults to this endpoint's BusQueue unless
		/// a name is given.
		/// </summary>
		protected IntegrationMessage CreateIntegrationMessage(IPayloadData request, Guid messageTypeId, string recipientName, string senderName = null )
		{
			return new IntegrationMessage
			{
				Data = _integrationDataSerializer.SerializeMessage(request),
				MessageTypeId = messageTypeId,
				SenderName = senderName ?? BusQueue,
				RecipientName = recipientName,
				Id = Guid.NewGuid()
			};
		}

		/// <summary>
		/// Yields null when the parsed payload is not a T.
		/// </summary>
		protected T GetPayload<T>(IIntegrationMessage message)  where T : class
		{
			return _payloadParser.Parse(message) as T;
		}

		private readonly IntegrationDataSerializer _integrationDataSerializer;
		private readonly ProductionSuitePayloadParser _payloadParser;
	}
}
