using System;

namespace Daldaren.SuiteHelpers
{
    /// <summary>
    /// Logging on to the suite's system failed; the inner exception tells why.
    /// </summary>
    [Serializable]
    public class LoginFailedException : Exception
    {
        public LoginFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The user cancelled logging on to the suite's system.
    /// </summary>
    [Serializable]
    public class LoginCancelledException : Exception
    {
        public LoginCancelledException()
            : base("The logon was cancelled.")
        {
        }
    }
}
