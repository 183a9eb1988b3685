using Daldaren.Shared;

// The hooks of the entity managers' base and of a command that part 088's managers and commands
// override (written from their overrides; the job portal that calls them is in no part). Each base
// does nothing, reports nothing and claims no other entity; a copy is allowed, a cut only where a
// manager allows it.
namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityManagerBase
    {
        /// <summary>
        /// Adds the commands the manager puts into other managers' menus.
        /// </summary>
        public virtual void AddInjectedCommands()
        {
        }

        /// <summary>
        /// Called before the job is saved.
        /// </summary>
        public virtual void CleanUpBeforeJobSave(JobSaveType saveType)
        {
        }

        /// <summary>
        /// Called after a job load, once the changes put off during the load may be made.
        /// </summary>
        public virtual void CleanUpDelayedJobLoadChanges()
        {
        }

        /// <summary>
        /// Called once the connections of the given entities are updated.
        /// </summary>
        public virtual void OnConnectionUpdatesComplete(EntityCollection entitiesUpdated)
        {
        }

        /// <summary>
        /// Called once the drawing's clues are updated.
        /// </summary>
        public virtual void OnUpdateUICluesComplete()
        {
        }

        /// <summary>
        /// The report tables of an entity; null when the manager reports none.
        /// </summary>
        public virtual ReportTableCollection GetReportingDataForEntity(IEntity entity)
        {
            return null;
        }

        /// <summary>
        /// Whether an entity the manager does not own is still its concern.
        /// </summary>
        public virtual bool IsRelatedEntity(IEntity entity)
        {
            return false;
        }

        /// <summary>
        /// Whether the entity may be copied.
        /// </summary>
        public virtual bool CanCopyEntity(IEntity entity)
        {
            return true;
        }

        /// <summary>
        /// Whether the entity may be cut with the others being cut.
        /// </summary>
        public virtual bool CanCutEntity(IEntity entity, EntityCollection entitiesToCut)
        {
            return false;
        }
    }

    public abstract partial class BaseCommand
    {
        /// <summary>
        /// A key pressed while the command runs; true when the command used it.
        /// </summary>
        public virtual bool ProcessKeyInput(UserKeyInput input)
        {
            return false;
        }
    }
}
