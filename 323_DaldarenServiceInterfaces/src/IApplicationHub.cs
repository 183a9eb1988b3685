using System;

namespace Daldaren.ServiceInterfaces
{
    // The application hub through which a second start of the program hands its job to the running
    // one, and through which other programs ask it to create or open a job: written from part 020's
    // calls (Program.Main and ApplicationFrame), with only the members called. The hub itself is in
    // Daldaren.ApplicationHub.dll (ApplicationHubFactory).

    /// <summary>
    /// Which program a hub stands for.
    /// </summary>
    public enum ApplicationType
    {
        Legacy,
        AutodeskProduct
    }

    /// <summary>
    /// Whether a hub listens for requests of other processes (InterProcess) or only connects to a
    /// listening one to send its own (Connect).
    /// </summary>
    public enum CommunicationMode
    {
        InterProcess,
        Connect
    }

    /// <summary>
    /// How a hub is set up.
    /// </summary>
    public class HubCreateParams
    {
        public ApplicationType ApplicationType { get; set; }

        public CommunicationMode CommunicationMode { get; set; }

        /// <summary>
        /// How long, in seconds, a connection to the listening hub is waited for.
        /// </summary>
        public int Timeout { get; set; }
    }

    /// <summary>
    /// What another program asks the running one to do with a job.
    /// </summary>
    public enum LayoutCommand
    {
        CreateJob,
        OpenJob,
        OpenJobWithFocus
    }

    public class LayoutCommandArgs : EventArgs
    {
        public LayoutCommand Command { get; set; }
    }

    /// <summary>
    /// The answer to a layout command.
    /// </summary>
    public enum LayoutResponseMessage
    {
        Success,
        CreateJobSuccessful,
        CreateJobFailed_AlreadyExists,
        CreateJobFailed_InvalidDirectoryLocation,
        OpenJobWithFocusFailed,
        OpenJobFailed_JobDoesNotExist
    }

    public class LayoutResponseArgs : EventArgs
    {
        public LayoutResponseMessage ResponseMessage { get; set; }
    }

    public delegate void LayoutCommandHandler(string jobName, LayoutCommandArgs args);

    public delegate void OpenJobTrussHandler(string jobName, string trussNameAndID);

    /// <summary>
    /// The application hub of one process.
    /// </summary>
    public interface IApplicationHub
    {
        /// <summary>
        /// Sets the hub up: a listening hub starts taking requests; a connecting one is ready to send.
        /// </summary>
        void Initialize(HubCreateParams createParams);

        /// <summary>
        /// Raised (on the thread that initialised the hub) when another process asks for a job to
        /// be created or opened.
        /// </summary>
        event LayoutCommandHandler LayoutCommandRequested;

        /// <summary>
        /// Raised when another process asks for a truss of a job to be opened; the truss is given
        /// as "name" or "name|id".
        /// </summary>
        event OpenJobTrussHandler OpenJobTrussRequest;

        /// <summary>
        /// Answers the process that sent the layout command for the job.
        /// </summary>
        void TriggerLayoutResponse(string jobName, LayoutResponseArgs response);

        /// <summary>
        /// Asks the listening process to open the job.
        /// </summary>
        void SendOpenJobRequest(string jobFullPath);

        /// <summary>
        /// Asks the listening process to open a truss of the job (the reference number names the
        /// truss, the first of the reference numbers its id) for the receiving application.
        /// </summary>
        void SendOpenJobTrussRequest(string jobFullPath, string receiverAppId, string refNumber, string[] refNumbers);
    }
}
