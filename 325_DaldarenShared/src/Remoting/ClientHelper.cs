/*
 * Obtains an IServices object by loading a services factory type through reflection, creating it
 * and invoking a named method on it. The general GetServices overload searches for the factory in
 * a library in the runtime folder and calls its Services method with the static SplashScreenUpdate
 * delegate, so that delegate must be set before the call to receive status updates. The Guid
 * overload reaches the factory only for one fixed Guid and calls ServicesForUpgrade. Further
 * helpers register a TCP or HTTP remoting channel on the first free channel number and then probe
 * a remote object at a built URL.
 */
using Daldaren.Interfaces;
using Daldaren.Reflection;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;

namespace Daldaren.Shared.Remoting
{
    public class ClientHelper
    {
        /// <summary>
        /// Passed unchanged, even when null, as the argument of the factory's Services method.
        /// </summary>
        public static StatusDelegate SplashScreenUpdate;

        public static IServices GetServices(string machineName, string uri, int channelNumber,
                                            bool remoteConnect, RemotingConnectionType connType)
        {
            return AttemptLocalConnect();
        }

        public static IServices GetServices(Guid guid)
        {
            return AttemptDBUpgradeConnect(guid);
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are removed in builds without
        /// DEBUG, and the ref argument then keeps its value.
        /// </summary>
        [Conditional("DEBUG")]
        private static void AlwaysDoRemoteConnect(ref bool test)
        {
            test = true;
        }

        private static IServices AttemptDBUpgradeConnect(Guid guid)
        {
            // Any other Guid skips the lookup and returns null.
            if (guid == new Guid("04C1A6A1-3F3B-4D8B-80C1-4917F83545F5"))
            {
                InstalledComponents components = new InstalledComponents(ReflectionHelper.ServiceManagerComponents);
                Type serviceType = components.FindType("Daldaren.ServicesFactory");
                // Only DirectoryNotFoundException is turned into a null result. Exceptions thrown
                // inside the invoked method arrive wrapped in TargetInvocationException and
                // propagate.
                try
                {
                    if (serviceType != null)
                    {
                        System.Reflection.MethodInfo methodInfo = serviceType.GetMethod("ServicesForUpgrade");
                        if (methodInfo != null)
                        {
                            // CreateInstance needs a public parameterless constructor; the upgrade
                            // method is then called on that instance with the same Guid.
                            object service = Activator.CreateInstance(serviceType);
                            return (IServices)methodInfo.Invoke(service, new object[] { guid});
                        }
                    }
                }
                catch (DirectoryNotFoundException)
                {
                }
            }

            return null;
        }

        private static IServices AttemptLocalConnect()
        {
            string serviceMgrFile = Path.Combine(LormeNix.ConfigurationAPI.Instance.RuntimeFolder,
                                                                      "ServiceManager.dll");
            var type = LormeNix.Foundation.PluginsAPI.TypeSearcher.GetTypeByName(
                "Daldaren.ServicesFactory",
                serviceMgrFile,
                LormeNix.Foundation.PluginsAPI.TypeSearchOptions.None);
            try
            {
                // A missing type or method gives null rather than an exception.
                if (type != null)
                {
                    System.Reflection.MethodInfo methodInfo2 = type.GetMethod("Services");
                    if (methodInfo2 != null)
                    {
                        object ob = Activator.CreateInstance(type);
                        return (IServices)methodInfo2.Invoke(ob, new object[] { SplashScreenUpdate });
                    }
                }
            }
            catch (DirectoryNotFoundException)
            {
            }

            return null;
        }

        private static IServices AttemptTcpChannelConnect(int clientChannelNumber, string serverURL, int serverPort, Type type)
        {
            bool success = false;
            TcpChannel channel = null;

            // Each failed registration raises clientChannelNumber by one and tries again. For
            // example, if 8000 throws SocketException, 8001 is tried next. Other exception types
            // leave the loop by propagating.
            while (!success)
            {
                try
                {
                    channel = new TcpChannel(clientChannelNumber++);

                    bool securityEnabled = false;

                    ChannelServices.RegisterChannel(channel, securityEnabled);
                    success = true;
                }
                catch (SocketException)
                {
                }
            }

            IServices connection = TryConnect("tcp:" + serverURL + serverPort.ToString() + "/" + type.ToString() + ".remote", type);

            // The channel is unregistered only when the probe fails, so after a success it stays
            // registered for the proxy to use.
            if ((connection == null) && (channel != null))
            {
                try
                {
                    // Errors while unregistering are ignored so that the null result still
                    // returns.
                    ChannelServices.UnregisterChannel(channel);
                }
                catch
                {

                }
            }

            return connection;
        }

        private static IServices AttemptHttpChannelConnect(int clientChannelNumber, string serverURL, int serverPort, Type type)
        {
            bool success = false;
            HttpChannel channel = null;

            while (!success)
            {
                try
                {
                    channel = new HttpChannel(clientChannelNumber++);

                    bool securityEnabled = false;

                    ChannelServices.RegisterChannel(channel, securityEnabled);
                    success = true;
                }
                catch (SocketException)
                {
                }
            }

            // Built the same way as the TCP URL, with the "http:" scheme.
            IServices connection = TryConnect("http:" + serverURL + serverPort.ToString() + "/" + type.ToString() + ".remote", type);

            if ((connection == null) && (channel != null))
            {
                try
                {
                    ChannelServices.UnregisterChannel(channel);
                }
                catch
                {

                }
            }

            return connection;
        }

        private static IServices TryConnect(string serverURL, Type type)
        {
            // After this registration, creating the type with new in this application domain also
            // yields a proxy to serverURL.
            RemotingConfiguration.RegisterWellKnownClientType(type, serverURL);
            // GetObject only builds a proxy. The ToString calls below go to the server and are
            // what bring out an unreachable endpoint.
            IServices services = (IServices)Activator.GetObject(type, serverURL);

            try
            {
                services.ToString();
                services.ToString();
            }
            catch (RemotingException)
            {
                services = null;
            }
            catch (WebException)
            {
                services = null;
            }
            catch (DirectoryNotFoundException)
            {
                services = null;
            }
            catch (SocketException)
            {
                services = null;
            }
            catch (Exception e)
            {
                // Unexpected failures are not swallowed: the inner exception is rethrown if there
                // is one, otherwise the caught exception itself.
                services = null;
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }

                throw e;
            }

            return services;
        }
    }
}
