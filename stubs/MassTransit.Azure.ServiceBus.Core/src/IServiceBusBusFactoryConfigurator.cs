// Stand-in for MassTransit's Azure Service Bus transport (MassTransit.Azure.ServiceBus.Core, not
// served): the bus factory configurator that the messenger's bus endpoint tests for. Its receive
// endpoints are MassTransit's own.
namespace MassTransit.Azure.ServiceBus.Core
{
    public interface IServiceBusBusFactoryConfigurator : IBusFactoryConfigurator
    {
    }
}
