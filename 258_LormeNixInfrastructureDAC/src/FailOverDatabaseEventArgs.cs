using System;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// This event is raised if there is a database failure.
    /// </summary>
    public class FailOverDatabaseEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// The exception that triggered the database failover event.
        /// </summary>
        public Exception Exception { get { return _exception; } }

        /// <summary>
        /// Indicates if the event handler would like to failover to the fail over database.
        /// </summary>
        public bool ShouldFailOver
        { 
            get
            {
                // False unless a handler opts in to failing over.
                return _shouldFailOver;
            }
            set
            {
                _shouldFailOver = value;
            }
        }
        #endregion

        #region ~ctors

        /// <summary>
        /// Exception is required; ShouldFailOver starts false until a handler sets it.
        /// </summary>
        internal FailOverDatabaseEventArgs(Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));

            _exception = exception;
        }

        #endregion

        #region Private Members

        private readonly Exception _exception;
        private bool _shouldFailOver;

        #endregion
    }
}
