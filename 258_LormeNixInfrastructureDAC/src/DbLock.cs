using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// Used for pass the Lock mode names in a DB lock call from client code
    /// </summary>
    public enum DbLockMode
    {
        /// <summary>
        /// Lock modes requested from client code, passed as the numbers shown.
        /// </summary>
        Shared                      = 0,
        Update                      = 1,
        IntentShared                = 2,
        IntentExclusive             = 3,
        Exclusive                   = 4
    }

#if DBLOCKRESULT_SECOND_COPY // a second copy of DbLockResult; the one in DbLockResult.cs is built
    /// <summary>
    /// Database lock result values, describes the outcome of aquiring a DB lock
    /// </summary>
    public enum DbLockResult
    {
        /// <summary>
        /// Zero and positive values mean the lock was acquired. Negative values mean it was not.
        /// </summary>
        ImmediateSuccess                =   0,
        EventualSuccess                 =   1,
        TimedOut                        =  -1,
        Canceled                        =  -2,
        Deadlocked                      =  -3,
        /// <summary>
        /// Reported when the lock request's arguments are rejected.
        /// </summary>
        ParameterViolation              =  -999
    }
#endif
}
