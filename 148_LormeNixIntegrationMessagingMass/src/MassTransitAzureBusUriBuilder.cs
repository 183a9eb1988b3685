/*
 * Builds Service Bus URIs from a namespace and a temporary queue name set beforehand as
 * properties; both getters rebuild the string on every call, so they always reflect the current
 * property values.
 */
using System;

namespace LormeNix.IntegrationMessaging.MassTransit
{
    public class MassTransitAzureBusUriBuilder
    {
        private const string _AZURE_BUS_PREFIX = @"sb://";
        private const string _AZURE_BUS_SUFFIX = @".servicebus.windows.net";


        public string TemporaryQueue { get; set; }
        public string NameSpace { get; set; }

        string _ConnectionStringToServer => $@"{_AZURE_BUS_PREFIX}{NameSpace}{_AZURE_BUS_SUFFIX}";
        string _ConnectionStringToQueue => $@"{_ConnectionStringToServer}/{TemporaryQueue}";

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
