/*
 * Carries the outcome of an automatic seal send as either the response or the exception that ended
 * it. The nested Builder gathers these values, and Create hands them to the private constructor,
 * so the finished result only exposes read-only properties.
 */
using System;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic.UI
{
    internal sealed class SendAutoSealProgressArgs
    {
        #region Instance Constructors

        private SendAutoSealProgressArgs(SendAutoSealResponse response, Exception exception = null)
        {
            _response = response;
            _exception = exception;
        }

        #endregion

        #region Instance Properties

        public bool Success
        {
            // Decided by the exception alone; a null Response with no exception still counts as
            // success.
            get { return (_exception == null); }
        }

        public Exception Exception
        {
            get { return _exception; }
        }

        public SendAutoSealResponse Response
        {
            get { return _response; }
        }

        #endregion

        #region Instance Data

        private readonly Exception _exception;
        private SendAutoSealResponse _response;

        #endregion

        #region Nested Types

        public class Builder
        {
            #region Instance Properties

            public Exception Exception { get; set; }

            public SendAutoSealResponse Response { get; set; }

            #endregion

            #region Instance Methods

            /// <summary>
            /// Builds a fresh instance from the builder's current Response and Exception on every
            /// call.
            /// </summary>
            public SendAutoSealProgressArgs Create()
            {
                return new SendAutoSealProgressArgs(Response, Exception);
            }

            #endregion
        }
        #endregion
    }
}
