// The truss profile as part 204's wall truss details call it: a detail whose settings change tells
// its truss how (the entity base's form, which every truss profile inherits).
namespace Daldaren.ServiceInterfaces
{
    public partial interface ITrussProfile
    {
        /// <summary>Tells the truss that it, or an entity it holds, changed in the given way.</summary>
        void EntityChanged(IEntity entity, Daldaren.Shared.EntityChangeType changeType);
    }
}
