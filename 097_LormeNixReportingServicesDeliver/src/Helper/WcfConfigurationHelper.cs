/*
 * Builds the NetTcp bindings and serializer limits used for the delivery service's WCF channels,
 * with the client and service bindings set to the same values.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace LormeNix.Reporting.Services.DeliveryService.Helper
{
    public static class WcfConfigurationHelper
    {
        /// <summary>
        /// No transport or message security; one minute to open or close, ten minutes to send or
        /// receive, messages up to 100,000,000 bytes, and each reader quota at 20,000,000.
        /// </summary>
        public static NetTcpBinding ConfigureClientNetTcpBinding()
        {
            return new NetTcpBinding(SecurityMode.None)
            {
                OpenTimeout = new TimeSpan(0, 1, 0),
                CloseTimeout = new TimeSpan(0, 1, 0),
                ReceiveTimeout = new TimeSpan(0, 10, 0),
                SendTimeout = new TimeSpan(0, 10, 0),
                MaxBufferPoolSize = 100000000L,
                MaxReceivedMessageSize = 100000000L,
                ReaderQuotas = 
                {
                    MaxArrayLength = 20000000,
                    MaxBytesPerRead = 20000000,
                    MaxDepth = 20000000,
                    MaxNameTableCharCount = 20000000,
                    MaxStringContentLength = 20000000
                }
            };
        }

        /// <summary>
        /// Raises MaxItemsInObjectGraph to 20,000,000 on each operation that has a
        /// DataContractSerializerOperationBehavior; operations without one are left unchanged.
        /// </summary>
        public static void ConfigureDataContractSerializerBehaviour(OperationDescriptionCollection operations)
        {
            foreach (OperationDescription operation in operations)
            {
                if (operation.Behaviors[typeof(DataContractSerializerOperationBehavior)] is DataContractSerializerOperationBehavior dataContractSerializerOperationBehavior)
                {
                    dataContractSerializerOperationBehavior.MaxItemsInObjectGraph = 20000000;
                }
            }
        }

        /// <summary>
        /// Matches ConfigureClientNetTcpBinding value for value, so both ends accept the same
        /// message sizes and timeouts.
        /// </summary>
        public static NetTcpBinding ConfigureServiceNetTcpBinding()
        {
            return new NetTcpBinding(SecurityMode.None)
            {
                CloseTimeout = new TimeSpan(0, 1, 0),
                OpenTimeout = new TimeSpan(0, 1, 0),
                ReceiveTimeout = new TimeSpan(0, 10, 0),
                SendTimeout = new TimeSpan(0, 10, 0),
                MaxBufferPoolSize = 100000000L,
                MaxReceivedMessageSize = 100000000L,
                ReaderQuotas = 
                {
                    MaxDepth = 20000000,
                    MaxStringContentLength = 20000000,
                    MaxArrayLength = 20000000,
                    MaxBytesPerRead = 20000000,
                    MaxNameTableCharCount = 20000000
                }
            };
        }
    }
}
