/*
 * Adapts a handler for one payload class to the IBusPayloadHandler contract: it reports TPayload
 * as its only known type, accepts payloads that cast to it, and passes the cast payload to the
 * ProcessPayload each subclass implements.
 */
using System;
using System.Collections.Generic;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.MessengerService.Client.BusIntegration
{
    public abstract class BaseBusPayloadHandler<TPayload> : IBusPayloadHandler where TPayload : class, IPayloadData
    {
        public IEnumerable<Type> KnownPayloadTypes 
        { 
            get 
            {
                yield return typeof(TPayload);
            } 
        }

        public virtual bool CanProcess(IPayloadData payloadData)
        {
            return payloadData as TPayload != null;
        }
        public bool Process(IIntegrationMessage message, IPayloadData payloadData)
        {
            var payload = payloadData as TPayload;
            if(payload != null)
                return ProcessPayload(message, payload);
            // Reached only when the cast fails; BusMessageConsumer checks CanProcess first, so
            // this throw signals a mismatched direct call.
            throw new ClientException($"Payload must be of type '{typeof(TPayload).Name}'.");
        }

        protected abstract bool ProcessPayload(IIntegrationMessage message, TPayload payloadData);
    }
}
