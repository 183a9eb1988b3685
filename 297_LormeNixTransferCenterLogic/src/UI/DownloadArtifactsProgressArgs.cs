/*
 * Carries the outcome of an artifacts download: either the response that came back or the
 * exception that stopped it. Consumers cannot construct it directly, because the constructor is
 * private; the nested Builder collects both values and Create hands them over, leaving the result
 * with read-only properties.
 */
using System;
using LormeNix.TransferCenter.SharedTypes.Search;

namespace LormeNix.TransferCenter.Logic.UI
{
    internal sealed class DownloadArtifactsProgressArgs
    {
        #region Instance Constructors

        private DownloadArtifactsProgressArgs(ArtifactsResponse response, Exception exception = null)
        {
            _response = response;
            _exception = exception;
        }

        #endregion

        #region Instance Properties

        public bool Success
        {
            // Derived only from the exception, so a builder with neither value set yields Success
            // true and a null Response.
            get { return (_exception == null); }
        }

        public Exception Exception
        {
            get { return _exception; }
        }

        public ArtifactsResponse Response
        {
            get { return _response; }
        }

        #endregion

        #region Instance Data

        private readonly Exception _exception;
        private ArtifactsResponse _response;

        #endregion

        #region Nested Types

        public class Builder
        {
            #region Instance Properties

            public Exception Exception { get; set; }

            public ArtifactsResponse Response { get; set; }

            #endregion

            #region Instance Methods

            /// <summary>
            /// Each call builds a new instance from the builder's current values, so one builder
            /// can produce several results.
            /// </summary>
            public DownloadArtifactsProgressArgs Create()
            {
                return new DownloadArtifactsProgressArgs(Response, Exception);
            }

            #endregion
        }
        #endregion
    }
}
