using LormeNix.Persistence.Utilities;

// What part 020's open and new job commands set on a job's options (written from their callers;
// no part declares them).
namespace Daldaren.ServiceInterfaces
{
    public partial class OpenJobOptions
    {
        /// <summary>
        /// Whether the job's truss integration job is kept as it opens (true for a feedback loop
        /// job, false for a material estimation job); not set: the open decides.
        /// </summary>
        public bool? RetainTrussIntegrationJob { get; set; }

        /// <summary>
        /// Whether the job counts as changed once open (a job converted to another style as it
        /// opens, so the new style is written on the next save); not set: it opens unchanged.
        /// </summary>
        public bool? HasUnsavedChanges { get; set; }
    }
}

namespace Daldaren.Interfaces
{
    public partial class NewJobOptions
    {
        /// <summary>
        /// The creation data (template) the new job is made from, as read back from its model.
        /// </summary>
        public IModelTemplate ModelTemplate { get; set; }

        /// <summary>
        /// Whether the substitution of the new job's materials waits until later (a job made as the
        /// target of an import takes the imported materials first).
        /// </summary>
        public bool DelaySubstitution { get; set; }
    }
}
