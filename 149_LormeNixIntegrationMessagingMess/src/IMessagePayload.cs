/*
 * Pairs a payload type Id with that payload's serialized bytes.
 */
using System;

namespace LormeNix.IntegrationMessaging.Messages
{
    public interface IMessagePayload
    {
        Guid MessageTypeId { get; set; }
        byte[] Data { get; set; }
    }
}
