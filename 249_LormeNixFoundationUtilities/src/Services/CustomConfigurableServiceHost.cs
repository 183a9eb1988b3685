using System;
using System.IO;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Configuration;

namespace LormeNix.Foundation.Utilities.Services
{
    /// <summary>
    /// Provides a custom ConfigurableServiceHost that supports applying configuration from an XML string
    /// </summary>
    internal class CustomConfigurableServiceHost : ServiceHost, IDisposable
    {
        private static object _lockObject = new object();
        private bool _disposed;

        /// <summary>
        /// Indicates the instance of the service being hosted is in the process of being created
        ///  Used to avoid race conditions (only 1 service instance of the service type at a time)
        /// </summary>
        public static object LockObject
        {
            get { return _lockObject; }
        }
        
        /// <summary>
        /// If an XML string is specified, it will be used to create a temporary app.config file. This app.config will be used to apply the service configuration.
        ///  If no xml string is specified, the default service host will search for configurations specified in a config file or code as normal.
        /// </summary>
        public static string XmlConfig { get; set; }

        /// <summary>
        /// Creates an instance of this custom service host using the specified service Type
        /// </summary>
        /// <param name="serviceType"></param>
        /// <param name="baseAddresses"></param>
        public CustomConfigurableServiceHost(Type serviceType, params Uri[] baseAddresses) : base(serviceType, baseAddresses) { }

        /// <summary>
        /// Creates an instance of this custom service host using the specified service instance
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="baseAddresses"></param>
        public CustomConfigurableServiceHost(object instance, params Uri[] baseAddresses) : base(instance, baseAddresses) { }

        /// <summary>
        /// Performs the default ApplyConfiguration operation, except this should allow the service to find
        ///  the configuration section for the service when using an XML string specified in <see cref="XmlConfig"/>
        /// </summary>
        protected override void ApplyConfiguration()
        {
            // The static value is read once here; ServiceHost calls ApplyConfiguration from its
            // constructor, so the factory sets it under the lock just before construction.
            string configString = XmlConfig;
            // Only null falls back to the normal config file; an empty string still goes through
            // the temporary file path.
            if (configString == null)
            {
                base.ApplyConfiguration();
                return;
            }
            // The supplied text is the body of a configuration file, such as a system.serviceModel
            // section, so it is wrapped in the root element here.
            string xmlConfig = "<configuration>" + configString + "</configuration>";
            string tempFile = Path.GetTempFileName();
            try
            {
                File.WriteAllText(tempFile, xmlConfig);
                // Mapping the temp file as the exe config lets ServiceModelSectionGroup read the
                // section exactly as it would from app.config.
                var fileMap = new ExeConfigurationFileMap { ExeConfigFilename = tempFile };
                var config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
                var serviceSection = ServiceModelSectionGroup.GetSectionGroup(config);
                var serviceModelElements = serviceSection.Services;
                ServiceElement myServiceElement = null;
                // Matches on the service's configuration name; if no service element matches,
                // nothing is loaded and no error is raised.
                foreach (ServiceElement serviceElement in serviceModelElements.Services)
                {
                    if (serviceElement.Name == Description.ConfigurationName)
                    {
                        myServiceElement = serviceElement;
                        break;
                    }
                }
                if (myServiceElement != null) { LoadConfigurationSection(myServiceElement); }
            }
            finally
            {
                // Runs after the section has been loaded or the load has failed, so the temp file
                // never outlives the call.
                File.Delete(tempFile);
            }
        }

        /// <summary>
        /// Disposes of the object and ignores any exceptions that may occur (when closing the service)
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Close can throw on a faulted channel or a timeout; those are swallowed after Abort,
        /// while any other exception is rethrown after Abort.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) { return; }
            // Set before Close so that a second Dispose, even after a throw, never closes or
            // aborts again.
            _disposed = true;
            try { Close(); }
            catch (CommunicationObjectFaultedException)
            {
                Abort();
            }
            catch (TimeoutException)
            {
                Abort();
            }
            catch
            {
                Abort();
                throw;
            }
        }
    }
}
