using System.Windows.Threading;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// While it lives, exceptions raised on the current thread's dispatcher are not caught by the
    /// dispatcher's handlers, so they reach the code that started the work.
    /// </summary>
    public class DispatcherExceptionFilter : BaseDisposable
    {
        private readonly Dispatcher _dispatcher;

        public DispatcherExceptionFilter()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
            _dispatcher.UnhandledExceptionFilter += OnUnhandledExceptionFilter;
        }

        private static void OnUnhandledExceptionFilter(object sender, DispatcherUnhandledExceptionFilterEventArgs e)
        {
            e.RequestCatch = false;
        }

        protected override void DisposeOfManagedResources()
        {
            _dispatcher.UnhandledExceptionFilter -= OnUnhandledExceptionFilter;
        }
    }
}
