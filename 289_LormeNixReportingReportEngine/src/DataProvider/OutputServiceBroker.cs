using LormeNix.Reporting.ReportEngine.Resources;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// Provides registration methods and enables storage of utility interface objects like Forms creators and component objects that support event routing between the final output and the site it resides on.
    /// </summary>
    public static class OutputServiceBroker
    {
        #region Operations
        /// <summary>
        /// Allows client to register any ReportingServiceBase derived interface.
        /// A service registered again under the same type replaces the previous one.
        /// </summary>
        /// <param name="serviceProvider">Report Service Interface that is registered with the OutputServiceBroker</param>
        public static void RegisterService(ReportingServiceBase serviceProvider)
        {
            if (serviceProvider == null) { throw new ArgumentException(EngineResourceHelper.GetResourceString("RDLEngine_OutputServiceBroker_ServiceProviderException")); }
            // Services are keyed by full runtime type name, so a second instance of the same type
            // replaces the first one.
            string ns = serviceProvider.GetType().FullName;
            if (_registeredServices.ContainsKey(ns))
                _registeredServices[ns] = serviceProvider;
            else
                _registeredServices.Add(ns, serviceProvider);
        }

        /// <summary>
        /// Allows the client to unregister a ReportService by service type.  This does not need to be called except in cases where you have a service that needs to be deregistered.
        /// </summary>
        /// <param name="serviceType">Type of service and implements ReportingServiceBase interface</param>
        public static void UnregisterService(Type serviceType)
        {
            if (serviceType == null) { throw new ArgumentException(EngineResourceHelper.GetResourceString("RDLEngine_OutputServiceBroker_ServiceTypeException")); }
            // Removing a type that was never registered is a no-op.
            _registeredServices.Remove(serviceType.FullName);
        }

        /// <summary>
        /// Provides an interface for finding any manner of service interface.  You supply the type.  The broker returns the service registered under that type.
        /// </summary>
        /// <typeparam name="T">Must be a ReportingServiceInterface</typeparam>
        /// <param name="service">Implementation of the service</param>
        /// <returns>True for success; false for failure</returns>
        public static bool TryFindService<T>(out T service) where T : ReportingServiceBase
        {
            // The lookup uses the exact type T: a service registered as a derived type is not
            // found by asking for its base type.
            string ns = typeof(T).FullName;
            if (_registeredServices.ContainsKey(ns))
            {
                // The "as" cast cannot fail, because the key is typeof(T)'s full name.
                service = _registeredServices[ns] as T;
                return true;
            }
            else
            {
                service = null;
                return false;
            }
        }
        #endregion

        #region Private Data
        /// <summary>
        /// A static, process-wide registry with no locking, so concurrent registration needs
        /// outside synchronization.
        /// </summary>
        private static Dictionary<string, ReportingServiceBase> _registeredServices = new Dictionary<string, ReportingServiceBase>();
        #endregion
    }
}
