using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The compare properties command, of which no part holds more than what the property compare
    /// dialog's properties (PropertyCompareDialogPropertes.cs) read of it: an entity taking part in
    /// the comparison.
    /// </summary>
    internal static class ComparePropertiesCommand
    {
        internal class EntityProperties
        {
            internal EntityProperties(IEntity entity)
            {
                Entity = entity;
            }

            public IEntity Entity { get; }
        }
    }
}

/// <summary>
/// Saves a manager's undo state before a change (as the common commands manager's SaveUndoState
/// does); the property compare dialog's properties keep one to call back.
/// </summary>
public delegate void SaveUndoStateDelegate(Daldaren.ServiceInterfaces.IEntityManager manager);
