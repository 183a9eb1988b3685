/*
 * Caches one value per context key and reloads it only when it is older than a refresh interval,
 * which is 30 minutes unless another is given. A reader-writer lock guards both dictionaries, so
 * Current and NeedsRefresh can read concurrently while Refresh recomputes.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace LormeNix.Management.Integration.JobCreation {
    public class TimeGatedRefreshWithContext<C, T>
    {
        private ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
        private TimeSpan _timeBeforeRefresh = new TimeSpan(0, 30, 0);
        private Dictionary<C, DateTime> _lastRefresh = new Dictionary<C, DateTime> ( );
        private Dictionary<C, T> _current = new Dictionary<C, T> ( );

        public TimeGatedRefreshWithContext()
        {
        }

        public TimeGatedRefreshWithContext(TimeSpan timeBetweenRefreshes)
        {
            _timeBeforeRefresh = timeBetweenRefreshes;
        }

        public bool NeedsRefresh(C context)
        {
            _lock.EnterReadLock();
            try
            {
                return HasExpired(context);
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

	    private DateTime LastRefresh(C context)
	    {
			DateTime val;

			// An unseen context reports DateTime.MinValue, so it always counts as expired and its
			// first Refresh loads it.
			if(!_lastRefresh.TryGetValue(context, out val))
				return DateTime.MinValue;

		    return val;
	    }

        private bool HasExpired(C context)
        {
	        DateTime lastReload = LastRefresh(context);

            // With the 30 minute default, a value loaded 31 minutes ago is expired and one loaded
            // 29 minutes ago is not.
            return (DateTime.Now - lastReload) > _timeBeforeRefresh;
        }

        public T Current(C context)
        {
            _lock.EnterReadLock();
            try
            {
				T val;
				if(_current.TryGetValue(context, out val))
					return val;

				// Returns default(T) when the context has never been refreshed.
				return default(T);
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        public T Refresh(C context, Func<T> refresh, bool forceRefresh = false)
        {
            // Only one thread can hold the upgradeable lock at a time, so concurrent Refresh calls
            // run one after another, and a second caller finds the fresh timestamp and skips
            // reloading.
            _lock.EnterUpgradeableReadLock();
            try
            {
                if (HasExpired(context) || forceRefresh)
                {
                    _lock.EnterWriteLock();
                    try
                    {
						// refresh runs under the write lock and blocks readers meanwhile; if it
						// throws, neither dictionary is updated and the exception propagates.
						_current[context] = refresh();
	                    _lastRefresh[context] = DateTime.Now;
                    }
                    finally
                    {
                        _lock.ExitWriteLock();
                    }
                }
                return _current[context];
            }
            finally
            {
                _lock.ExitUpgradeableReadLock();
            }
        }
    }
}
