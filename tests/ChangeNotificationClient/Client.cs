using System;
using System.Threading;
using LormeNix.Infrastructure.ChangedNotificationComponent;

namespace Suite.Tests
{
    public class Client : MarshalByRefObject
    {
        private Guid _received, _viewed;
        private readonly ManualResetEvent _changed = new ManualResetEvent(false), _view = new ManualResetEvent(false);

        public void Subscribe()
        {
            // Mono's WCF finds the endpoint's contract among the assemblies loaded in the domain.
            System.Reflection.Assembly.Load(typeof(LormeNix.Infrastructure.NotifyChangeService.IInterProcessHubService).Assembly.FullName);
            ChangeNotifier.ObjectChanged += id => { _received = id; _changed.Set(); };
            ChangeNotifier.ObjectView += (id, processId) => { _viewed = id; _view.Set(); };
            ChangeNotifier.Instance.PermissionPrincipal = Thread.CurrentPrincipal;
        }

        public bool Notify(Guid id) => ChangeNotifier.NotifyObjectChangedDelegate(id);

        public bool NotifyView(Guid id, int processId) => ChangeNotifier.Instance.NotifyObjectView(id, processId);

        public Guid WaitForChange(int milliseconds) => _changed.WaitOne(milliseconds) ? _received : Guid.Empty;

        public Guid WaitForView(int milliseconds) => _view.WaitOne(milliseconds) ? _viewed : Guid.Empty;

        public void Leave()
        {
            object connector = typeof(ChangeNotifier).Assembly
                .GetType("LormeNix.Infrastructure.ChangedNotificationComponent.ServiceConnector")
                .GetProperty("Instance").GetValue(null);
            connector.GetType().GetMethod("UnregisterAsClient").Invoke(connector, null);
        }
    }
}
