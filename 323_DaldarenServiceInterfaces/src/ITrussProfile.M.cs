// The truss profile as part 204's wall truss details call it: a detail whose settings change tells
// its truss how (the entity base's form, which every truss profile inherits).
namespace Daldaren.ServiceInterfaces
{
    public partial interface ITrussProfile
    {
        /// <summary>Tells the truss that it, or an entity it holds, changed in the given way.</summary>
        void EntityChanged(IEntity entity, Daldaren.Shared.EntityChangeType changeType);

        /// <summary>
        /// The entities drawn from the truss's design: its members, details, dado cuts (part 324's
        /// dado cut commands and handlers read them).
        /// </summary>
        System.Collections.Generic.IEnumerable<IEntity> TrussDesignEntities { get; }

        /// <summary>The entities the truss holds (the entity base's, as its parent's).</summary>
        System.Collections.Generic.IEnumerable<IEntity> Entities { get; }
    }

    public partial interface IJobPortalEx
    {
        /// <summary>
        /// Set where a change was refused after it was made (part 324's dado cut handler, when a
        /// member change leaves a cut invalid): the change is to be undone, and the handlers that
        /// hear of the undo's changes leave them be.
        /// </summary>
        bool UndoPreviousAction { get; set; }
    }
}
