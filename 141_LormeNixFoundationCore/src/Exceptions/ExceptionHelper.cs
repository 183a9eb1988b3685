using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Foundation.Core.Logging;

namespace LormeNix.Foundation.Core.Exceptions
{
    /// <summary>
    /// Turns raw SqlException numbers into specific exception types and logs every exception it
    /// processes.
    /// </summary>
    public sealed class ExceptionHelper
    {
        private static readonly ExceptionHelper _instance = new ExceptionHelper();
        private readonly SuiteLogger _logger = SuiteLogger.Instance;

        /// <summary>
        /// Exception Helper always be  a singleton
        /// </summary>
        private ExceptionHelper() { }

        /// <summary>
        /// Gets the instance of ExceptionHelper.
        /// </summary>
        /// <value>The instance.</value>
        public static ExceptionHelper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Gets a value indicating whether we currently are within an exception context.
        /// </summary>
        /// <value><c>true</c> if we are within an exception; otherwise, <c>false</c>.</value>
        public static bool InException
        {
            // True while an exception is being dispatched on this thread, so a finally block or
            // Dispose can tell whether it runs because of a throw.
            get
            {
                try
                {
                    return Marshal.GetExceptionPointers() != IntPtr.Zero || Marshal.GetExceptionCode() != 0;
                }
                catch (Exception e) when (e is NotImplementedException || e is PlatformNotSupportedException)
                {
                    // Mono has neither call: no exception is seen in flight there, as on the
                    // framework outside one.
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the exception description.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>the exception description</returns>
        public static string GetExceptionDescription(Exception exception)
        {
            var stringBuilder = new StringBuilder();
            // A 136-character dash rule separates entries when several descriptions are written to
            // the same log.
            stringBuilder.AppendLine(new string('-', 136));
            stringBuilder.AppendLine();
            stringBuilder.AppendLine(exception.ToString());
            return stringBuilder.ToString();
        }

        /// <summary>
        ///     Processes the exception
        /// </summary>
        /// <param name="exception">The exception to process</param>
        public void ProcessException(Exception exception)
        {
            // Logging runs only when nothing was thrown here: a recognised database error is
            // rethrown as a specific type and is not logged at this point.
            ProcessSpecialExceptions(exception);
            _logger.WriteError(exception.ToString());
        }

        public Exception PreserveStackTrace(Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException("exception");

            // Calls the non-public runtime method so that a later rethrow keeps the original stack
            // trace. If the runtime lacks this method, the lookup returns null and Invoke throws
            // NullReferenceException.
            MethodInfo preserveStackTrace = exception.GetType().GetMethod("InternalPreserveStackTrace", BindingFlags.Instance | BindingFlags.NonPublic);
            preserveStackTrace.Invoke(exception, null);
            return exception;
        }

        /// <summary>
        ///     Parses for multiple occurrences of important information buried in the exception.
        ///     For instance, if we have a known database exception, we can throw a specific type of
        ///     database exception to tell the UI a specific rule has been broken.
        /// </summary>
        /// <param name="exception">The exception</param>
        private void ProcessSpecialExceptions(Exception exception)
        {
            var sqlException = exception as SqlException;

            if (sqlException != null)
            {
                int exceptionId = sqlException.Number;

                // Errors 4060 to 4064: the database named at login could not be opened.
                if (exceptionId >= 4060 && exceptionId <= 4064)
                {
                    throw new DatabaseOpenException(sqlException);
                }

                // Errors 18450 to 18461: the login was rejected.
                if (exceptionId >= 18450 && exceptionId <= 18461)
                {
                    throw new DatabaseLoginException(sqlException);
                }

                // Specific login and connection failures outside the range above, reported as
                // connection problems.
                switch (exceptionId)
                {
                    case 18462:
                    case 18483:
                    case 18485:
                        throw new DatabaseConnectionException(sqlException);
                }

                // Duplicate key on a primary key or unique constraint insert.
                if (exceptionId == 2627)
                {
                    throw new DatabasePrimaryKeyConstraintException(sqlException);
                }

                // Reference (foreign key) constraint conflict.
                if (exceptionId == 547)
                {
                    throw new DatabaseForeignKeyConstraintException(sqlException);
                }

                // Lock and deadlock errors, including 1205, the deadlock victim error.
                if (exceptionId >= 1201 && exceptionId <= 1223)
                {
                    throw new DatabaseDeadlockException(sqlException);
                }

                if (exceptionId == 2502)
                {
                    throw new DatabaseTransactionException(sqlException);
                }

                // Errors 2520 to 2525: an object or database could not be found.
                if (exceptionId >= 2520 && exceptionId <= 2525)
                {
                    throw new DatabaseNotFoundException(sqlException);
                }

                // Attempt to insert NULL into a column that does not allow nulls.
                if (exceptionId == 515)
                {
                    throw new DatabaseNullConstraintException(sqlException);
                }

                // Conversion failure between data types.
                if (exceptionId == 245)
                {
                    throw new DatabaseConversionException(sqlException);
                }

                // Arithmetic overflow while converting a value.
                if (exceptionId == 8115)
                {
                    throw new DatabaseOverflowException(sqlException);
                }

                // Error 50000 is what RAISERROR or THROW report for a custom message, so the
                // message text is parsed as a localizable "key|params" string.
                if (exceptionId == 50000)
                {
                    throw new ApplicationDatabaseException(sqlException.Message,sqlException);
                }
            }

            // Raised when an update or delete affected no rows, which usually means the row was
            // changed or deleted by someone else.
            if (exception is DBConcurrencyException)
            {
                throw new DatabaseRecordNotExistException(exception);
            }
        }
    }
}
