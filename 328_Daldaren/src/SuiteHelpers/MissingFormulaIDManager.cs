using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Daldaren.SuiteHelpers
{
    /// <summary>
    /// This helper class is a singleton object that caches missing formula guids in a hash.
    /// then the globalDesignOptions class only checks the DB if the formula guid
    /// is not in the hash. This avoids rechecking the DB multiple times for are never found.
    /// It stores the hash in a static collection instead of the globalDesignOptions class
    /// so this class is serializable.
    /// </summary>
    public static class MissingFormulaIDManager
    {
        /// <summary>
        /// The timer is created stopped and only starts when the first new id is added.
        /// </summary>
        static HashSet<Guid> _formulaIds;
        private static Timer _aTimer;
        private static int _keepCheckingCollectionInMinutes = 5;

        static MissingFormulaIDManager()
        {
            if (_aTimer == null)
            {
                _aTimer = new Timer(Clear, null, Timeout.Infinite, Timeout.Infinite);
            }
            if (_formulaIds == null)
            {
                _formulaIds = new HashSet<Guid>();
            }
        }

        public static bool Contains(Guid formulaId)
        {
            lock (_formulaIds)
            {
                return _formulaIds.Contains(formulaId);
            }
        }

        public static void Add(Guid formulaId)
        {
            lock (_formulaIds)
            {
                if (!_formulaIds.Contains(formulaId))
                {
                    _formulaIds.Add(formulaId);

                    // Restart the clear timer
                    _aTimer.Change(60000 * _keepCheckingCollectionInMinutes, 60000 * _keepCheckingCollectionInMinutes);
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The lock keeps it from racing Contains and Add, and
        /// stopping the timer prevents repeat clears while the set stays empty.
        /// </summary>
        private static void Clear(object state)
        {
            lock (_formulaIds)
            {
                _formulaIds.Clear();
                // kill the timer
                _aTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }
    }
}
