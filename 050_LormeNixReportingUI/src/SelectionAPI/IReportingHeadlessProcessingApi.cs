using System;
using System.Collections.Generic;
using LormeNix.Reporting.Helper.HeadlessProcessing;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.UI.SelectionAPI
{
    /// <summary>
    /// Defines a readonly API interface for the programmatic identification and/or processing of a package of output
    /// </summary>
    public interface IReportingHeadlessProcessingApi
    {
        /// <summary>
        /// Instantiates headless processing
        /// </summary>
        /// <remarks>
        /// It is intended that this will be called at the startup of an application that wishes to utilise headless
        /// processing.
        /// </remarks>
        void InitialiseHeadlessProcessing();

        /// <summary>
        /// Determines whether a select output can be processed headlessly.
        /// </summary>
        /// <param name="selectedSchemeId">a valid id of an output package</param>
        /// <param name="failQuickly">if true, fail at first opportunity</param>
        /// <param name="messages">a set of messages describing the results of the validation.</param>
        /// <returns>
        /// Valid or Warnings, where the output can be processed. Warnings failQuickly == false) returns the complete
        /// outstanding list of messages that the repository hasn't dealt with. Invalid otherwise. Set will contain
        /// some useful strings to help the caller logon to the repository, though these may limited for
        /// security reasons!
        /// </returns>
        HeadlessValidationResult ValidateForHeadlessProcessing(Guid selectedSchemeId, bool failQuickly, out IEnumerable<string> messages);

        /// <summary>
        /// Initiates headless processing
        /// </summary>
        /// <remarks>
        /// If the repository can decide what context to use itself to processing headlessly, then use this method
        /// </remarks>
        /// <param name="selectionId">a valid id of a selection lists item (package or report)</param>
        /// <param name="headlessProcessingRequestId">The id of this request in the queue. This should be kept,
        /// so module can lookup the request in the queue to collect completion details + messages.</param>
        /// <param name="message">If return is false, this parameter may contain more information about what went wrong.</param>
        /// <returns>A Boolean indiciating the success of the operation.</returns>
        bool ProcessHeadless(Guid selectionId, out Guid headlessProcessingRequestId, out string message);

        /// <summary>
        /// Initiates headless processing
        /// </summary>
        /// <remarks>
        /// Use this method for primary repositories and situations where a primary context is always required
        /// to process
        /// </remarks>
        /// <param name="selectionId">a valid id of a selection lists item (package or report)</param>
        /// <param name="primaryContext">the DataContextPart defining the current target file</param>
        /// <param name="secondaryContext">a collection of alternative DataContextParts (no target file) needed for some primary context types</param>
        /// <param name="headlessProcessingRequestId">The id of this request in the queue. This should be kept,
        /// so module can lookup the request in the queue to collect completion details + messages.</param>
        /// <param name="message">If return is false, this parameter may contain more information about what went wrong.</param>
        /// <returns>A Boolean indiciating the success of the operation.</returns>
        bool ProcessHeadless(Guid selectionId, DataContextPart primaryContext, IEnumerable<DataContextPart> secondaryContext, out Guid headlessProcessingRequestId, out string message);

        /// <summary>
        /// Finds the current status of a headless processing request
        /// </summary>
        /// <param name="headlessProcessingRequestId">The id of the request (which was returned by the
        /// processheadless method) to be processed</param>
        /// <param name="message">message describing status of request.</param>
        /// <returns>Status enumeration value, indicating the current disposition of the request.</returns>
        HeadlessProcessingStatus GetRequestStatus(Guid headlessProcessingRequestId, out string message);

        /// <summary>
        /// Flushes the headless processing queue of all completed requests to reset the queue and persist
        /// the audit trail.
        /// </summary>
        /// <returns>True if the action could completed. False otherwise.</returns>
        bool FlushFinisihedRequests();

        /// <summary>
        /// Forces the queue to shutdown.
        /// </summary>
        void ShutdownQueue();
    }
}
