using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using LormeNix.Foundation.Utilities.Threading;

namespace LormeNix.Infrastructure.Entity
{
    /// <summary>
    /// Base for change notification. Handlers are split into two lists so that callers can later
    /// treat persistable subscribers apart from the rest. Both fields are NonSerialized, so neither
    /// list survives serialization on its own.
    /// </summary>
    [Serializable]
    public abstract class Notifiable : INotifyPropertyChanged
    {
        #region Private Fields

        [NonSerialized]
        private PropertyChangedEventHandler _nonSerializableHandlers;
        [NonSerialized]
        private PropertyChangedEventHandler _serializableHandlers;
        [NonSerialized]
        private bool _hasQueuedHandlers;
        #endregion Private Fields

        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                if (value != null)
                {
                    _hasQueuedHandlers = true;
                    // Counted as serializable are public methods that are static or declared on a
                    // serializable type. Any other handler, including lambdas on
                    // compiler-generated closures, goes to the non-serializable list.
                    if (value.Method.IsPublic &&
                        (value.Method.DeclaringType.IsSerializable || value.Method.IsStatic))
                    {
                        // Subscription is queued through the dispatcher rather than applied
                        // inline; raising reads the lists on the dispatcher as well, so a handler
                        // queued before a change is attached when that change is delivered.
                        SmartDispatcher.BeginInvoke(() => this._serializableHandlers += value);
                    }
                    else
                    {
                        SmartDispatcher.BeginInvoke(() => this._nonSerializableHandlers += value);
                    }
                }
            }
            remove
            {
                if (value != null)
                {
                    if (value.Method.IsPublic &&
                        (value.Method.DeclaringType.IsSerializable || value.Method.IsStatic))
                    {
                        SmartDispatcher.BeginInvoke(() => this._serializableHandlers -= value);
                    }
                    else
                    {
                        SmartDispatcher.BeginInvoke(() => this._nonSerializableHandlers -= value);
                    }
                }
            }
        }
        #endregion Public Events

        #region Protected Properties

        protected PropertyChangedEventHandler NonSerializableHandlers
        {
            get { return _nonSerializableHandlers; }
            set { _nonSerializableHandlers = value; }
        }
        protected PropertyChangedEventHandler SerializableHandlers
        {
            get { return _serializableHandlers; }
            set { _serializableHandlers = value; }
        }
        #endregion Protected Properties

        #region Protected Methods

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            OnPropertyChangedWithNoChangeType(propertyName);
        }

        /// <summary>
        /// Each list is copied to a local before the null check, so a concurrent unsubscribe cannot
        /// null it between the check and the call. The lists are read and invoked on the
        /// dispatcher, after any subscriptions queued before them.
        /// </summary>
        protected void OnPropertyChangedWithNoChangeType([CallerMemberName]string propertyName = "")
        {
            // Nothing is dispatched while no handler was ever added.
            if (!_hasQueuedHandlers && _nonSerializableHandlers == null && _serializableHandlers == null)
            {
                return;
            }
            SmartDispatcher.BeginInvoke(() =>
            {
                var nonSerializableHandlers = _nonSerializableHandlers;
                if (nonSerializableHandlers != null)
                {
                    nonSerializableHandlers(this, new PropertyChangedEventArgs(propertyName));
                }
            });
            SmartDispatcher.BeginInvoke(() =>
            {
                var serializableHandlers = _serializableHandlers;
                if (serializableHandlers != null)
                {
                    serializableHandlers(this, new PropertyChangedEventArgs(propertyName));
                }
            });
        }
        #endregion Protected Methods
    }
}
