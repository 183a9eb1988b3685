using Daldaren.ServiceInterfaces.Messages;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that reports its engineering errors and warnings (parts 087, 134, 204).
    /// </summary>
    public interface IEngErrorsAndWarnings
    {
        MessageCollection GetMessages(Severity s);

        void AddMessage(IMessage newMessage);

        void RemoveMessage(IMessage iMsg);

        void ResetMessages(Severity s);

        /// <summary>
        /// The plan checks the entity runs on itself, each with the job's structure check settings
        /// (the load-transfer checks with the job portal).
        /// </summary>
        void RunPASChecks(IStructureCheckSettings structureSettings);

        void RunPDSChecks(IStructureCheckSettings structureSettings);

        void RunSChecks(IStructureCheckSettings structureSettings);

        void RunDLSChecks(IStructureCheckSettings structureSettings);

        void RunHSChecks(IStructureCheckSettings structureSettings);

        void RunLDSChecks(IJobPortalEx jobPortal);
    }
}
