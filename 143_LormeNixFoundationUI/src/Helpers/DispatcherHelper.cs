using System.Windows;
using System.Windows.Threading;

namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    /// Queues delegates on the UI thread's dispatcher at background priority for processing.
    /// </summary>
    public static class DispatcherHelper
    {
        // On invoking a supplied method with an argument
        public static void RunMethodAsync<T>(MethodAsyncWithArgumentDelegate<T> methodAsyncDelegate, T arg)
        {
            if (Application.Current != null)
            {
                // Background priority runs the delegate only after pending input and rendering
                // work, so the caller returns before it executes.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, methodAsyncDelegate, arg);
            }
        }

        // On invoking a supplied method without an argument
        public static void RunMethodAsync(MethodAsyncDelegate methodAsyncDelegate)
        {
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, methodAsyncDelegate);
            }
        }
    }
}
