namespace LormeNix.IntegrationMessaging.Endpoints
{
    public enum BrokerType
    {
        RabbitMQ,
        AzureServiceBus
    }
}
