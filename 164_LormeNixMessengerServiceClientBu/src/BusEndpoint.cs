/*
 * Sets up the receiving side of the bus. When the base endpoint asks for handlers, one receive
 * endpoint on the given queue gets two consumers: one for general integration messages and one
 * that answers acknowledgement requests. The configurator type decides which overload runs, but
 * both overloads register the same consumers.
 */
using MassTransit;
using MassTransit.Azure.ServiceBus.Core;
using LormeNix.IntegrationMessaging.MassTransit;
using LormeNix.IntegrationMessaging.Messages;
using System;

namespace LormeNix.MessengerService.Client.BusIntegration
{
    /// <summary>
    /// Creates an endpoint with the information specified in <see cref="BusConfiguration"/>.
    /// </summary>
    public sealed class BusEndpoint : MassTransitEndpoint
    {
        /// <summary>
        /// Passed to UseConcurrentMessageLimit, so BusMessageConsumer handles at most one message
        /// at a time on this endpoint.
        /// </summary>
        private const int ConcurrentMessageLimit = 1;
        private readonly BusConfiguration _config;

        public BusEndpoint(BusConfiguration config)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
        }

        protected override void RegisterHandlers(IBusFactoryConfigurator configurator, Uri hostURI, string queueName)
        {
            // The pattern match sends Azure Service Bus configurators to the overload that takes
            // that type; every other configurator takes the general overload.
            if (configurator is IServiceBusBusFactoryConfigurator asbConfigurator)
            {
                ConfigureHandlers(asbConfigurator, hostURI, queueName);
            }
            else
            {
                ConfigureHandlers(configurator, hostURI, queueName);
            }
        }

        private void ConfigureHandlers(IServiceBusBusFactoryConfigurator configurator, Uri hostURI, string queueName)
        {
            configurator.ReceiveEndpoint(queueName, endpoint =>
            {
                endpoint.Consumer(() =>
                {
                    // Each factory call builds a new consumer, and its constructor loads the
                    // payload handler plugins again.
                    return new BusMessageConsumer(new NetFrameworkIntegrationJsonSerializer());
                }, consumerConfigurator =>
                {
                    consumerConfigurator.UseConcurrentMessageLimit(ConcurrentMessageLimit);
                });

                endpoint.Consumer(() =>
                {
                    // The consumer receives the shared configuration and host URI so it can
                    // address replies; no concurrency limit is set for this consumer.
                    return new SuiteAcknowledgementRequestConsumer(_config, hostURI, new IntegrationDataSerializer(new NetFrameworkIntegrationJsonSerializer()));
                });
            });
        }

        private void ConfigureHandlers(IBusFactoryConfigurator configurator, Uri hostURI, string queueName)
        {
            configurator.ReceiveEndpoint(queueName, endpoint =>
            {
                endpoint.Consumer(() =>
                {
                    return new BusMessageConsumer(new NetFrameworkIntegrationJsonSerializer());
                }, consumerConfigurator =>
                {
                    consumerConfigurator.UseConcurrentMessageLimit(ConcurrentMessageLimit);
                });

                endpoint.Consumer(() =>
                {
                    return new SuiteAcknowledgementRequestConsumer(_config, hostURI, new IntegrationDataSerializer(new NetFrameworkIntegrationJsonSerializer()));
                });
            });
        }
    }
}
