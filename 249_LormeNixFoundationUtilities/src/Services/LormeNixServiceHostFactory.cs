using System;
using System.ServiceModel;

namespace LormeNix.Foundation.Utilities.Services
{
    /// <summary>
    /// A factory to create ServiceHost objects that either create the service type with a specified base address or create a service instance from a specified function.
    /// </summary>
    public static class LormeNixServiceHostFactory
    {
        /// <summary>
        /// Creates the ServiceHost
        /// </summary>
        /// <param name="xmlConfig">An xml string that contains the service configuration to be used for the service host. If specified, this will be used as the sect</param>
        /// <param name="getInstance">A func that will return the service instance. If not specified, the service will instantiate a default service instance</param>
        /// <param name="baseAddresses">If the <paramref name="getInstance"/> is not specified, the base address(es) to be passed to the service host</param>
        /// <typeparam name="T">The interface of the service that is to be hosted</typeparam>
        /// <returns>Returns the ServiceHost</returns>
        public static ServiceHost Create<T>(string xmlConfig, Func<T> getInstance, params Uri[] baseAddresses)
        {
            ServiceHost host;
            // XmlConfig is static and shared, so setting it and constructing the host must happen
            // together under the lock; otherwise a concurrent call could swap the config before
            // ApplyConfiguration reads it.
            lock (CustomConfigurableServiceHost.LockObject)
            {
                CustomConfigurableServiceHost.XmlConfig = xmlConfig;
                // getInstance runs inside the lock, so a slow factory delays every other host
                // creation.
                host = getInstance == null ? new CustomConfigurableServiceHost(typeof(T), baseAddresses) : new CustomConfigurableServiceHost(getInstance(), baseAddresses);
            }
            return host;
        }

        /// <summary>
        /// Creates the ServiceHost
        /// </summary>
        /// <param name="xmlConfig">An xml string that contains the service configuration to be used for the service host. If specified, this will be used as the sect</param>
        /// <param name="baseAddresses">The base address(es) to be passed to the service host</param>
        /// <typeparam name="T">The interface of the service that is to be hosted</typeparam>
        /// <returns>Returns the ServiceHost</returns>
        public static ServiceHost Create<T>(string xmlConfig, params Uri[] baseAddresses)
        {
            // Passes a null getInstance, so the host is built from typeof(T).
            return Create<T>(xmlConfig, null, baseAddresses);
        }

        /// <summary>
        /// Creates the ServiceHost
        /// </summary>
        /// <param name="getInstance">A func that will return the service instance. If not specified, the service will instantiate a default service instance</param>
        /// <param name="baseAddresses">If the <paramref name="getInstance"/> is not specified, the base address(es) to be passed to the service host</param>
        /// <typeparam name="T">The interface of the service that is to be hosted</typeparam>
        /// <returns>Returns the ServiceHost</returns>
        public static ServiceHost Create<T>(Func<T> getInstance, params Uri[] baseAddresses)
        {
            // Passes a null xmlConfig, so the host reads its settings from the normal config file.
            return Create<T>(null, getInstance, baseAddresses);
        }

        /// <summary>
        /// Creates the ServiceHost
        /// </summary>
        /// <param name="baseAddresses">The base address(es) to be passed to the service host</param>
        /// <typeparam name="T">The interface of the service that is to be hosted</typeparam>
        /// <returns>Returns the ServiceHost</returns>
        public static ServiceHost Create<T>(params Uri[] baseAddresses)
        {
            // Null config and null getInstance: default settings and a host built from typeof(T).
            return Create<T>(null, null, baseAddresses);
        }
    }
}
