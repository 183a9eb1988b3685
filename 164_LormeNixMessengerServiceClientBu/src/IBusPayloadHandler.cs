/*
 * Contract for payload handlers loaded as plugins: BusMessageConsumer calls CanProcess to choose a
 * handler, then Process to run it.
 */
using System;
using System.Collections.Generic;
using LormeNix.IntegrationMessaging.Messages;

namespace LormeNix.MessengerService.Client.BusIntegration
{
    public interface IBusPayloadHandler
    {
        IEnumerable<Type> KnownPayloadTypes { get; }

        bool CanProcess(IPayloadData payloadData);
        bool Process(IIntegrationMessage message, IPayloadData payloadData);
    }
}
