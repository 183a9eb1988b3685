/*
 * Queues a delegate, with or without one argument, on the calling thread's dispatcher at
 * application-idle priority. The call returns at once, and the delegate runs after pending
 * higher-priority work.
 */
using System;
using System.Windows.Threading;

namespace LormeNix.Foundation.Utilities.Threading
{
    public class DispatcherHelper
    {
        public static void StartInvokeOnCurrentDispatcher(Delegate functionToInvoke)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, functionToInvoke);
        }

        public static void StartInvokeOnCurrentDispatcher(Delegate functionToInvoke, object parameter)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, functionToInvoke, parameter);
        }
    }
}
