/*
 * Defines the signature for handlers that are given one delivery job and return nothing.
 */
using LormeNix.Reporting.BusinessEntities.Output;

namespace LormeNix.Reporting.Services.DeliveryService
{
    public delegate void DeliveryServiceEventHandler(DeliveryJob job);
}
