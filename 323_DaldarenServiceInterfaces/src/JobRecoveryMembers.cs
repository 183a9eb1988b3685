using System;
using Daldaren.Shared;

// The members of the job that the service manager's crash recovery (part 324) reads, and the
// program (part 020, 047, 295) beside it.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The job is an entity too: a view may show it and a bookmark may name it (part 324).
    /// </summary>
    public partial interface IJob : IEntity
    {
        /// <summary>A job of several family units (whose data other jobs may hold).</summary>
        bool IsMultiFamilyJob { get; }

        /// <summary>Whether the job is a truss library's job.</summary>
        LibraryJobState LibraryJobState { get; }

        /// <summary>The entity a new view of the type shows (the job's own for most views).</summary>
        IEntity GetDefaultViewEntity(ViewType viewType);
    }

    /// <summary>
    /// Whether a job is a truss library's (part 295's truss-only importer marks it); such a job is
    /// exported, not saved, and is not reloaded after a crash.
    /// </summary>
    public class LibraryJobState
    {
        public bool IsLibraryTrussJob { get; set; }
    }

    public static partial class EntityEnumerableUtilities
    {
        /// <summary>
        /// The job's entity of the id (searched into the job's children when recursive), or null.
        /// </summary>
        public static IEntity FindChildEntity(IJob job, Guid id, bool recursive)
        {
            return job.FindChildEntity(id, recursive);
        }
    }
}
