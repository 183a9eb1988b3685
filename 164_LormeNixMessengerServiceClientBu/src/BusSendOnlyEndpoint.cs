/*
 * Sends one integration message per call through a short-lived MassTransit endpoint that
 * SendMessage starts, uses and stops. It returns the caller's Response subtype, with an error
 * filled in when the sender or recipient name is missing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LormeNix.IntegrationMessaging.Endpoints;
using LormeNix.IntegrationMessaging.MassTransit;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.MessengerService.Client.BusIntegration
{
    public class BusSendOnlyEndpoint : IBusSendEndpoint
    {
        private readonly IEndpointConfig _endpointConfig;

        public BusSendOnlyEndpoint(IEndpointConfig endpointConfig)
        {
            _endpointConfig = endpointConfig;
        }

        public async Task<T> SendMessage<T>(IMessagePayload messagePayload, string recipientName) where T : Response
        {
            // Activator.CreateInstance<T> needs a public parameterless constructor on T. After a
            // successful send this instance is returned without any errors set here.
            Response response = Activator.CreateInstance<T>();
            MassTransitEndpoint endpoint = new MassTransitEndpoint();

            IIntegrationMessage integrationMessage = new IntegrationMessage
            {
                Id = Guid.NewGuid(),
                MessageTypeId = messagePayload.MessageTypeId,
                SenderName = _endpointConfig.Name,
                RecipientName = recipientName,
                Data = messagePayload.Data
            };

            // Both names must be non-blank; otherwise nothing is sent and the response carries the
            // single error "Invalid Bus Endpoint Configuration".
            if (!string.IsNullOrWhiteSpace(recipientName) && !string.IsNullOrWhiteSpace(_endpointConfig.Name))
            {
                await endpoint.StartAsync(_endpointConfig).ConfigureAwait(false);
                try
                {
                    await endpoint.SendAsync(integrationMessage, integrationMessage.RecipientName).ConfigureAwait(false); 
                }
                finally
                {
                    // Stopping in finally releases the endpoint even when SendAsync throws, and
                    // the exception still reaches the caller.
                    await endpoint.StopAsync().ConfigureAwait(false);
                }
            }
            else
            {
                response.Errors = new List<string>() 
                { 
                    { "Invalid Bus Endpoint Configuration" } 
                }.ToArray();
            }

            // The response is created as T, so this cast yields the instance of T.
            return response as T;
        }
    }
}
