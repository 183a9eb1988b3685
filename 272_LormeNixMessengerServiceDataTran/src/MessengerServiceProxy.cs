/*
 * Client proxy for the messenger contract over net.tcp. Create builds a binding plus listen and
 * via addresses, and adds certificate transport security when a certificate is passed or found by
 * subject; the path-checked overload funnels into it. Disposing aborts a faulted channel instead
 * of closing it.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Xml;

namespace LormeNix.MessengerService.DataTransferObjects
{
    public sealed class MessengerServiceProxy : ClientBase<IMessengerWS>, IMessengerWS, IDisposable
    {
        private MessengerServiceProxy(Binding binding, EndpointAddress address) : base(binding, address)
        {
        }

        /// <summary>
        /// Port written into the logical endpoint address by Create; the port argument only sets
        /// where the connection is physically made.
        /// </summary>
        public static int DefaultListenPort { get; } = 8732;

        public MessengerServiceProxy(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        public static MessengerServiceProxy Create(string hostName, int port, string certSubject = null,
            X509Certificate2 certificate = null, string dnsClaim = null)
        {
            // A certificate passed in takes precedence, and the store is searched only when none
            // is given but a subject is.
            if (certificate == null && certSubject != null)
            {
                using (var certStore = new X509Store(StoreName.My, StoreLocation.LocalMachine))
                {
                    certStore.Open(OpenFlags.ReadOnly);
                    // Keeps certificates valid at this moment, then exact subject distinguished
                    // name matches; the first match wins, and false skips chain validation.
                    var foundCerts = certStore.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, false)
                        .Find(X509FindType.FindBySubjectDistinguishedName, certSubject, false);
                    certificate = foundCerts.Count > 0 ? foundCerts[0] : null;
                }

                // A subject with no match fails here instead of falling back to an unsecured
                // connection.
                if (certificate == null)
                    throw new InvalidOperationException("Unable to find specified certificate subject '" + certSubject +
                                                        "'");
            }

            const string TCP_URI = "net.tcp://{0}:{1}/LormeNix.Integration.MessengerService.WS";
            var timeout = new TimeSpan(0, 10, 0);

            // Ten-minute timeouts and 100,000,000-byte limits allow large XML payloads; security
            // starts off and is raised below only when a certificate exists.
            var binding = new NetTcpBinding
            {
                SendTimeout = timeout,
                ReceiveTimeout = timeout,
                MaxBufferPoolSize = 100000000,
                MaxBufferSize = 100000000,
                MaxReceivedMessageSize = 100000000,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max,
                Security = {Mode = SecurityMode.None}
            };
            var listenUri = new Uri(string.Format(TCP_URI, hostName, DefaultListenPort));
            // The expected service DNS identity defaults to the host name when no claim is given.
            var identity = EndpointIdentity.CreateDnsIdentity(dnsClaim ?? hostName);
            var endPointAddress = new EndpointAddress(listenUri, identity);

            var clientProxy = new MessengerServiceProxy(binding, endPointAddress);

            // This changes the binding object the proxy already holds, before any channel is
            // opened.
            if (certificate != null)
            {
                binding.Security.Mode = SecurityMode.Transport;
                binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Certificate;
                clientProxy.ClientCredentials.ClientCertificate.Certificate = certificate;
            }

            var viaUri = new Uri(string.Format(TCP_URI, hostName, port));
            // Traffic goes to the via URI while messages stay addressed to the listen URI.
            clientProxy.ChannelFactory.Endpoint.EndpointBehaviors.Add(new ClientViaBehavior(viaUri));
            return clientProxy;
        }

        /// <summary>
        /// The form that names the service path: the messenger service listens only at
        /// LormeNix.Integration.MessengerService.WS, so any other path is refused; the certificate is
        /// looked up by its subject as in the form above.
        /// </summary>
        public static MessengerServiceProxy Create(string hostName, int port, string servicePath, string certSubject)
        {
            // Ordinal, case-sensitive comparison, so a null or differently cased path is rejected.
            if (!string.Equals(servicePath, "LormeNix.Integration.MessengerService.WS", StringComparison.Ordinal))
                throw new ArgumentException("The messenger service is not reached at '" + servicePath + "'", nameof(servicePath));

            // The cast binds this call to the five-parameter overload; without it, the call would
            // bind to this overload and recurse.
            return Create(hostName, port, certSubject, (X509Certificate2)null);
        }

        public Response Send(Message message)
        {
            return Channel.Send(message);
        }

        void IDisposable.Dispose()
        {
            // Closing a faulted channel throws, so it is aborted; this explicit Dispose runs
            // through using or an IDisposable cast.
            if (State == CommunicationState.Faulted)
            {
                Abort();
            }
            else
            {
                Close();
            }
        }
    }
}
