/*
 * Sender<T> connects to a WCF service of contract T over a named pipe. It builds one channel
 * factory on first use and keeps it, using an unsecured binding with streamed transfer. Each time
 * ServiceInterface is read, it opens a new channel from that factory unless the cached channel is
 * still Opened. Dispose(true) releases both the factory and the channel.
 */
using System;
using System.ServiceModel;
using CSUtil.Logging;

namespace BCGenericAPI {
    internal class Sender<T> : IDisposable where T : class {
        private string _pipeName;
        private bool isDisposed;
        private ICommunicationObject _remoteInterface;
        private ChannelFactory<T> _factory;

        public Sender(string pipeName) {
            _pipeName = pipeName;
        }

        ~Sender() {
            Dispose(false);
        }

        public T ServiceInterface {
            get {
                // A channel that is Created, Closed or Faulted is replaced rather than reused, so
                // callers always receive an opened channel.
                if (_remoteInterface == null || _remoteInterface.State != CommunicationState.Opened) {
                    _remoteInterface = GetFactory().CreateChannel() as ICommunicationObject;
                    _remoteInterface.Open();
                }
                return _remoteInterface as T;
            }
        }

        private ChannelFactory<T> GetFactory() {
            if (_factory == null) {
                EndpointAddress address = new EndpointAddress(_pipeName);
                NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
                // Streamed transfer lets Stream parameters and results pass without being buffered
                // whole; oversized messages are still capped at 100,485,760 bytes.
                binding.TransferMode = TransferMode.Streamed;
                binding.SendTimeout = TimeSpan.FromHours(24d);
                binding.MaxReceivedMessageSize = 100485760L;
                _factory = new ChannelFactory<T>(binding, address);
            }
            return _factory;
        }

        public bool IsDisposed {
            get {
                return isDisposed;
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
            isDisposed = true;
        }

        protected virtual void Dispose(bool disposing) {
            Logger.Log("BCGenericAPI - free native resources if there are any", LoggingLevel.Information);
            // The factory and channel are managed: the finalizer must not close them (a faulted one throws).
            if (!disposing) {
                return;
            }
            if (_factory != null) {
                ((IDisposable)_factory).Dispose();
                // Nulling the fields makes a repeated Dispose skip both releases.
                _factory = null;
            }
            if (_remoteInterface is IDisposable) {
                (_remoteInterface as IDisposable).Dispose();
            }
            _remoteInterface = null;
        }
    }
}
