using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.Options;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase;

// What part 294's truss file exporter reads from the job and its managers (no part declares them).
// The program implements the portal and job members.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The kind of a job save that the managers are told of.
    /// </summary>
    public enum JobSaveType
    {
        Manual,
        // Part 332's file size check measures a job as saved for a backup.
        Backup,
        // Part 088: the selected entities saved on their own.
        SEL
    }

    public partial interface IJobPortalEx
    {
        /// <summary>
        /// The job's trusses (only the highlighted ones when considerSelection is true).
        /// </summary>
        TrussList GetTrussData(bool considerSelection);

        /// <summary>
        /// The design results of the same trusses as GetTrussData.
        /// </summary>
        ITrussDesignsResults GetTrussDesignData(bool considerSelection);

        /// <summary>
        /// The job's settings.
        /// </summary>
        ISettingsContainer<ICommonJobSettings> GetJobProperties();

        /// <summary>
        /// The job's BCC section.
        /// </summary>
        IBCCModelData GetBCCSectionData();

        /// <summary>
        /// Tells the job's managers that the job is about to be saved.
        /// </summary>
        void NotifyManagersOfJobSave(JobSaveType saveType);

        /// <summary>
        /// Tells the job's managers that the job has been saved.
        /// </summary>
        void NotifyManagersAfterJobSave(JobSaveType saveType);
    }

    public partial interface IJob
    {
        /// <summary>
        /// Whether the job was opened from a truss file (only trusses, no model).
        /// </summary>
        bool IsOpenedAsTrussOnlyJob { get; }
    }

    public static class EntityManagerCommands
    {
        /// <summary>
        /// Ends the manager's running command: the manager is the command handler that runs it.
        /// </summary>
        public static bool AbortCommand(this IEntityManager manager)
        {
            return manager is ICommandHandler handler && handler.AbortCommand();
        }
    }
}

namespace Daldaren.ServiceInterfaces.UniversalTrussGrouping
{
    /// <summary>
    /// The groups of an option's trusses.
    /// </summary>
    public partial interface IOptionGroupCollection
    {
    }

    public static class OptionGroupingUtility
    {
        /// <summary>
        /// The truss grouping of the job's active option, as a truss file carries it beside the
        /// trusses; null when the job has no option container or no active option, and, with
        /// requireOptions, when its container holds no options.
        /// </summary>
        public static IOptionGroupCollection GetOptionGroupCollection(IJobPortal portal, bool requireOptions)
        {
            IOptionContainer container = portal.Job?.OfType<IOptionContainer>().FirstOrDefault();
            if (container == null || (requireOptions && !container.HasOptions))
            {
                return null;
            }

            return container.ActiveOption?.TrussOptionGrouping;
        }
    }
}
