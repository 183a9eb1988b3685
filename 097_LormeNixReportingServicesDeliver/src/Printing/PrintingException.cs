using LormeNix.Reporting.BusinessEntities.Output;
using System;

namespace LormeNix.Reporting.Services.DeliveryService.Printing
{
    /// <summary>
    /// PrintingException is a custom exception class thrown by the printing interfaces within the Reporting system.
    /// </summary>
    [Serializable]
    internal class PrintingException : Exception
    {
        /// <summary>
        /// Null means no printer error action was supplied, for example when the parameterless
        /// constructor is used.
        /// </summary>
        private PrinterErrorAction? _errorAction;
        
        /// <summary>
        /// Gets the action to take in response to the printer error
        /// </summary>
        public PrinterErrorAction? ErrorAction
        {
            get { return _errorAction; }
        }

        /// <summary>
        /// Initialises a new PrintingException class.
        /// </summary>
        public PrintingException()
        { }

        /// <summary>
        /// Initialises a new PrintingException class with an error message.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="errorAction">The action to take in response to the printer error.</param>
        public PrintingException(string message, PrinterErrorAction? errorAction)
            : base(message)
        {
            // The value is held only in this field; no serialization constructor or GetObjectData
            // override is shown, so it is not carried when the exception is serialized.
            _errorAction = errorAction;
        }
    }
}
