/*
 * Raises a CollectionChanged event one subscriber at a time, so handlers owned by WPF objects on
 * another thread run on those objects' dispatchers.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace LormeNix.Foundation.Utilities.Threading
{
  public static class ThreadingHelper
  {
    public static void CollectionChanged(
      object sender,
      NotifyCollectionChangedEventHandler eventHandler,
      NotifyCollectionChangedEventArgs e)
    {
      if (eventHandler == null)
        return;
      foreach (NotifyCollectionChangedEventHandler handler in eventHandler.GetInvocationList())
      {
        DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
        // A handler whose target is a DispatcherObject on another thread runs synchronously
        // through Dispatcher.Invoke at DataBind priority. Static handlers, other targets and
        // same-thread objects go to SmartDispatcher.BeginInvoke.
        if (dispatcherObject != null && !dispatcherObject.CheckAccess())
          dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, sender, (object) e);
        else
          SmartDispatcher.BeginInvoke((Action) (() => handler(sender, e)));
      }
    }
  }
}
