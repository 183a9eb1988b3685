/*
 * Describes a routed integration message: its identity, sender, recipient, payload type Id and raw
 * payload bytes.
 */
using System;

namespace LormeNix.IntegrationMessaging.Messages
{
    public interface IIntegrationMessage
    {
        Guid Id { get; set; }
        string SenderName { get; set; }
        string RecipientName { get; set; }
        Guid MessageTypeId { get; set; }
        byte[] Data { get; set; }
    }
}
