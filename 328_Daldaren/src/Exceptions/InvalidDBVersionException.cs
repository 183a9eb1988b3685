namespace Daldaren.Exceptions
{
    using System;

    /// <summary>
    /// InvalidDBVersionException indicates the DLL or EXE is running data with an invalid database version number.
    /// </summary>
    public class InvalidDBVersionException : ApplicationException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg">Describes the exception.</param>
        public InvalidDBVersionException(string msg)
            : base(msg)
        {
        }
    }
}
