namespace LormeNix.Reporting.Services.DeliveryService
{
    using LormeNix.Reporting.BusinessEntities.Output;
    using System.ServiceModel;

    /// <summary>
    /// Encapsualtes a proxy for execution by designer processes.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class QueueManager : IQueueManager
    {
        /// <summary>
        /// Handles a post process command.
        /// </summary>
        /// <param name="commandInfo">the command info</param>
        /// <returns>True if the command was run, otherwise false.</returns>
        public delegate bool RunPostProcessHandler(PostProcessCommandInfo commandInfo);

        /// <summary>
        /// Handles a staging area command.
        /// </summary>
        /// <param name="commandInfo">the command info</param>
        public delegate void StagingAreaCommandHandler(StagingAreaCommandInfo commandInfo);

        /// <summary>
        /// Operator sets a flag in the QueueService to say process this request.
        /// Delivery thread gets notifed when the job is next dequeued.
        /// Can be overidden at the delivery stage handled in the event handler attached in the QueueService
        /// This hook allows users to change the behaviour delivering post process command, using something like SendKeys for example.
        /// </summary>
        public static event RunPostProcessHandler OnExecutePostProcessingCommand;

        /// <summary>
        /// Functionality required interacting with Staging area instigates resand queries have to be process by the main UI thread
        /// namely the queue. Attached in the QueueService
        /// </summary>
        public static event StagingAreaCommandHandler OnExecuteStagingAreaCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="QueueManager"/> class.
        /// </summary>
        public QueueManager()
        {
        }

        /// <summary>
        /// The execute post processing command.
        /// </summary>
        /// <param name="commandInfo">
        /// The command info.
        /// </param>
        public bool ExecutePostProcessingCommand(PostProcessCommandInfo commandInfo)
        {
            // Returns false when no handler is attached. With several handlers attached, only the
            // last handler's return value counts.
            return !(OnExecutePostProcessingCommand == null)
                   && OnExecutePostProcessingCommand(commandInfo);
        }

        /// <summary>
        /// The execute staging area command.
        /// </summary>
        /// <param name="commandInfo">
        /// The command info.
        /// </param>
        public void ExecuteStagingAreaCommand(ref StagingAreaCommandInfo commandInfo)
        {
            if (OnExecuteStagingAreaCommand != null)
            {
                // The handler receives a copy of the ref parameter, so changes the handler makes
                // to it reach the caller only if StagingAreaCommandInfo is a reference type.
                OnExecuteStagingAreaCommand(commandInfo);
            }
            else
            {
                // Without a handler the command is reported as unsuccessful, and this is returned
                // to the caller through ref.
                commandInfo.Successful = false;
            }
        }

        /// <summary>
        /// The keep alive.
        /// </summary>
        public void KeepAlive()
        {
        }
    }
}
