/*
 * Builds RabbitMQ URIs from a server address, an optional port, an optional virtual host and a
 * queue name, all set as properties before either getter is called; each call rebuilds the string
 * from the current values.
 */
using System;

namespace LormeNix.IntegrationMessaging.MassTransit
{
    public class MassTransitRabbitMQUriBuilder
    {
        private const string _RABBIT_MQ_PREFIX = @"rabbitmq://";

        public string ServerAddress { get; set; }
        public int Port { get; set; }
        public string Queue { get; set; }
        public string VHost { get; set; }

        string _PortConnectionStringExtension
        {
            get
            {
                // A port of zero means none was set, so no colon or port segment is written after
                // the address.
                if (Port == 0) return string.Empty;
                return $@":{Port}";
            }
        }

        string _VHostConnectionStringExtension
        {
            get
            {
                // A null, empty or whitespace-only VHost adds no path segment.
                return !string.IsNullOrWhiteSpace(VHost) ? @"/" + VHost : String.Empty;
            }
        }

        string _ConnectionStringToServer => $@"{_RABBIT_MQ_PREFIX}{ServerAddress}{_PortConnectionStringExtension}{_VHostConnectionStringExtension}";
        string _ConnectionStringToQueue => _ConnectionStringToServer + "/" + Queue;

        public Uri GetUriToServer()
        {
            return new Uri(_ConnectionStringToServer);
        }

        public Uri GetUriToQueue()
        {
            return new Uri(_ConnectionStringToQueue);
        }
    }
}
