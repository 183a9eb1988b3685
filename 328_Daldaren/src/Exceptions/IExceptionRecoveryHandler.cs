using System;

namespace Daldaren.Exceptions
{
    public interface IExceptionRecoveryHandler
    {
        /// <summary>
        /// Called only when IsMyException returned true for the same exception, per the contract
        /// below.
        /// </summary>
        ExceptionRecoveryResult GetRecoveryResult(Exception exception, bool isTerminating);

        /// <summary>
        ///   Checks if the exception instance is of a specific type of exception.
        /// </summary>
        /// <param name="exception"> Exception being checked </param>
        /// <param name="isTerminating"> False for ThreadException events & ToolStripItem events and I guess True
        /// for Application Dispatcher events & Applicaton Thread Exceptions events </param>
        /// <returns> True if you want to use GetRecoveryResult to check details of the exception </returns>
        bool IsMyException(Exception exception, bool isTerminating);
    }
}
