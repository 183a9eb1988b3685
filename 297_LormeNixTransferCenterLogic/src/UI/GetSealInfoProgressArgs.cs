/*
 * Packages the result of a seal-info request as either a response or the exception it raised. The
 * nested Builder accumulates both values and Create passes them to the private constructor, so
 * consumers only ever read a finished result.
 */
using System;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic.UI
{
    internal sealed class GetSealInfoProgressArgs
    {
        #region Instance Constructors

        private GetSealInfoProgressArgs(GetSealInfoResponse response, Exception exception = null)
        {
            _response = response;
            _exception = exception;
        }

        #endregion

        #region Instance Properties

        public bool Success
        {
            // Depends only on whether an exception was supplied; Response is not examined and may
            // be null even when this is true.
            get { return (_exception == null); }
        }

        public Exception Exception
        {
            get { return _exception; }
        }

        public GetSealInfoResponse Response
        {
            get { return _response; }
        }

        #endregion

        #region Instance Data

        private readonly Exception _exception;
        private GetSealInfoResponse _response;

        #endregion

        #region Nested Types

        public class Builder
        {
            #region Instance Properties

            public Exception Exception { get; set; }

            public GetSealInfoResponse Response { get; set; }

            #endregion

            #region Instance Methods

            /// <summary>
            /// A new result is built from whatever the builder holds at the moment of the call.
            /// </summary>
            public GetSealInfoProgressArgs Create()
            {
                return new GetSealInfoProgressArgs(Response, Exception);
            }

            #endregion
        }
        #endregion
    }
}
