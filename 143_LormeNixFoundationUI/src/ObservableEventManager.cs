/*
 * Multiplexes change notifications: for each observed object one shared handler is attached to
 * PropertyChanged or CollectionChanged, and the caller's handlers are kept in a multimap keyed by
 * that object, where the shared handler looks them up and calls them. Property handlers run on the
 * raising thread, while collection handlers are queued through SmartDispatcher.BeginInvoke.
 * RemoveListeners detaches one object and Dispose detaches all; both also drop the stored
 * handlers, and until then the maps hold each observed object.
 */
namespace LormeNix.Foundation.UI
{
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Foundation.Utilities.Threading;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// This class listens to all events of subscribed objects and gives the ability to
    /// register new events after the subscription has been established.
    /// </summary>
    public class ObservableEventManager : IDisposable
    {
        #region Members

        /// <summary>
        /// A key is present exactly while the shared handler is attached to that object; the Add
        /// and Unsubscribe methods keep the two in step.
        /// </summary>
        private readonly MultiMap<INotifyPropertyChanged, PropertyChangedEventHandler> _subscriptions = new MultiMap<INotifyPropertyChanged, PropertyChangedEventHandler>();
        private readonly MultiMap<INotifyCollectionChanged, NotifyCollectionChangedEventHandler> _collectionSubscriptions = new MultiMap<INotifyCollectionChanged, NotifyCollectionChangedEventHandler>();

        #endregion Members

        #region Methods

        public void AddPropertyChangedListener(INotifyPropertyChanged observable, PropertyChangedEventHandler handler)
        {
            if (observable == null) throw new ArgumentNullException("observable");
            if (handler == null) throw new ArgumentNullException("handler");

            // Attach only for an object's first handler; attaching again would run the shared
            // handler twice per event and call every handler twice.
            if (!_subscriptions.ContainsKey(observable))
                observable.PropertyChanged += Observable_PropertyChanged;

            _subscriptions.Add(observable, handler);
        }

        public void AddPropertyChangedListener(INotifyPropertyChanged observable, string propertyName, Action action)
        {
            if (action == null) throw new ArgumentNullException("action");
            // The name check is exact: an event whose PropertyName is null or empty fires the
            // action only if propertyName equals it. The wrapper is not returned, so it goes away
            // only when the whole object is unsubscribed.
            var propertyChanged = new PropertyChangedEventHandler((s, e) =>
                {
                    if (e.PropertyName == propertyName)
                        action();
                });
            AddPropertyChangedListener(observable, propertyChanged);
        }

        public void AddCollectionChangedListener(INotifyCollectionChanged observableCollection, NotifyCollectionChangedEventHandler handler)
        {
            if (observableCollection == null) throw new ArgumentNullException("observableCollection");
            if (handler == null) throw new ArgumentNullException("handler");

            if (!_collectionSubscriptions.ContainsKey(observableCollection))
                observableCollection.CollectionChanged += ObservableCollection_CollectionChanged;

            _collectionSubscriptions.Add(observableCollection, handler);
        }

        /// <summary>
        /// An object implementing both interfaces loses both kinds of listeners in one call.
        /// </summary>
        public void RemoveListeners(object subscribedItem)
        {
            var observablePropertyChanged = subscribedItem as INotifyPropertyChanged;
            if (observablePropertyChanged != null)
                Unsubscribe(observablePropertyChanged);

            var observableCollectionChanged = subscribedItem as INotifyCollectionChanged;
            if (observableCollectionChanged != null)
                Unsubscribe(observableCollectionChanged);
        }

        public void Dispose()
        {
            // Keys are copied with ToArray first because Unsubscribe removes entries from the map
            // being walked.
            if (_subscriptions.Keys.Any())
                foreach (var observable in _subscriptions.Keys.ToArray())
                    Unsubscribe(observable);

            if (_collectionSubscriptions.Keys.Any())
                foreach (var observable in _collectionSubscriptions.Keys.ToArray())
                    Unsubscribe(observable);
        }

        #endregion Methods

        #region Helpers

        private void Observable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var observable = (INotifyPropertyChanged)sender;
            var propertyChangeHandlers = _subscriptions.GetValues(observable);

            if (propertyChangeHandlers.Any())
                CallEventHandlers(observable, e, propertyChangeHandlers);
        }

        private void CallEventHandlers(INotifyPropertyChanged observable, PropertyChangedEventArgs e, IEnumerable<PropertyChangedEventHandler> handlers)
        {
            // ToArray snapshots the handlers before any runs, so the loop walks a fixed list even
            // if a handler changes the subscriptions.
            foreach (var handler in handlers.ToArray())
                handler(observable, e);
        }

        private void ObservableCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var observableCollection = (INotifyCollectionChanged)sender;
            var collectionChangedHandlers = _collectionSubscriptions.GetValues(observableCollection);

            if (collectionChangedHandlers.Any())
                CallEventHandlers(observableCollection, e, collectionChangedHandlers);
        }

        private void CallEventHandlers(INotifyCollectionChanged observable,
            NotifyCollectionChangedEventArgs e, IEnumerable<NotifyCollectionChangedEventHandler> handlers)
        {
            // The snapshot is taken inside the queued delegate, so it reflects the subscriptions
            // when the delegate runs, not when the event was raised.
            SmartDispatcher.BeginInvoke(() =>
            {
                foreach (var handler in handlers.ToArray())
                    handler(observable, e);
            });
        }

        private void Unsubscribe(INotifyPropertyChanged observable)
        {
            // Detaching before dropping the key keeps the rule that a key exists only while the
            // shared handler is attached.
            observable.PropertyChanged -= Observable_PropertyChanged;
            _subscriptions.Remove(observable);
        }

        private void Unsubscribe(INotifyCollectionChanged observable)
        {
            observable.CollectionChanged -= ObservableCollection_CollectionChanged;
            _collectionSubscriptions.Remove(observable);
        }

        #endregion Helpers
    }
}
