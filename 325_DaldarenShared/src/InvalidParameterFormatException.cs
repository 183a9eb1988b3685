/*
 * Exception that keeps the parameter string which failed to parse, along with the usual optional
 * message and inner exception.
 */
using System;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared
{
    public sealed class InvalidParameterFormatException : Exception
    {
        private string paramString = null;

        public string ParamString
        {
            get { return paramString; }
        }

        /// <summary>
        /// The message and inner exception go to the base Exception; ParamString exposes the source
        /// string unchanged.
        /// </summary>
        public InvalidParameterFormatException(string sourceParamString, string message = null, Exception innerException = null) : base(message, innerException)
        {
            paramString = sourceParamString;
        }
    }
}
