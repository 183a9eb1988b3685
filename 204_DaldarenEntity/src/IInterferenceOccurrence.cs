using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// An interference a wall holds between two of its entities (its elevation interferences):
    /// the two entities, so that the wall can drop the interferences of a member it checks again.
    /// </summary>
    public interface IInterferenceOccurrence
    {
        IEntity Entity1 { get; }

        IEntity Entity2 { get; }
    }
}
