/*
 * A read-only Id and Name pair that identifies one integration type.
 */
using System;

namespace LormeNix.IntegrationMessaging.Messages
{
    public interface IIntegrationType
    {
        Guid Id { get; }
        string Name { get; }
    }
}
